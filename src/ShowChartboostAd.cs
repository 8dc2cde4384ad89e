/*
 * Shows a cached interstitial for its set location, then caches the GameOver and HomeScreen ads
 * again.
 */
using UnityEngine;


public class ShowChartboostAd : MonoBehaviour {

    public CBLocation location;
	
	void Start ()
    {
        // Only Default shows by itself; other locations wait for a ShowInterstitial call.
        if (location == CBLocation.Default)
        {
            Invoke("ShowInterstitial", 0.1f);
        }
	}

    public void ShowInterstitial()
    {
        if (Chartboost.hasCachedInterstitial(location))
        {
            Chartboost.showInterstitial(location);
            Chartboost.cacheInterstitial(CBLocation.GameOver);
            Chartboost.cacheInterstitial(CBLocation.HomeScreen);
        }
    }
}
