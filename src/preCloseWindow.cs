/*
 * Sets the pre-close state on wake and lets Escape leave it, resetting backscreen banners and
 * resuming through tik.
 */
using UnityEngine;

public class preCloseWindow : MonoBehaviour {
	
	
	public GameObject selfWindow;
	public static preCloseWindow Instance = null;
	
	public void Awake () {
		DontDestroyOnLoad(this);
		// preclosefix hides its ui while this is true.
		preclosefix.preclose = true;
		Instance = this;
	}
	public void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			GameObject.Find("AdmobAdAgent").GetComponent<IAS_Manager>().ResetBackscreenBanners();
						preclosefix.preclose = false;
						tik.Instance.preCloseResume();
		}	
	}
}
