// Stand-in for the Google Mobile Ads plug-in (not rebuilt): ads load on the next frame and close as soon as they are shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class MobileAds
	{
		public static void Initialize(string appId)
		{
			Debug.Log("MobileAds initialised: " + appId);
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition
	{
		Top
	}

	public class BannerView
	{
		// A banner is never closed here.
#pragma warning disable 67
		public event EventHandler<EventArgs> OnAdClosed;
#pragma warning restore 67

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
			Debug.Log("Banner shown");
		}

		public void Hide()
		{
			Debug.Log("Banner hidden");
		}
	}

	public class InterstitialAd
	{
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
		}

		// The ad arrives on the next frame.
		public void LoadAd(AdRequest request)
		{
			GameObject go = new GameObject("InterstitialLoader");
			go.AddComponent<Loader>().ad = this;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// A loaded ad is shown and closed at once; otherwise nothing happens.
		public void Show()
		{
			if (!loaded)
				return;
			Debug.Log("Interstitial shown");
			loaded = false;
			if (OnAdClosed != null)
				OnAdClosed(this, EventArgs.Empty);
		}

		void finishLoad()
		{
			loaded = true;
			if (OnAdLoaded != null)
				OnAdLoaded(this, EventArgs.Empty);
		}

		// Completes one load in its first Update, then removes its own object.
		class Loader : MonoBehaviour
		{
			public InterstitialAd ad;

			void Update()
			{
				Destroy(gameObject);
				ad.finishLoad();
			}
		}
	}
}
