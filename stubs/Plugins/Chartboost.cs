// Stand-in for the Chartboost SDK (an ad service, not rebuilt): caching an interstitial succeeds unless
// the device is offline, in which case the fail event is raised; showing one prints "[ad] ...".
using System;
using UnityEngine;

public enum CBLocation { Default, GameOver, HomeScreen }

public static class Chartboost
{
	public static event Action<CBLocation> didCacheInterstitialEvent;
	public static event Action<CBLocation> didFailToCacheInterstitialEvent;

	private static bool[] mCached = new bool[3];

	public static void cacheInterstitial(CBLocation location)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			didFailToCacheInterstitialEvent?.Invoke(location);
			return;
		}
		mCached[(int)location] = true;
		Host.Print("[ad] interstitial cached at " + location);
		didCacheInterstitialEvent?.Invoke(location);
	}

	public static bool hasCachedInterstitial(CBLocation location) { return mCached[(int)location]; }

	public static void showInterstitial(CBLocation location)
	{
		mCached[(int)location] = false;
		Host.Print("[ad] interstitial shown at " + location);
	}
}

public static class ChartboostAndroid
{
	public static void init(string appId, string appSignature, bool startSession)
	{
		Host.Print("[ad] chartboost started for app " + appId + " with signature " + appSignature);
	}

	public static void showMoreApps() { Host.Print("[ad] more games"); }
}
