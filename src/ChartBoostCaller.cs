/*
 * Starts the Android Chartboost SDK once per run with the Google Play id and signature, and offers
 * a static call for more apps.
 */
using UnityEngine;


public class ChartBoostCaller : MonoBehaviour {

    public string iOSid;
    public string iOSsign;

    public string GPid;
    public string GPsign;


    /// <summary>
    /// Static, so the guard holds across scenes and instances.
    /// </summary>
    static bool InitiatedChartBoost;

	void Start ()
    {
        if(!InitiatedChartBoost)
        {
            InitChartBoost();
        }
	}

    void InitChartBoost()
    {
        InitiatedChartBoost = true;
        

        ChartboostAndroid.init(GPid, GPsign, true);     
    }

    public static void ShowMoreGames()
    {
        ChartboostAndroid.showMoreApps();        
    }
}
