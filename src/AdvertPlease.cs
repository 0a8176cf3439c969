using UnityEngine;

public class AdvertPlease : MonoBehaviour {


	// Use this for initialization
	void Start ()
	{
		// Shows the banner when this object starts.
		AdControllerTop.showBanner();
		
	}
}
