using UnityEngine;

/// <summary>
/// Contains all UI and flow for the main menu
/// </summary>
public class MenuSecondary : MonoBehaviour
{
	// ---------EXPOSED---------
	public bool mLite = false;
	/// <summary>
	/// Background for the whole menu
	/// </summary>
	public GameObject mBackground;
	/// <summary>
	/// Title for the game
	/// </summary>
	public GameObject mTitle;
	/// <summary>
	/// Array of the level buttons
	/// </summary>
	public GameObject[] mLevelButtons;
	/// <summary>
	/// Array of the world buttons
	/// </summary>
	public GameObject[] mWorlds;
	/// <summary>
	/// Play button in the main menu
	/// </summary>
	public GameObject mPlay;
	/// <summary>
	/// Sound on button in the main menu
	/// </summary>
	public GameObject mSoundOn;
	/// <summary>
	/// Sound off button in the main menu
	/// </summary>
	public GameObject mSoundOff;
	/// <summary>
	/// Music on button in the main menu
	/// </summary>
	public GameObject mMusicOn;
	/// <summary>
	/// Music off button in the main menu
	/// </summary>
	public GameObject mMusicOff;
	/// <summary>
	/// Credits button in the main menu
	/// </summary>
	public GameObject mCredits;
	/// <summary>
	/// Credits background
	/// </summary>
	public GameObject mCreditsDisplay;
	/// <summary>
	/// High quality button
	/// </summary>
	public GameObject mHQ;
	/// <summary>
	/// Low quality button
	/// </summary>
	public GameObject mLQ;
	/// <summary>
	/// Back button in any sub menu
	/// </summary>
	public GameObject mBack;
	/// <summary>
	/// Background for the stars
	/// </summary>
	public GameObject mStarsTakenDisplay;
	/// <summary>
	/// One star
	/// </summary>
	public GameObject mTakenStar;
	
	public GameObject mLannelia;
	/// <summary>
	/// Open feint
	/// </summary>
	public GameObject mOpenFeint;
	/// <summary>
	/// Buy nom button
	/// </summary>
	public GameObject mBuyNow;
	/// <summary>
	/// Quit button
	/// </summary>
	public GameObject mQuit;
	/// <summary>
	/// Quit free
	/// </summary>
	public GameObject mQuitFree;
	/// <summary>
	/// Array of crystals
	/// </summary>
	public GameObject[] mCrystals;
	/// <summary>
	/// Old state
	/// </summary>
	MenuState mPrevState;
	/// <summary>
	/// Font
	/// </summary>
	public Font mFont;
	/// <summary>
	/// Another font
	/// </summary>
	public Font mBigFont;
	/// <summary>
	/// True if we return from a level
	/// </summary>
	static bool mToLevelSelect = false;
	/// <summary>
	/// Previous world
	/// </summary>
	static int mPrevWorld;
	int mDisplayWorld = 1;
	// ---------PRIVATE---------
	/// <summary>
	/// Current state
	/// </summary>
	MenuState mState;
	/// <summary>
	/// Have we been initiated
	/// </summary>
	bool mInitiated;
	/// <summary>
	/// True if we are in a secondary menu level 1=level1,2=level2 ...
	/// </summary>
	int mLevel = 0;
	/// <summary>
	/// True if we frist main menu world 1=level1, 2=level2 ...
	/// </summary>
	int mWorld = 0;
	/// <summary>
	/// Array of start taken
	/// </summary>
	int[] mStarsTaken;
	/// <summary>
	/// True when we are back in a main menu
	/// </summary>
	bool mLeaveLevelSelect;
	/// <summary>
	/// True if the back button is pressed(on android)
	/// </summary>
	bool mBackButton;
	/// <summary>
	/// Property for back button, will return true only once
	/// </summary>
	bool BackButton
	{
		// Reading consumes the flag, so only the first read after an Escape press sees true, and
		// any later read in the same frame gets false.
		get
		{
			if (mBackButton)
			{
				mBackButton = false;
				return true;
			}
			return false;
		}
		set
		{
			mBackButton = value;
		}
	}
	/// <summary>
	/// Background button rect
	/// </summary>
	ButtonRect		mRBG;
	/// <summary>
	/// Main menu button rects
	/// </summary>
	ButtonRect[]	mRMainMenu;
	
	ButtonRect[]	mRLevelSelect;
	
	ButtonRect[]	mRCredits;
	
	public Texture mCheatButtonOn;
	public Texture mCheatButtonOff;
	/// <summary>
	/// How fast do we have to move to scroll
	/// </summary>
	public float mSense = 50;
	/// <summary>
	/// Speed for scrolling between levels
	/// </summary>
	public float mWorldScrollSpeed = 500;
	/// <summary>
	/// Delay after a click before the next click is possible
	/// </summary>
	float mWaitClickTimer = 0.5f;
	/// <summary>
	/// X of the first mouse position, less the cards' offset from their start position
	/// a slide is the distance mouse is dragged horizontally, added to that offset
	/// </summary>
	float mSlideStartX;
	/// <summary>
	/// Last x for moving calculations
	/// </summary>
	float mLastX;
	/// <summary>
	/// Used to move the levels
	/// </summary>
	float mSlide;
	/// <summary>
	/// Startposition for the levels
	/// </summary>
	float mStartWorldX;
	/// <summary>
	/// Position of the level buttons in x
	/// </summary>
	float mWorldX;
	/// <summary>
	/// Start position for mouse drag
	/// </summary>
	Vector3 mStartPos;
	/// <summary>
	/// End position for mouse drag
	/// </summary>
	Vector3 mEndPos;
	/// <summary>
	/// Rects for level buttons
	/// </summary>
	Rect[] mWorldRect;
	/// <summary>
	/// Setup
	/// </summary>
	void Start()
	{
		// Records this scene's name as the main menu, since the start screen can open either of
		// two menu scenes.
		GlobalData.MainMenu = Application.loadedLevelName;
		
		// Unless mState is also Credits, the first OnGUI pass sees a state change and hides all
		// objects again after drawing.
		mPrevState = MenuState.Credits;
		HideAllButtons();
		
		iPhoneKeyboard.autorotateToPortrait = false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
		iPhoneKeyboard.autorotateToLandscapeRight = false;
		iPhoneKeyboard.autorotateToLandscapeLeft = false;
		
		BallHandler.mStartPoint = Vector3.zero;
		// mToLevelSelect and mPrevWorld are static, so they survive a scene reload; ToLevelSelect
		// sets them. Clearing the flag afterwards makes the next plain load open on the main menu.
		if (mToLevelSelect)
		{
			
			mWorld = mPrevWorld;
			mState = MenuState.LevelSelection;
		}
		mToLevelSelect = false;
		mRBG = new ButtonRect(0, 0, GlobalData.ScreenWidth, Screen.height);
		
		CreateMainMenu();
		CreateLevelSelection();
		CreateCredits();
		
		LoadStarsTaken();
		
		BallHandler.mStartPoint = Vector3.zero;
		
		// Blocks world and level taps for half a second after the scene starts, which matters when
		// it opens straight on level selection.
		mWaitClickTimer = 0.5f;
	}
	/// <summary>
	/// Creates the main menu
	/// </summary>
	void CreateMainMenu()
	{
		// Indices are 0 play, 1 title, 2 sound, 3 music, 4 credits, 5 quit, 7 quality, 8 OpenFeint
		// and 9 buy now; 6 stays null in this layout.
		float nextY = 20;
		
		mRMainMenu = new ButtonRect[10];
		
		mRMainMenu[1] = new ButtonRect();
		mRMainMenu[1].y = 0;
		// Screen.height is an int, so the division truncates first: at 800 pixels high this is
		// 2*133 = 266.
		mRMainMenu[1].height = 2*(Screen.height/6);
		mRMainMenu[1].width = mRMainMenu[1].height;
		mRMainMenu[1].x = GlobalData.ScreenWidth / 2 - mRMainMenu[1].width / 2;
		nextY += Screen.height / 4 + 5;
		
		mRMainMenu[0] = new ButtonRect(0, nextY, GlobalData.ScreenWidth, GlobalData.ScreenWidth / 2);
		nextY += Screen.height / 4 + 5 + Screen.height / 12;	
		
		mRMainMenu[2] = new ButtonRect();
		mRMainMenu[2].width = Screen.width / 8;
		mRMainMenu[2].height = mRMainMenu[2].width;
		// At 480x800 the base square is 60 wide at (70, 510). After the doubling below it is 120
		// square at (25, 480), with the same vertical centre but 15 pixels further left.
		mRMainMenu[2].y = 0.75f * Screen.height - mRMainMenu[2].width / 2 - mRMainMenu[2].height;
		mRMainMenu[2].x = Screen.width / 3 - mRMainMenu[2].width * 1.5f;
		//Extra width for cheat
		mRMainMenu[2].width *= 2;
		mRMainMenu[2].x -= mRMainMenu[2].width / 4;
		mRMainMenu[2].x -= mRMainMenu[2].width / 8;
		mRMainMenu[2].height *= 2;
		mRMainMenu[2].y -= mRMainMenu[2].height / 4;
		
		mRMainMenu[3] = new ButtonRect();
		mRMainMenu[3].width = Screen.width / 8;
		mRMainMenu[3].height = mRMainMenu[3].width;
		mRMainMenu[3].y = 0.75f * Screen.height - mRMainMenu[3].width / 2 - mRMainMenu[3].height;
		// This mirrors the sound button: the enlarged rect ends up 15 pixels right of its original
		// centre instead of left.
		mRMainMenu[3].x = Screen.width - Screen.width / 3 + mRMainMenu[3].width * 0.5f;
		//Extra width for cheat
		mRMainMenu[3].width *= 2;
		mRMainMenu[3].x -= mRMainMenu[3].width / 4;
		mRMainMenu[3].x += mRMainMenu[3].width / 8;
		mRMainMenu[3].height *= 2;
		mRMainMenu[3].y -= mRMainMenu[3].height / 4;
		
		mRMainMenu[7] = new ButtonRect();
		mRMainMenu[7].width = Screen.width / 8;
		mRMainMenu[7].height = mRMainMenu[7].width;
		mRMainMenu[7].y = 0.85f * Screen.height - Screen.height / 62 - mRMainMenu[7].height;
		// Uses the music button's width, which is already doubled here. At 480 wide x is 240 - 60
		// = 180, so once this rect is doubled to 120 it spans 180 to 300, centred on 240.
		mRMainMenu[7].x = Screen.width / 2 - mRMainMenu[3].width / 2;
		//Extra width for cheat
		mRMainMenu[7].width *= 2;
		mRMainMenu[7].height *= 2;
		mRMainMenu[7].y -= mRMainMenu[7].height / 4;
				
		mRMainMenu[4] = new ButtonRect(GlobalData.ScreenWidth / 2 - GlobalData.ScreenWidth / 8, Screen.height / 2 + Screen.height / 10, GlobalData.ScreenWidth / 4, GlobalData.ScreenWidth / 8);
		nextY += Screen.height / 4 + 5;
		
		// In the free build the quit button shares the quality button's row; otherwise it sits
		// lower, at the running nextY.
		if(VersionSettings.IsFree)
		{
			mRMainMenu[5] = new ButtonRect(GlobalData.ScreenWidth / 16, mRMainMenu[7].y, GlobalData.ScreenWidth / 4, GlobalData.ScreenWidth / 8);
		}
		else
		{
			mRMainMenu[5] = new ButtonRect(GlobalData.ScreenWidth / 16, nextY, GlobalData.ScreenWidth / 4, GlobalData.ScreenWidth / 8);
		}
		
		mRMainMenu[8] = new ButtonRect();
		mRMainMenu[8].width = GlobalData.ScreenWidth / 8;
		mRMainMenu[8].height = mRMainMenu[8].width;
		mRMainMenu[8].x = GlobalData.ScreenWidth - mRMainMenu[8].width;
		mRMainMenu[8].y = 0;
		
		//Buy now button if it is a lite version
		mRMainMenu[9] = new ButtonRect(GlobalData.ScreenWidth / 2 - GlobalData.ScreenWidth / 6, mRMainMenu[0].y + mRMainMenu[0].height + 15, GlobalData.ScreenWidth / 3, GlobalData.ScreenWidth / 6);
		
	}
	/// <summary>
	/// An alternative layout for the same indices. 5, 6 and 8 get empty rects, and 9 is filled only
	/// for lite, the only case in which MainMenu reads it.
	/// </summary>
	void CreateIOSMainMenu()
	{
		mRMainMenu = new ButtonRect[10];
		
		mRMainMenu[1] = new ButtonRect();
		mRMainMenu[1].y = 0;
		mRMainMenu[1].height = 2*(Screen.height/6);
		mRMainMenu[1].width = mRMainMenu[1].height;
		mRMainMenu[1].x = GlobalData.ScreenWidth / 2 - mRMainMenu[1].width / 2;
		
		mRMainMenu[0] = new ButtonRect();
		// Lite moves play up to a twelfth of the height to make room for the buy button centred on
		// the screen.
		if(!mLite)
		{
			mRMainMenu[0].width = Screen.width - Screen.width/7;
			mRMainMenu[0].height = mRMainMenu[0].width/2;
			mRMainMenu[0].x = Screen.width/2 - mRMainMenu[0].width/2;
			mRMainMenu[0].y = Screen.height/3;
		}
		else	//An extra button when it is lite
		{
			mRMainMenu[0].width = Screen.width - Screen.width/7;
			mRMainMenu[0].height = mRMainMenu[0].width/2;
			mRMainMenu[0].x = Screen.width/2 - mRMainMenu[0].width/2;
			mRMainMenu[0].y = Screen.height/12;
			
			mRMainMenu[9] = new ButtonRect();
			mRMainMenu[9].width = 2*(Screen.width/3);
			mRMainMenu[9].height = mRMainMenu[9].width/2;
			mRMainMenu[9].x = Screen.width/2 - mRMainMenu[9].width/2;
			mRMainMenu[9].y = Screen.height/2 - mRMainMenu[9].height/2;
		}
		
		mRMainMenu[2] = new ButtonRect();
		mRMainMenu[2].width = Screen.width/6;
		mRMainMenu[2].height = mRMainMenu[2].width;
		mRMainMenu[2].y = Screen.height - Screen.width/16 - mRMainMenu[2].height;
		mRMainMenu[2].x = 5;
		
		mRMainMenu[3] = new ButtonRect();
		mRMainMenu[3].width = Screen.width/6;
		mRMainMenu[3].height = mRMainMenu[2].width;
		mRMainMenu[3].y = Screen.height - Screen.height/16 - mRMainMenu[2].height;
		mRMainMenu[3].x = Screen.width - mRMainMenu[3].width - 5;
		
		mRMainMenu[7] = new ButtonRect();
		mRMainMenu[7].width = Screen.width/6;
		mRMainMenu[7].height = mRMainMenu[2].width;
		mRMainMenu[7].y = Screen.height - Screen.height/62 - mRMainMenu[2].height;
		mRMainMenu[7].x = Screen.width/2 - mRMainMenu[3].width / 2;
		
		mRMainMenu[4] = new ButtonRect();
		mRMainMenu[4].y = 2*(Screen.height/3);
		mRMainMenu[4].x = Screen.width/3;
		mRMainMenu[4].width = Screen.width/3;
		mRMainMenu[4].height = mRMainMenu[4].width/2;
		
		mRMainMenu[5] = new ButtonRect();//empty
		mRMainMenu[6] = new ButtonRect();//empty
		mRMainMenu[8] = new ButtonRect();//empty
	}
	/// <summary>
	/// Creates the level selection menu
	/// </summary>
	void CreateLevelSelection()
	{
		// Both steps use integer division. At 480x800 both are 160, so level 5 sits at (160, 160)
		// in a 3-column grid of 160-pixel squares.
		float levelXStep = GlobalData.ScreenWidth / 3;
		
		float levelYStep = Screen.height / 5;
		
		// Slots 0-8 hold levels 1-9, 9 is level 10, 11 back, 12 next, 13 home and 14 the crystal
		// counter background; 10 is not filled.
		mRLevelSelect = new ButtonRect[15];
		//positions for level buttons, 0=nothing, 1=level1, 2=level2 ...
		for (int i = 0; i < 9; i++)
		{
			mRLevelSelect[i] = new ButtonRect((i % 3) * levelXStep, (i / 3) * levelYStep, levelYStep, levelYStep);
		}
		mRLevelSelect[9] = new ButtonRect(levelXStep, levelYStep * 3, levelXStep, levelYStep); //level 10
		mRLevelSelect[11] = new ButtonRect(0, 2* levelYStep, GlobalData.ScreenWidth / 5, GlobalData.ScreenWidth / 5); //back button in level selection
		
		mRLevelSelect[12] = new ButtonRect(GlobalData.ScreenWidth / 5 * 4, 2*levelYStep, GlobalData.ScreenWidth / 5, GlobalData.ScreenWidth / 5); //next button in level selection
		
		mRLevelSelect[13] = new ButtonRect(0, 3.5f * levelYStep, levelXStep * 1, levelXStep * 1);  //home button in level selection
		
		mRLevelSelect[14] = new ButtonRect(levelXStep, 4.2f * levelYStep, levelXStep * 2, levelYStep);  //Background for stars in the corner
		
		// Three world cards sit side by side, each square and 2*levelXStep wide, with card i
		// starting i widths right of card 0. At 480 wide each card is 320 and card 0 starts at 80.
		mWorldRect = new Rect[3];
		
		for (int i = 0; i < mWorldRect.Length; i++)
		{
			mWorldRect[i] = new Rect();
			mWorldRect[i].width = levelXStep * 2;
			mWorldRect[i].height = mWorldRect[i].width;
			mWorldRect[i].x = GlobalData.ScreenWidth / 2 - mWorldRect[i].width / 2;
			mWorldRect[i].y = Screen.height / 2 - levelYStep * 1.8f;
			mWorldRect[i].x += levelXStep * 2 * i;
		}
		// This is the resting x of card 0, with world 1 centred; scroll targets are measured from
		// it.
		mStartWorldX = mWorldRect[0].x;
		mWorldX = mStartWorldX;
	}
	/// <summary>
	/// Creates the credits
	/// </summary>
	void CreateCredits()
	{
		mRCredits = new ButtonRect[2];
		// full screen button
		mRCredits[0] = new ButtonRect(0, 0, Screen.width, Screen.height);

		mRCredits[1] = new ButtonRect();
		mRCredits[1].width = GlobalData.ScreenWidth/5;
		mRCredits[1].height = mRCredits[1].width*1.51f;
		mRCredits[1].x = GlobalData.ScreenWidth - mRCredits[1].width*1.2f;
		mRCredits[1].y = mRCredits[1].width*0.2f;
	}
	/// <summary>
	/// Loads the taken stars and fills the array so we know if the star has taken for each world
	/// </summary>
	void LoadStarsTaken()
	{
		// Crystal total per world for worlds 1-3, levels 1-10. A level without a saved key adds 0.
		// Three per level gives the 30 shown as maximum.
		mStarsTaken = new int[3];
		for (int i = 0; i < mStarsTaken.Length; i++)
		{
			mStarsTaken[i] = 0;
			for (int j = 1; j < 11; j++)
			{
				if (PlayerPrefs.HasKey("world_" + (i + 1) + "_level_" + j + "_stars_taken"))
				{
					mStarsTaken[i] += PlayerPrefs.GetInt("world_" + (i + 1) + "_level_" + j + "_stars_taken");
				}
			}
		}
	}
	/// <summary>
	/// Hides all buttons
	/// </summary>
	void HideAllButtons()
	{
		// Menu graphics are scene objects rather than GUI textures. OnGUI deactivates all of them
		// and then reactivates only those the current screen draws.
		mBackground.active = false;
		mTitle.active = false;
		for (int i = 0; i < mLevelButtons.Length; i++)
		{
			mLevelButtons[i].active = false;
		}
		
		for (int i = 0; i < mWorlds.Length; i++)
		{
			mWorlds[i].active = false;
		}
		
		mPlay.active = false;
		mSoundOn.active = false;
		mSoundOff.active = false;
		mMusicOn.active = false;
		mMusicOff.active = false;
		mCredits.active = false;
		mCreditsDisplay.active = false;
		mHQ.active = false;
		mLQ.active = false;
		mBack.active = false;
		mStarsTakenDisplay.active = false;
		mTakenStar.active = false;
		mLannelia.active = false;
		mOpenFeint.active = false;
		mBuyNow.active = false;
		mQuit.active = false;
		mQuitFree.active = false;
		for (int i = 0; i < mCrystals.Length; i++)
		{
			mCrystals[i].active = false;
		}
	}
	/// <summary>
	/// Draw a button in a certain rect
	/// </summary>
	void DrawButton(ButtonRect rect, GameObject obj)
	{
		// Showing a button means activating its object; an already active object is left as it is.
		if (obj.active)
			return;
		
		obj.active = true;		
	}
	
	void DrawButton(Rect rect, GameObject obj)
	{
		if (obj.active)
			return;
		
		obj.active = true;		
	}
	
	/// <summary>
	/// Main drawing loop
	/// </summary>
	void OnGUI()
	{
		// The unity default skin has images inside the buttons
        // To draw new images, I set them to null
		if (!mInitiated)
		{
			// Emptying the default skin backgrounds turns GUI.Button into an invisible hit area
			// over the activated sprite objects. This is done only once, because the skin
			// persists.
			GUI.skin.button.normal.background = null;
			GUI.skin.button.hover.background = null;
			GUI.skin.button.active.background = null;
			GUI.skin.button.focused.background = null;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			mInitiated = true;
		}
		// The font is reset on each pass because level selection switches the label font to
		// mBigFont.
		GUI.skin.label.font = mFont;
		
		// OnGUI runs several times per frame, for layout, repaint and input events. Each pass
		// starts from nothing and activates only what this state draws.
		HideAllButtons();
		
		DrawButton(mRBG, mBackground);
		
		switch (mState)
		{
			case MenuState.MainMenu:
				MainMenu();
				if (VersionSettings.IsFree)
				{
					AdMobAndroidAdapter.ShowCrossPromotion();
				}
				break;
			case MenuState.LevelSelection:
				 LevelSelection();
				if (VersionSettings.IsFree)
				{
					AdMobAndroidAdapter.HideAd();
				}
				break;
			case MenuState.LiteLevelSelection:
				LiteLevelSelection();
				if (VersionSettings.IsFree)
				{
					AdMobAndroidAdapter.HideAd();
				}
				break;
			case MenuState.Credits:
				Credits();
				if (VersionSettings.IsFree)
				{
					AdMobAndroidAdapter.HideAd();
				}
				break;
		}
		// A state change made during this pass hides everything, so the old screen's objects don't
		// stay active; the next pass draws the new screen.
		if (mPrevState != mState)
		{
			HideAllButtons();	
		}
		mPrevState = mState;
	}
	/// <summary>
	/// Draws main menu buttons
	/// </summary>
	void MainMenu()
	{
		DrawButton(mRMainMenu[0], mPlay);
		if (GUI.Button(mRMainMenu[0].Rect, string.Empty))
		{
			// World 0 means no world is chosen, so level selection opens on the world picker. The
			// short timer keeps this same tap from selecting a world.
			mWorld = 0;
			mWaitClickTimer = 0.25f;
			mState = MenuState.LevelSelection;
		}
		
		DrawButton(mRMainMenu[1], mTitle);
		
		if (GlobalData.SFXEnabled)
		{
			DrawButton(mRMainMenu[2], mSoundOn);
		}
		else
		{
			DrawButton(mRMainMenu[2], mSoundOff);
		}
		if (GUI.Button(mRMainMenu[2].Rect, string.Empty))
		{
			GlobalData.SFXEnabled = !GlobalData.SFXEnabled;
		}
		if (GlobalData.MusicEnabled)
		{
			DrawButton(mRMainMenu[3], mMusicOn);
		}
		else
		{
			DrawButton(mRMainMenu[3], mMusicOff);
		}
		if (GUI.Button(mRMainMenu[3].Rect, string.Empty))
		{
			GlobalData.MusicEnabled = !GlobalData.MusicEnabled;
		}
		if (GlobalData.HQEnabled)
		{
			DrawButton(mRMainMenu[7], mHQ);
		}
		else
		{
			DrawButton(mRMainMenu[7], mLQ);
		}
		
		if (GUI.Button(mRMainMenu[7].Rect, string.Empty))
		{
			GlobalData.HQEnabled = !GlobalData.HQEnabled;
		}
		
		DrawButton(mRMainMenu[4], mCredits);
		if (GUI.Button(mRMainMenu[4].Rect, string.Empty))
		{
			mState = MenuState.Credits;
		}
		if(!VersionSettings.IsFree)
		{
			DrawButton(mRMainMenu[5], mQuit);
		}
		else
		{
			DrawButton(mRMainMenu[5], mQuitFree);
		}
		
		if (GUI.Button(mRMainMenu[5].Rect, string.Empty))
		{
			Application.Quit();
		}
		if (!mLite)
		{
		DrawButton(mRMainMenu[8], mOpenFeint);
		if (GUI.Button(mRMainMenu[8].Rect, string.Empty))
		{
			if (!OpenFeintTest.IsInitiated())
				OpenFeintTest.Initiate();
			else
				OpenFeintTest.OpenDashboard();
		}
		}
		if (mLite)
		{
			DrawButton(mRMainMenu[9], mBuyNow);
			if (GUI.Button(mRMainMenu[9].Rect, string.Empty))
			{
				Application.OpenURL("http://market.android.com/details?id=com.Lannelia.Wisp");
			}
		}
	}
	/// <summary>
	/// Draws level Selection buttons
	/// </summary>
	void LevelSelection()
	{
		//If the lite version: go to the correct level
		if(mLite)
		{
			// The lite build has its own state, and the switch takes effect on the next OnGUI
			// pass.
			mState = MenuState.LiteLevelSelection;
			return;
		}
		// Escape only flags the exit here; Update performs the state change.
		if (BackButton)
		{
			mWaitClickTimer = 0.25f;
			mLeaveLevelSelect = true;			
		}	
		if (mLeaveLevelSelect)// Disable all buttons when we are leaving the screen
		{
			return;
		}
		if (mWaitClickTimer > 0)//After clicking wait a little time before showing the next screen so we dont get accidents
		{
			return;
		}
		if (mWorld != 0)
		{
			for (int i = 1; i < 11; i++)
			{
				// mLevelButtons holds unlocked art at 0-9 and locked art at 10-19 for levels 1-10.
				// A locked button still draws but ignores taps.
				DrawButton(mRLevelSelect[i - 1].Rect, LevelAvailble(mWorld, i) == false ? mLevelButtons[10 + i - 1] : mLevelButtons[i - 1]);
				if (GUI.Button(mRLevelSelect[i - 1].Rect, string.Empty) && LevelAvailble(mWorld, i))
				{
					mState = MenuState.LoadLevel;
					mLevel = i;
					DestructableHandler.LevelCleared();
				}
				if (PlayerPrefs.HasKey("world_" + mWorld + "_level_" + i + "_stars_taken"))
				{
					int starsTaken = PlayerPrefs.GetInt("world_" + mWorld + "_level_" + i + "_stars_taken");
					// mCrystals holds three objects per level, so level 4 with 2 crystals
					// activates 9 and 10. A saved count above 3 still shows three.
					for (int j = 0; j < 3; j++)
					{
						if (starsTaken > j)
						{
							DrawButton(mRLevelSelect[i - 1].Rect, mCrystals[(i - 1)*3 + j]);
						}
					}
				}
			}	
			
			GUI.skin.label.font = mBigFont;
			DrawButton(mRLevelSelect[14].Rect, mStarsTakenDisplay);
			Color origContentColor = GUI.contentColor;
			GUI.contentColor = new Color(0.7f, 0.57f, 0.3f);
			// The counter shows only before a level is picked. mWorld is 1-3 here, hence the -1
			// index.
			if (mLevel <= 0)
			{
				GUI.Label(mRLevelSelect[14].Rect, "" + mStarsTaken[mWorld - 1] + " / 30");
			}
			GUI.contentColor = origContentColor;	
		}
		else if (mWorld == 0)
		{
			WorldSelection();
		}
	}
	/// <summary>
	/// Level Selection for the lite version
	/// </summary>
	void LiteLevelSelection()
	{
		if (!mLite)
		{
			mState = MenuState.LevelSelection;
			return;
		}
		if (BackButton)
		{
			mWaitClickTimer = 0.25f;
			mLeaveLevelSelect = true;			
		}
		
		if (mLeaveLevelSelect)// Disable all buttons when we are leaving the screen
		{
			return;
		}
		if (mWaitClickTimer > 0)//After clicking wait a little time before showing the next screen so we dont get accidents
		{
			return;
		}
		// The seven lite levels use slots 0-5 and then slot 7, so level 7 sits in the middle
		// column of the third row.
		for (int i = 1; i <= 7; i++)
		{
			int level = 0;
			if(i == 7)
			 level = i;
			else
			 level = i-1;
			DrawButton(mRLevelSelect[level].Rect, LiteLevelAvailble(i) == false ? mLevelButtons[10 + i - 1] : mLevelButtons[i - 1]);
			if (GUI.Button(mRLevelSelect[level].Rect, string.Empty) && LiteLevelAvailble(i))
			{
				mState = MenuState.LoadLevel;
				mLevel = i;
				DestructableHandler.LevelCleared();
			}
			// Keys use a literal leading zero, giving lite_level_01 to lite_level_07, the same
			// form LoadLevel uses for scene names.
			if (PlayerPrefs.HasKey("lite_level_0" + i.ToString() + "_stars_taken"))
			{
				int starsTaken = PlayerPrefs.GetInt("lite_level_0" + i.ToString() + "_stars_taken");
				float starSizeDivide = 10;
				if (starsTaken > 0) 
				{
					// Three stars, each a tenth of the cell wide, are centred at 0.4, 0.5 and 0.6
					// of the cell width, with the middle one lower. For a 160 cell that means
					// 16-pixel stars centred 64, 80 and 96 pixels in.
					DrawButton(new Rect
					(
					mRLevelSelect[level].x + mRLevelSelect[i - 1].width / 3*1.2f - mRLevelSelect[level].width/(starSizeDivide*2),
					mRLevelSelect[level].y + mRLevelSelect[i - 1].height / 3*2.45f,
					mRLevelSelect[level].width/starSizeDivide,
					mRLevelSelect[i - 1].width / starSizeDivide
					), mTakenStar);
				}
				if (starsTaken > 1) 
				{
					DrawButton(new Rect
					(
					mRLevelSelect[level].x + mRLevelSelect[level].width / 3*1.5f - mRLevelSelect[level].width/(starSizeDivide*2),
					mRLevelSelect[level].y + mRLevelSelect[level].height / 3*2.55f,
					mRLevelSelect[level].width/starSizeDivide,
					mRLevelSelect[level].width / starSizeDivide
					), mTakenStar);
				}
				if (starsTaken > 2) 
				{
					DrawButton(new Rect
					(
					mRLevelSelect[level].x + mRLevelSelect[level].width / 3*1.8f - mRLevelSelect[level].width/(starSizeDivide*2),
					mRLevelSelect[level].y + mRLevelSelect[level].height / 3*2.45f,
					mRLevelSelect[level].width/starSizeDivide,
					mRLevelSelect[level].width / starSizeDivide
					), mTakenStar);
				}
			}
		}	
	}
	/// <summary>
	/// Level selection for the world
	/// </summary>
	void WorldSelection()
	{
		//Automatic scroll to the right spot
		if (!Mathf.Approximately(mWorldX, mWorldRect[0].x)) //only do it when we are not in the right spot
		{
			float speed;
			// While the button is held or just released the cards jump the whole gap. Otherwise
			// they glide at most mWorldScrollSpeed pixels per second; 500 is about 8 per frame at
			// 60 fps.
			if (Input.GetMouseButtonUp(0) || Input.GetMouseButton(0))//while pressing or releasing, scroll fast
			{
				speed = (mWorldX - mWorldRect[0].x);
			}
			else
			{
				speed = Mathf.Clamp(mWorldX - mWorldRect[0].x, -1, 1) * Time.deltaTime * mWorldScrollSpeed;
			}
			// A step larger than 150 pixels is dropped for that pass, so the cards stay put until
			// the gap narrows.
			if (Mathf.Abs(speed) > 150)
			{
				speed = 0;
			}
			
			for (int i = 0; i < mWorldRect.Length; i++)
			{
				mWorldRect[i].x += speed;
			}
			// The world objects move by the same step scaled by 1/36, so 72 pixels becomes 2
			// units.
			speed /= 36; //aprox
			
			for (int i = 0; i < mWorlds.Length; i++)
			{
				mWorlds[i].transform.position += Vector3.right * speed;
			}
		}
		for (int i = 0; i < mWorldRect.Length; i++)
		{
			// mWorlds holds unlocked art for worlds 1-3 at 0-2 and locked art at 3-5.
			DrawButton(mWorldRect[i], (WorldAvailble(i + 1) == false ? mWorlds[3 + i] : mWorlds[i]));
			// The counter label spans 0.82 to 1.02 of the card's height.
			Rect starRect = mWorldRect[i];
			starRect.height = starRect.height / 5;
			starRect.y += starRect.height * 4.1f;
			Color origContentColor = GUI.contentColor;
			GUI.contentColor = new Color(0.7f, 0.57f, 0.3f);
			GUI.Label(starRect, "" + mStarsTaken[i] + " / 30");
			GUI.contentColor = origContentColor;	
		}
		
		// Cards and counters still draw while leaving or waiting; only input is skipped.
		if (mLeaveLevelSelect)// Disable all buttons when we are leaving the screen
		{
			return;
		}
		if (mWaitClickTimer > 0)//After clicking wait a little time before showing the next screen so we dont get accidents
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))//When we press down the begin drag position is set
		{
			mSlideStartX = Input.mousePosition.x - (mWorldX - mStartWorldX);
			mStartPos = Input.mousePosition;
			mSlide = Input.mousePosition.x - mSlideStartX;
			mWorldX = mStartWorldX + mSlide;
		}
		if (Input.GetMouseButton(0))//Mouse is down: update the mouse dragging
		{
			mSlide = Input.mousePosition.x - mSlideStartX;
			mWorldX = mStartWorldX + mSlide;
			mEndPos = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0))//Mouse is released
		{
			Vector3 pos = mStartPos - mEndPos;
			// Input.mousePosition y counts from the bottom, so taps in the lowest quarter never
			// select. A tap picks mDisplayWorld, the world snapped to the centre, not the card
			// under the pointer, and only if that world is unlocked.
			if (pos.magnitude < mSense && mStartPos.y > Screen.height / 4 && WorldAvailble(mDisplayWorld))
			{
				//No dragging, check if we clicked on a button
				mWorld = mDisplayWorld;
				
				mWaitClickTimer = 0.5f;
				return;
			}
		}
		else if (!Input.GetMouseButton(0)) //Mouse is not down
		{
			// After a drag of at least mSense pixels, this runs on every idle frame until the next
			// press. At 480 wide (card 320, rest x 80), a target below -480 gives world 3, below
			// -160 world 2, and anything else world 1. The snapped targets 80, -240 and -560 map
			// back to the same worlds, so repeating this is stable.
			if ((mStartPos - mEndPos).magnitude >= mSense)
			{
				//Go to the next world
				int nextWorld = 0;
				if (mWorldX < -mWorldRect[0].width * 1.5f)
				{
					nextWorld = 2;
				}
				else if (mWorldX < -mWorldRect[0].width * 0.5f)
				{
					nextWorld = 1;
				}
				if (nextWorld > mWorldRect.Length - 1)
				{
					nextWorld = mWorldRect.Length - 1;
				}
				mDisplayWorld = nextWorld + 1;
				mWorldX = -nextWorld * mWorldRect[0].width + mStartWorldX;
			}
		}
	}
	/// <summary>
	/// Is a world available
	/// </summary>
	bool WorldAvailble(int world)
	{
		// World n opens once level 10 of world n-1 is cleared; the cheat flag opens everything.
		if (GlobalData.Cheat)
			return true;
		if (world == 1)//Always available to play
		{
			return true;
		}
		return GlobalData.IsLevelCleared("world_" + (world - 1) + "_level_10");
	}
	/// <summary>
	/// Is a level availble in a corresponding world
	/// </summary>
	bool LevelAvailble(int world, int level)
	{
		if (GlobalData.Cheat)
			return true;
		if (level == 1)//Always available to play
		{
			return true;
		}
		// Level n opens when level n-1 is cleared, either as recorded by GlobalData or by a saved
		// _cleared value of 1.
		if (GlobalData.IsLevelCleared("world_" + world + "_level_" + (level - 1)))
		{
			return true;
		}
		if (PlayerPrefs.GetInt("world_" + world + "_level_" + (level - 1) + "_cleared", 0) == 1)
			return true;
		return false;
	}
	/// <summary>
	/// Is a level for the lite version avaiblble
	/// </summary>
	bool LiteLevelAvailble(int level)
	{
		if (GlobalData.Cheat)
			return true;
		if (level == 1)//Always available to play
		{
			return true;
		}
		// Unlike full levels, lite progress is read only from GlobalData, with no PlayerPrefs
		// check.
		if (GlobalData.IsLevelCleared("lite_level_0" + (level - 1)))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Draw's credits
	/// </summary>
	void Credits()
	{
		DrawButton(mRCredits[0], mCreditsDisplay);
		// Escape on the credits screen returns straight to the main menu; the full-screen rect is
		// for display only.
		if (BackButton)
		{
			mState = MenuState.MainMenu;
		}
		
		DrawButton(mRCredits[1], this.mLannelia);
		if (GUI.Button(mRCredits[1].Rect, string.Empty))
		{
			Application.OpenURL("http://www.studio.example");
		}
	}
	/// <summary>
	/// Mainloop
	/// </summary>
	void Update()
	{
		//Music
		if (GlobalData.MusicEnabled && !audio.isPlaying)
		{
			audio.Play();
		}
		if (!GlobalData.MusicEnabled && audio.isPlaying)
		{
			audio.Stop();
		}

		//When you go to a level: load that
		if (mState == MenuState.LoadLevel)
		{
			// The state changes before loading, so the load is requested only once. LoadLevel
			// reads mWorld and mLevel, which are still set at this point.
			mState = MenuState.LevelSelection;
			LoadLevel();
		}
		if (mWaitClickTimer > 0)
		{
			// If deltaTime is 0 the timer still runs down by 0.01 per frame, so a 0.5 timer ends
			// after 50 frames.
			mWaitClickTimer -= (Time.deltaTime != 0) ? Time.deltaTime : 0.01f;
		}
		
		//Escape key
		BackButton = Input.GetKeyDown(KeyCode.Escape);
		
		//When we lease the level selection: Go back the the right level selection
		if (mLeaveLevelSelect)
		{
			// Back from the world picker returns to the main menu; back from a world's levels
			// returns to the world picker.
			if (mWorld == 0)
			{
				mState = MenuState.MainMenu;
			}
			else
			{
				mState = MenuState.LevelSelection;
			}
			mWorld = 0;
			mLeaveLevelSelect = false;
		}
	}
	/// <summary>
	/// Load level
	/// </summary>
	void LoadLevel()
	{
		if(mLite)
		{
		// Scene names are lite_level_0N for lite and world_W_level_L otherwise.
		GlobalData.LoadLevel("lite_level_0" + mLevel);
		}
		else
		{
		GlobalData.LoadLevel("world_" + mWorld +"_level_" + mLevel);
		}
	}
	/// <summary>
	/// Call to go the level selection
	/// </summary>
	public static void ToLevelSelect()
	{
		mToLevelSelect = true;
		// Reads the world digit at index 6 of the scene name, so world_2_level_5 gives 2; this
		// works for single-digit worlds only. Lite scenes keep the previous mPrevWorld.
		if (!Application.loadedLevelName.Contains("lite"))
			mPrevWorld = int.Parse("" + Application.loadedLevelName[6]);
	}
	/// <summary>
	/// Call to go the level selection of a world
	/// </summary>
	public static void ToLevelSelect(int world)
	{
		mToLevelSelect = true;
		mPrevWorld = world;
	}
}
