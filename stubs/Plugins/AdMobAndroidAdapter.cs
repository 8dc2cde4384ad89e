// Stand-in for the AdMob Android plugin's adapter (an ad service, not rebuilt): no ad is fetched or
// shown; it prints "[ad] ..." when what it would show changes.
using UnityEngine;

public class AdMobAndroidAdapter : MonoBehaviour
{
	public bool RemoveAtStart;

	private static string mShowing = "hidden";

	void Start()
	{
		if (RemoveAtStart)
			Destroy(gameObject);
	}

	public static void ShowAd() { Show("banner"); }
	public static void HideAd() { Show("hidden"); }
	public static void ShowCrossPromotion() { Show("cross-promotion"); }

	private static void Show(string what)
	{
		if (mShowing == what)
			return;
		mShowing = what;
		Host.Print("[ad] " + what);
	}
}
