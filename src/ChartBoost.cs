/*
 * Keeps one persistent Chartboost wrapper whose adReady flag follows the SDK's interstitial
 * events. Start subscribes the handlers, CacheInterstitial asks for an ad, and the cache event
 * marks it ready. After the ad is shown, the dismiss or close handler clears the flag and loads
 * Results.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartBoost : MonoBehaviour {
	
	bool adReady;
	bool loggedIn;

    static bool created;

    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this);
            created = true;

        }
        else
        {
            Destroy(gameObject);
        }
    }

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

    void Start()
    {
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
	}

    public void CacheInterstitial()
    {
		// No new cache request is made while an ad is already cached.
		if(!adReady)
		{
			Chartboost.cacheInterstitial(CBLocation.Default);
		}
	}

    public void ShowInterstitial()
    {

		if(adReady)
		{
			Chartboost.showInterstitial(CBLocation.Default);
		}
		else
		{
			// With nothing cached, no dismiss or close event will come, so Results is loaded
			// straight away.
			Application.LoadLevel("Results");
		}
	}

    #region Assisting Functions

    void didCacheInterstitial(CBLocation location)
    {
		adReady = true;
	}

    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
		adReady = false;
	}

    void didDismissInterstitial(CBLocation location)
    {
		adReady = false;
		Application.LoadLevel("Results");
	}

    void didCloseInterstitial(CBLocation location)
    {
		adReady = false;
		Application.LoadLevel("Results");
	}
	#endregion


}
