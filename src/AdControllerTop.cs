/*
 * Sets up a top banner and an interstitial through the Google Mobile Ads API and exposes them
 * through static members so other scripts can show, hide or load ads. Start creates and loads both
 * ads. The interstitial reloads after every close, and a flag lets a requested interstitial appear
 * as soon as its load completes.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
public class AdControllerTop : MonoBehaviour
{
	public static BannerView bannerView = null;
	
	public static InterstitialAd interstitial;
	/// <summary>
	/// Set by showInterstitial(true) and cleared by HandleOnAdLoaded, so only the next completed
	/// load calls Show.
	/// </summary>
	public static bool display_afterload;
    

		void Start()
		{
			RequestBanner ();
			RequestInterstitial ();
		}
		
		
		/// <summary>
		/// With true, starts a fresh load and leaves showing to HandleOnAdLoaded. With false, shows
		/// whatever is already loaded. Both paths need Start to have created interstitial first.
		/// </summary>
		public static void showInterstitial(bool show)
		{
			if(show)
			{
				loadInterstitial();
				display_afterload = true;
			}
			else
				interstitial.Show ();
		}
		public static void showBanner()
		{
			bannerView.Show ();
		}

		public static void hideBanner()
		{
			bannerView.Hide();
		}

		public static bool interstitialReady()
		{
			return interstitial.IsLoaded();
		}

		public static void loadInterstitial()
		{
			AdRequest request = new AdRequest.Builder().Build();
			interstitial.LoadAd(request);
		}

	void RequestBanner ()
	{
		String appId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
		// The SDK is initialized here, before either ad object exists, because Start calls
		// RequestBanner before RequestInterstitial.
		MobileAds.Initialize(appId);
		
		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
		bannerView.OnAdClosed += HandleOnAdClosedBanner;
		}
	
	void RequestInterstitial()
	{  
		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";
		interstitial = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		interstitial.OnAdClosed += HandleOnAdClosed;
		interstitial.OnAdLoaded += HandleOnAdLoaded;

	}

	public void HandleOnAdLoaded(object sender, EventArgs args)
	{
		if(display_afterload)
		{
			interstitial.Show ();
			display_afterload = false;
		}
	}
	
	public void HandleOnAdClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosed event received");
		
		// Reloading after each close keeps an ad ready for the next showInterstitial(false) call.
		loadInterstitial();
	}
	
	void OnApplicationPause(bool paused)
	   {
	       Debug.Log("OnApplicationPause");
	   }

	public void HandleOnAdClosedBanner(object sender, EventArgs args)
	{
	}	
	
}
