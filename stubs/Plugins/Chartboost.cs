// Stand-in for the Chartboost SDK: a cache request caches one interstitial at once, showing a
// cached one prints it and closes it.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public enum CBImpressionError { Internal, NoAdFound }

	public static class Chartboost
	{
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;

		static bool cached;

		public static void cacheInterstitial(CBLocation location)
		{
			cached = true;
			if (didCacheInterstitial != null) didCacheInterstitial(location);
		}

		public static void showInterstitial(CBLocation location)
		{
			if (!cached) return;
			cached = false;
			Debug.Log("Chartboost interstitial shown " + location);
			if (didCloseInterstitial != null) didCloseInterstitial(location);
		}
	}
}
