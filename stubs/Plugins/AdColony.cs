// Stand-in for the AdColony video ad SDK: no network; Configure makes the zones' videos
// available at once, ShowVideoAd prints the ad and finishes it.
using UnityEngine;

public enum ADCVideoZoneType { None, Interstitial, V4VC }

public class AdColony
{
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);
	public delegate void VideoFinishedDelegate(bool adShown);

	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
	public static VideoFinishedDelegate OnVideoFinished;

	static readonly System.Collections.Generic.HashSet<string> available = new System.Collections.Generic.HashSet<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		Debug.Log("AdColony configured " + appId);
		foreach (string zone in zoneIds)
		{
			available.Add(zone);
			if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(true, zone);
		}
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return available.Contains(zoneId);
	}

	public static bool ShowVideoAd(string zoneId)
	{
		if (!available.Remove(zoneId)) return false;
		Debug.Log("AdColony video shown " + zoneId);
		if (OnVideoFinished != null) OnVideoFinished(true);
		return true;
	}
}
