// Stand-in for the Google Mobile Ads (AdMob) SDK: LoadAd loads at once (AdLoaded), Show prints
// the ad and closes it (AdClosed).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class BannerView
	{
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdClosed;

		readonly string unitId;
		bool loaded;

		public InterstitialAd(string unitId) { this.unitId = unitId; }

		public void LoadAd(AdRequest request)
		{
			// Only a null request fails in this stub, with a fixed message, and no network is
			// reached.
			loaded = request != null;
			if (loaded) { if (AdLoaded != null) AdLoaded(this, EventArgs.Empty); }
			else if (AdFailedToLoad != null) AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "no request" });
		}

		public void Destroy() { loaded = false; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("AdMob interstitial shown " + unitId);
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}
	}
}
