/*
 * Wraps the AdColony plugin for a single ad zone and keeps one copy alive across scene loads.
 * Initialize must run before ads can show: it configures AdColony with the stored app and zone
 * values and hooks up the availability and video-finished callbacks. Those callbacks track
 * readiness, and a finished video loads the Results scene.
 */
using UnityEngine;

	public class ADCVideoZone {
	    public ADCVideoZoneType zoneType;
	    public string zoneId = string.Empty;
	    public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType){
	        zoneId = newZoneId;
	        zoneType = newVideoZoneType;
	    }
	}


public class ADCManager : MonoBehaviour {

    private AdColony ADC;
    private bool adReady;
    private bool loggedIn;
    private static bool created;
    private string appVersion = "1.0";
    private string appId = "YOUR_ADCOLONY_APP_ID";
    private string zoneString = "YOUR_ADCOLONY_ZONE_ID";

    public bool AdReady
    {
        get
        {
            return AdColony.IsVideoAvailable(zoneString);
        }
        set
        {
            adReady = value;
        }
    }

    void Awake()
    {
        // created is shared by every copy, so a later copy is destroyed and the first one kept.
        if (!created)
        {
            DontDestroyOnLoad(this);
            created = true;

        }
        else
        {
            Destroy(gameObject);
        }
        appId = "YOUR_ADCOLONY_APP_ID";
        zoneString = "YOUR_ADCOLONY_ZONE_ID";
    }

    public void Initialize()
    {

        // loggedIn limits Configure and the callback wiring to one run, so a second Initialize
        // call does nothing.
        if (!loggedIn)
        {
            AdColony.Configure(appVersion, appId, zoneString);
            AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
            AdColony.OnVideoFinished = OnVideoFinishedChange;
            loggedIn = true;
        }


    }

    void OnVideoStartedChange()
    {
        adReady = false;
    }
    void OnVideoFinishedChange(bool test)
    {
        // The finish flag is ignored, so Results loads whether or not the video played through.
        Application.LoadLevel("Results");
        adReady = false;
    }

    void OnAdAvailabilityChange(bool availability, string zoneId)
    {
        // A report for any other zone clears readiness; for example, availability true for a zone
        // other than zoneString still sets adReady to false.
        if (availability && zoneId == zoneString)
        {
            adReady = true;
        }
        else
        {
            adReady = false;
        }
    }


    public void ShowInterstitial()
    {
        // When no video is available the call does nothing, and the caller stays on its scene.
        if (AdColony.IsVideoAvailable(zoneString))
        {       
            AdColony.ShowVideoAd(zoneString);
        }
    }
}
