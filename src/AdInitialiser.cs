/*
 * On Start, hands this object to AdmobAdAgent.RetainGameObject, then initialises AdmobAd with the
 * banner and interstitial IDs.
 */
using UnityEngine;

public class AdInitialiser : MonoBehaviour {
	
	public string bannerID;
	public string interstitialID;

	void Start () {
		
		bool alreadycalled = false;
		AdmobAdAgent.RetainGameObject(ref alreadycalled, gameObject);
		AdmobAd.Instance();
		AdmobAd.Instance().Init(bannerID ,interstitialID);
	}
}
