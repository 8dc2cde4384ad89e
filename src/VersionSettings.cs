/*
 * Publishes this build's lite, free and cheat flags as static properties in Awake, so other
 * scripts can read them from Start onward; non-free builds remove the banner at start and destroy
 * free-only objects.
 */
using UnityEngine;

public class VersionSettings : MonoBehaviour 
{
	public static bool IsLite { get; private set; }
	public static bool IsFree { get; private set; }
	public static bool CheatAvailable { get; private set; }
	public bool mLite;
	public bool mFree;
	public bool mHasLion;
	
	public GameObject[] mFreeOnly;
	
	// Generic
	public AdMobAndroidAdapter mBanner;
	
	void Awake()
	{
		IsLite = mLite;
		IsFree = mFree;
		CheatAvailable = mHasLion;
		if(IsLite && IsFree)
			Debug.Log("Can't have both Free AND Lite");
		if(mBanner != null)
			mBanner.RemoveAtStart = !IsFree;
		
		if(!IsFree)
			for(int i = 0; i < mFreeOnly.Length; i++)
				Destroy(mFreeOnly[i]);
	}
}
