using UnityEngine;

/// <summary>
/// Selection between lite and full screen
/// </summary>
public class ModeSelection : MonoBehaviour
{
	/// <summary>
	/// The full version button in the background
	/// </summary>
	public GameObject mButton1 = null;
	/// <summary>
	/// The lite version button in the background
	/// </summary>
	public GameObject mButton2 = null;
	/// <summary>
	/// The logo
	/// </summary>
	public GameObject mLogo = null;
	/// <summary>
	/// The word loading
	/// </summary>
	public GameObject mLoading = null;
	/// <summary>
	/// Value 0 means load the main menu and value 1 means load the secondary main menu
	/// </summary>
	int mLoad = -1;
	/// <summary>
	/// delay after a levelload until loadlevel is called so we can see that wer are changing level
	/// </summary>
	float mWait = 0.25f;
	/// <summary>
	/// Update
	/// </summary>
	void Update()
	{
		if(VersionSettings.IsFree)
		{
			AdMobAndroidAdapter.HideAd();
		}	
		
		// -1 means no choice has been made yet. The wait lets the loading text show for a quarter
		// second before the scene loads.
		if (mLoad != -1)
		{
			if(mWait > 0)
			{
				mWait -= Time.deltaTime;
			}
			else if (mLoad == 0)
			{
				Application.LoadLevel("MainMenu");
			}
			else if (mLoad == 1)
			{
				Application.LoadLevel("SecondaryMainMenu");
			}
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			mButton1.active = false;
			mButton2.active = false;
			mLogo.active = false;
			mLoading.active = true;
			// mousePosition y counts from the bottom, so the top half loads MainMenu and the
			// bottom half SecondaryMainMenu. A later tap during the wait changes the choice.
			if (Input.mousePosition.y > Screen.height / 2)
			{
				mLoad = 0;
			}
			else
			{
				mLoad = 1;
			}
			
		}
	}
}
