/*
 * After a 0.2 second delay, caches interstitials for three locations, then records in PlayerPrefs
 * whether caching worked and loads scene 1.
 */
using UnityEngine;

public class CacheStartupInterstitial : MonoBehaviour {

	void Start ()
    {
        Invoke("CacheInterstitial", 0.2f);
	}
    void CacheInterstitial()
    {
        // Handlers go on before the cache calls, so the first success or failure for any location
        // sets ChartboostActive to 1 or 0 and loads the scene.
        Chartboost.didCacheInterstitialEvent += InterstitialCached;
        Chartboost.didFailToCacheInterstitialEvent += FailedToCache;
        Chartboost.cacheInterstitial(CBLocation.Default);
        Chartboost.cacheInterstitial(CBLocation.GameOver);
        Chartboost.cacheInterstitial(CBLocation.HomeScreen);
    }

    void OnDestroy()
    {
        Chartboost.didCacheInterstitialEvent -= InterstitialCached;
        Chartboost.didFailToCacheInterstitialEvent -= FailedToCache;
    }

    void InterstitialCached(CBLocation obj)
    {
        PlayerPrefs.SetInt("ChartboostActive", 1);
        PlayerPrefs.Save();
        Application.LoadLevel(1);
    }
    void FailedToCache(CBLocation obj)
    {
        PlayerPrefs.SetInt("ChartboostActive", 0);
        PlayerPrefs.Save();
        Application.LoadLevel(1);
    }

}
