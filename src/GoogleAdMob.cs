/*
 * Loads one video and one image interstitial from AdMob and exposes whether each is ready.
 * RequestAds runs at Start and again whenever ADManager asks, replacing both ads and clearing
 * readiness until the load events arrive. Showing an ad that is not ready, or closing one that was
 * shown, loads the Results scene.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdMob : MonoBehaviour {

	/// <summary>
	/// Set to true only by the image load event; video loads do not touch it.
	/// </summary>
	bool adReady;
	BannerView bannerView;
	InterstitialAd	videoAd;
	InterstitialAd	imageAd;
	bool showAd;
	bool videoReady;
	bool imageReady;
	
	string videoAdUnitId = "unused";
	string imageAdUnitId = "unused";

	public bool AdReady
	{
		get
		{
			return adReady;
		}
		set
		{
			adReady = value;
		}
	}

	public bool VideoReady
	{
		get
		{
			return videoReady;
		}
	}
	
	public bool ImageReady
	{
		get
		{
			return imageReady;
		}
	}


	void Start() {
		RequestAds ();
    }
	
	/// <summary>
	/// Each call lets the old ad objects go, builds new ones and hooks up the handlers again.
	/// </summary>
	public void RequestAds(){
		imageAdUnitId = "YOUR_ADMOB_IMAGE_AD_UNIT_ID";
		videoAdUnitId = "YOUR_ADMOB_VIDEO_AD_UNIT_ID";
		if (videoAd != null) videoAd.Destroy();
		if (imageAd != null) imageAd.Destroy();
		// Create an interstitial.
		videoAd = new InterstitialAd(videoAdUnitId);
		imageAd = new InterstitialAd(imageAdUnitId);
		// Not ready until the new ones have loaded.
		videoReady = false;
		imageReady = false;
		// Create an ad request.
		AdRequest request = new AdRequest.Builder().Build();
		videoAd.AdLoaded += HandleVideoLoaded;
		videoAd.AdFailedToLoad += HandleVideoFailedToLoad;
		videoAd.AdClosed += HandleVideoInterstitialClosed;
		
		imageAd.AdLoaded += HandleImageLoaded;
		imageAd.AdFailedToLoad += HandleImageFailedToLoad;
		imageAd.AdClosed += HandleImageInterstitialClosed;

		// Both ads share the same request object, and each fires its own load or fail handler.
		videoAd.LoadAd(request);
		imageAd.LoadAd(request);

	}
	
	public void ShowVideo()
	{
		if (videoReady)
		{
			videoAd.Show();			
		}
		else
		{
			// Results is loaded here so the caller is not left waiting for a close event that will
			// not come.
			Application.LoadLevel("Results");
		}
	}
    
	public void ShowImage()
	{
		if (imageReady)
		{
			imageAd.Show();			
		}
		else
		{
			Application.LoadLevel("Results");
		}
	}

	#region assisting functions
	//Video Ad Events
	public void HandleVideoLoaded(object sender, System.EventArgs args){
		videoReady = true;
	}
	
	public void HandleVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args){
		videoReady = false;
	}
	
	/// <summary>
	/// Closing clears readiness, so another RequestAds call is needed before the next video can
	/// show.
	/// </summary>
	public void HandleVideoInterstitialClosed(object sender, System.EventArgs args){
		videoReady = false;
		Application.LoadLevel("Results");
	}
	//Image Ad Events

	public void HandleImageLoaded(object sender, System.EventArgs args){
		adReady = true;
		imageReady = true;

    }
	
	public void HandleImageFailedToLoad(object sender, AdFailedToLoadEventArgs args){
		imageReady = false;
    }
	
	public void HandleImageInterstitialClosed(object sender, System.EventArgs args){
		imageReady = false;
		Application.LoadLevel("Results");
	}
	#endregion
}
