/*
 * Decides whether to show an interstitial between rounds and which one, using the AdMob and
 * Chartboost components it references. RequestInterstitial first checks connectivity with a web
 * request guarded by a five-second timeout. Only when the device is connected, more than three
 * games have been played and nothing is unlocked does it ask both networks to load ads.
 * ShowInterstitial alternates between an AdMob video and a Chartboost interstitial and falls back
 * to an AdMob image. It loads the Results scene itself when nothing is shown; once an ad is shown,
 * that network's close handler loads Results instead.
 */
using UnityEngine;
using System.Collections;

public class ADManager : MonoBehaviour {

    public ChartBoost CHB;
    public GoogleAdMob ADM;
    public profiler profile;
    bool adReady;
    bool isConnected;
    bool videoAvailable;
    bool imageAvailable;
    static bool created;
    /// <summary>
    /// Static, so the rotation position lasts across scene loads and calls; it only holds 0, 1 or 2
    /// before being reset to 0.
    /// </summary>
    private static byte Counter;
    /// <summary>
    /// Set by the connectivity check when its request completes; TimeOut reads it to decide whether
    /// to abort the check.
    /// </summary>
    bool answerReceived;

    /// <summary>
    /// Handle to the running connectivity check, so TimeOut can stop that exact coroutine.
    /// </summary>
    Coroutine check;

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

    void Start()
    {
        if (profile.GamesCount > 3)
        {

        }
    }

    public bool ADReady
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

    public bool IsConnected
    {
        get
        {
            return isConnected;
        }
        set
        {
            isConnected = value;
        }
    }

    public void CheckForAds()
    {
        // Only updates IsConnected; unlike RequestInterstitial, it starts no timeout and requests
        // no ads.
        StartCoroutine(checkInternetConnection((isConnected) => IsConnected = isConnected));
    }

    public void RequestInterstitial()
    {
        answerReceived = false;
        // Started by name before the check, so the five-second clock covers the whole request.
        StartCoroutine("TimeOut");
        // Cleared first, so a show call made before the answer arrives treats the device as
        // offline.
        IsConnected = false;
        check = StartCoroutine(checkInternetConnection((isConnected)=> 
        {
            IsConnected = isConnected;
            if (isConnected)
            {
                // Ads are requested only after the fourth game and only while both unlock values
                // are the string "false"; for example, GamesCount 3 requests nothing.
                if (profile.GamesCount > 3)
                {
                    if (profile.Unlocked == "false" && profile.AppTurboUnlock == "false"){
                        ADM.RequestAds();
                        CHB.CacheInterstitial();
                    }
                }
            }
        }));
    }

    public void ShowInterstitial()
    {
        if(IsConnected)
        {
            if (profile.GamesCount > 3)
            {
                if (profile.Unlocked == "false" && profile.AppTurboUnlock == "false")
                {
                    // At most two attempts are made: if the current network has nothing ready, the
                    // counter moves on and the other network is tried. For example, Counter 1 with
                    // Chartboost not ready becomes 2, resets to 0 and then tries the AdMob video.
                    for (int i = 0; i < 2; i++)
                    {
                        if (Counter > 1)
                        {
                            Counter = 0;
                        }
                        if (Counter == 0)
                        {

                            if (ADM.VideoReady)
                            {
                                Counter++;
                                ADM.ShowVideo();
                                videoAvailable = true;
                                break;
                            }
                            else
                            {
                                Counter++;
                                videoAvailable = false;
                            }
                        }
                        else if (Counter == 1)
                        {

                            if (CHB.AdReady)
                            {
                                Counter++;
                                CHB.ShowInterstitial();
                                videoAvailable = true;
                                break;
                            }
                            else
                            {
                                Counter++;
                                videoAvailable = false;
                            }
                        }
                    }

                    // The image ad is tried only when neither the video nor Chartboost showed.
                    if (!videoAvailable)
                    {
                        if (ADM.ImageReady)
                        {
                            ADM.ShowImage();
                            imageAvailable = true;
                        }
                        else
                        {
                            imageAvailable = false;
                        }
                    }

                    // With nothing shown, no close handler will fire, so Results is loaded here to
                    // move the game on.
                    if (!imageAvailable && !videoAvailable){
                        Application.LoadLevel("Results");
                    }
                }
                else
                {
                    Application.LoadLevel("Results");
                }

            }
            else
            {
                Application.LoadLevel("Results");
            }
        }
        else
        {
            Application.LoadLevel("Results");
        }
    }

    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        answerReceived = true;
        // Any request error counts as offline; a completed response with any content counts as
        // connected.
        if (www.error != null)
        {
            action(false);
        }
        else {
            action(true);
        }
    }

    IEnumerator TimeOut()
    {
        yield return new WaitForSeconds(5);
        // answerReceived is cleared by each request, so this stops a check that has not answered.
        if (answerReceived == false)
            {
            // Stopping the check means its callback never runs, so IsConnected is set to false
            // here instead.
            StopCoroutine(check);
            IsConnected = false;
        }

    }

    public void AdClosed()
    {

    }
}
