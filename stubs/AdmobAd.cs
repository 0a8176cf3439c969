// Stand-in for the AdMob agent plug-in (not rebuilt): keeps the agent's object and logs the ad ids it is given.
using UnityEngine;

public static class AdmobAdAgent
{
	// Keeps the object across scene loads, once.
	public static void RetainGameObject(ref bool alreadyCalled, GameObject go)
	{
		if (alreadyCalled)
			return;
		Object.DontDestroyOnLoad(go);
		alreadyCalled = true;
	}
}

public class AdmobAd
{
	static AdmobAd instance;

	public static AdmobAd Instance()
	{
		if (instance == null)
			instance = new AdmobAd();
		return instance;
	}

	public void Init(string bannerId, string interstitialId)
	{
		Debug.Log("AdmobAd init: banner " + bannerId + ", interstitial " + interstitialId);
	}
}
