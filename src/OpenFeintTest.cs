/*
 * Wraps a static OpenFeintFacade behind static helpers. The inspector credentials are copied into
 * statics so that Initiate can use them from anywhere. The first instance survives scene loads,
 * and later duplicates destroy themselves. Initiate must run before the facade reports itself
 * initialized, and SendAchievements does nothing until a user is logged in.
 */
using UnityEngine;

public class OpenFeintTest : MonoBehaviour {

	public string AppName;
	public string Key;
	public string Secret;
	public string ID;

	static string mName;
	static string mKey;
	static string mSecret;
	static string mID;
	
	static OpenFeintTest mOF = null;
	
	static OpenFeintFacade mOpenFeint = null;
	
	static bool mBeingInitialized = false;
		
	// Use this for initialization
	void Awake () 
	{	
		mName = AppName;
		mKey = Key;
		mSecret = Secret;
		mID = ID;
		
		// This is cleared on every Awake, so a new scene lets Initiate try again.
		mBeingInitialized = false;

		if(mOpenFeint == null)
			mOpenFeint = new OpenFeintFacade();
			
		if(mOF == null) 
		{
			mOF = this;
			GameObject.DontDestroyOnLoad(gameObject);
		} 
		else if(mOF != this) 
		{
			Destroy(gameObject);
		}
	}
	
	public static void SendAchievements()
	{
		if(mOpenFeint == null)
			return;
			
		if(!mOpenFeint.isUserLoggedIn())
			return;
			
		for(int i = 1; i <= 15; i++)
		{
			// Only achievements marked taken and not yet sent are sent. A missing "_sent" key
			// reads as 0. An achievement whose ID is 0 stays unsent, so it is tried again on each
			// call.
			if(PlayerPrefs.HasKey(i + "_taken") && PlayerPrefs.GetInt(i + "_taken") == 1 && PlayerPrefs.GetInt(i + "_sent") == 0)
			{
				int id = AchievementSystem.GetAchievementID(i);
				if(id == 0)
					continue;
					
				mOpenFeint.SubmitAchievement(id);
				PlayerPrefs.SetInt(i + "_sent", 1);
			}
		}
	}
	
	public static bool IsLoggedIn()
	{
		if(mOpenFeint == null)
			return false;
		
		return mOpenFeint.isUserLoggedIn();
	}
	
	public static bool IsInitiated()
	{
		if(mOpenFeint == null)
			return false;

		return mOpenFeint.isInitialized();
	}
	
	public static void OpenDashboard()
	{
		if(mOpenFeint.isInitialized())
		{
			mOpenFeint.OpenDashboard();
		}
	}
	
	public static void Initiate()
	{
		if(mOpenFeint == null)
			mOpenFeint = new OpenFeintFacade();
		
		// Nothing is set up while the device is offline.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}
		
		// mBeingInitialized stops a second Init while the first one is still pending.
		if(!mOpenFeint.isInitialized() && !mBeingInitialized)
		{
			mBeingInitialized = true;
			mOpenFeint.Init(mName, mKey, mSecret, mID);
		}
	}	
}
