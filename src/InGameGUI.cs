using System.Linq;
using UnityEngine;

/// <summary>
/// Scene pause and HUD controller. Buttons 0 and 1 are the in-game pair. Indices 2 and up form the
/// pause menu, and index 3 is the next-level button.
/// </summary>
public class InGameGUI : MonoBehaviour {

	/// <summary>
	/// Static handles let other scripts reach this scene's cleared panel and level display. The
	/// last Awake to run sets them.
	/// </summary>
	public static GUILevelCleared Cleared { get; private set; }
    public static GameObject LevelDisplay { get; private set; }

    public GUILevelCleared mCleared;
	private bool mInitiated;
	public InGameGUIButton[] mButtons;
	public GameObject mLevelDisplay;
	public bool Disable { get; set; }
	
	void Awake()
    {
        Initiate();
        LevelDisplay = mLevelDisplay;
    } // End of Awake
	
	void Initiate()
	{
		for(int i = 0; i < mButtons.Length; i ++)
		{
			// Button IDs are array positions, so ReportButton's cases depend on the inspector
			// order.
			mButtons[i].mButtonID = i;
			mButtons[i].mGUI = this;
		} // End of for
		
		SetInactiveState();
		Disable = false;
		mCleared.gameObject.SetActiveRecursively(false);
		Cleared = mCleared;
		
		mInitiated = true;
        mLevelDisplay.active = false;
	} // End of Initiate
	
	void Update()
	{
		// While disabled, every button is hidden each frame, overriding whatever the menu states
		// turned on.
		if(Disable)
		{
			for(int i = 0; i < mButtons.Length; i ++)
			{
				mButtons[i].gameObject.SetActiveRecursively(false);
			} // End of for
		} // End of if
		
		if(GlobalData.IsLoading || Disable) return;
		
		if(!mInitiated)	Initiate();
		
		if(Input.GetMouseButtonDown(0))
		{
			//Get screen pos
			Vector3 tempVec = Input.mousePosition;
			// Normalize the click to 0..1 with the game's own width, the same space the button
			// rects use.
			tempVec.x /= GlobalData.ScreenWidth;
			tempVec.y /= Screen.height;
			
			// When paused, only buttons 2 to the end are tested; otherwise only 0 and 1. The first
			// hit wins.
			for(int i = (GlobalData.IsPaused)? 2 : 0; i < ((GlobalData.IsPaused)? mButtons.Length : 2); i ++)
			{
				if(mButtons[i].CheckButton(tempVec)) return;
			} // End of for
		} // End of if
	} // End of Update
	
	public void ReportButton(int button)
	{
		switch(button)
		{
		case 0:
			SetPauseMenuState();	
			break;
		case 1:
			GlobalData.LoadLevel(Application.loadedLevelName);
			break;
		case 2:
			SetInactiveState();
			break;
		case 3:
            if (Application.loadedLevelName.Length > 15)
            {
                Menu.ToLevelSelect();
                GlobalData.LoadLevel("MainMenu");
                break;
            } // End of if

            string levelName = Application.loadedLevelName;
            if (levelName.Contains("lite"))
            {
                GlobalData.LoadLevel("MainMenu");
            } // End of if

            char[] chars = levelName.ToCharArray();

            chars[14] = (int.Parse(levelName[14].ToString()) + 1).ToString()[0];

            levelName = string.Empty;
            for (int i = 0; i < chars.Length; i++)
		    {
		        levelName += chars[i];
		    } // End of for

            if (chars[14] == "1".ToCharArray()[0]) 
                levelName += "0";

            // Advance only once the current level is cleared.
            if(GlobalData.IsLevelCleared(Application.loadedLevelName))
            {
                GlobalData.LoadLevel(levelName);
            } // End of if
			
			break;
		case 4:
            Menu.ToLevelSelect();
			GlobalData.LoadLevel("MainMenu");
			break;
		case 5:
			GlobalData.IsPaused = false;
			GlobalData.LoadLevel ("MainMenu");
			break;
		} // End of switch
	} // End of ReportButton
	
	private void SetInactiveState()
	{
		for(int i = 0; i < 2; i ++)
		{
			mButtons[i].gameObject.SetActiveRecursively(true);
		} // End of for
		
		for(int i = 2; i < mButtons.Length; i ++)
		{
			mButtons[i].gameObject.SetActiveRecursively(false);
		} // End of for
        mLevelDisplay.active = false;

		if(GlobalData.IsPaused) GlobalData.IsPaused = false;

        // The free version shows the ad only while paused and hides it on resume.
        if (VersionSettings.IsFree)
        {
            AdMobAndroidAdapter.HideAd();
        } // End of if
	} // End of SetInactiveState
	
	private void SetPauseMenuState()
	{
		for(int i = 0; i < 2; i ++)
		{
			mButtons[i].gameObject.SetActiveRecursively(false);
		} // End of for
		
		for(int i = 2; i < mButtons.Length; i ++)
		{
			if(i != 3)
			{
				mButtons[i].gameObject.SetActiveRecursively(true);
			} // End of if
			
			if(i == 3)
			{
				// The next-level button appears only for a cleared, non-lite level.
				if(GlobalData.IsLevelCleared(Application.loadedLevelName) && !Application.loadedLevelName.Contains("lite"))
				{
					mButtons[i].gameObject.SetActiveRecursively(true);
				} // End of if
			} // End of if
		} // End of for
        mLevelDisplay.active = true;

		if(!GlobalData.IsPaused) GlobalData.IsPaused = true;

        if(VersionSettings.IsFree)
        {
            AdMobAndroidAdapter.ShowAd();    
        } // End of if
	}
} // End of InGameGUI
