/*
 * Checks how interstitial ads are chosen and shown before the Results scene. It drives the game
 * with Run commands and matches the lines the game writes to output. Online builds a state in
 * which an ad may be shown, and each case changes one condition or caches ads again. Show keeps
 * only the output written after its own call. Reflection reads ADManager's private answerReceived
 * field so a test can wait on the connection check, and sets the static Counter field to change
 * which network comes next.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class AdTests : Play
{
	/// <summary>
	/// Counter is static, so GetValue and SetValue take null as the target; FieldInfo.SetValue does
	/// not convert numbers, which is why the test passes a byte.
	/// </summary>
	static readonly FieldInfo counter = typeof(ADManager).GetField("Counter", BindingFlags.NonPublic | BindingFlags.Static);
	static readonly FieldInfo answered = typeof(ADManager).GetField("answerReceived", BindingFlags.NonPublic | BindingFlags.Instance);

	/// <summary>Main with the kept ADManager online after four games, not unlocked, the AdMob ads loaded, the turn at AdMob.</summary>
	ADManager Online()
	{
		Start();
		Run("wait 0.1");
		ADManager ads = Find<ADManager>();
		ads.IsConnected = true;
		Profile.GamesCount = 4;
		Profile.Unlocked = Profile.AppTurboUnlock = "false";
		return ads;
	}

	string Show(ADManager ads)
	{
		// Output length before the call; Substring(mark) then returns only what this ad attempt
		// printed, including the scene change during the short wait.
		int mark = output.GetStringBuilder().Length;
		ads.ShowInterstitial();
		Run("wait 0.02");
		return output.ToString().Substring(mark);
	}

	[Fact]
	public void AdsAfterARound()
	{
		Round("GamesCount", 3);
		Run("wait 5");
		Find<ADManager>().IsConnected = true;
		string seen = Exit();
		Assert.Matches("log (AdMob|Chartboost) interstitial shown .*\n(.*\n)*scene Results", seen);
		NoExceptions();
	}

	[Fact]
	public void ConnectionCheckOnItsOwn()
	{
		Start();
		ADManager ads = Find<ADManager>();
		ads.CheckForAds();
		// The connection check answers on its own time, so the loop sleeps in real time between
		// short game waits until answerReceived is set, up to 100 tries (about 2 s of sleeping).
		for (int i = 0; i < 100 && !(bool)answered.GetValue(ads); i++) { System.Threading.Thread.Sleep(20); Run("wait 0.02"); }
		Assert.True((bool)answered.GetValue(ads));
		Run("wait 0.02");
		NoExceptions();
	}

	[Fact]
	public void AdColonyVideoManager()
	{
		Start();
		ADCManager adc = Find<ADCManager>();
		adc.Initialize();
		// A second Initialize must not configure AdColony again, so exactly one configured line is
		// expected.
		adc.Initialize();
		Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("log AdColony configured"));
		adc.ShowInterstitial();
		Assert.Contains("log AdColony video shown YOUR_ADCOLONY_ZONE_ID", output.ToString());
		// The video shows at once, but Results is expected only after the next wait.
		Assert.DoesNotContain("scene Results", output.ToString());
		Assert.Contains("scene Results", Run("wait 0.02"));
		NoExceptions();
	}

	[Fact]
	public void AdMobVideoAndChartboostTakeTurnsThenTheImage()
	{
		ADManager ads = Online();
		ads.CHB.CacheInterstitial();
		Assert.Matches("^log AdMob interstitial shown YOUR_ADMOB_VIDEO_AD_UNIT_ID\n(.*\n)*scene Results", Show(ads));
		Assert.Matches("^log Chartboost interstitial shown Default\n(.*\n)*scene Results", Show(ads));
		Assert.Matches("^log AdMob interstitial shown YOUR_ADMOB_IMAGE_AD_UNIT_ID\n(.*\n)*scene Results", Show(ads));
		string seen = Show(ads);
		// On the fourth show every cached ad has been used, so nothing is shown but Results still
		// loads.
		Assert.DoesNotContain("shown", seen);
		Assert.Contains("scene Results", seen);
		ads.ADM.RequestAds();
		ads.CHB.CacheInterstitial();
		// With both networks cached again and Counter set to 1, Chartboost is expected first and
		// the AdMob video second.
		counter.SetValue(null, (byte)1);
		Assert.Contains("log Chartboost interstitial shown", Show(ads));
		Assert.Contains("log AdMob interstitial shown YOUR_ADMOB_VIDEO_AD_UNIT_ID", Show(ads));
		NoExceptions();
	}

	[Fact]
	public void ResultsAtOnceWithoutAnAd()
	{
		// Each action removes one condition from the Online state (offline, only three games, or
		// either unlock flag set), and each must skip the ad and go straight to Results.
		foreach (System.Action<ADManager> no in new System.Action<ADManager>[] {
			a => a.IsConnected = false, a => Profile.GamesCount = 3, a => Profile.Unlocked = "true", a => Profile.AppTurboUnlock = "true" })
		{
			ADManager ads = Online();
			ads.CHB.CacheInterstitial();
			no(ads);
			string seen = Show(ads);
			Assert.DoesNotContain("shown", seen);
			Assert.Contains("scene Results", seen);
		}
		NoExceptions();
	}
}
