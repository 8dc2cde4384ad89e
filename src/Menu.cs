/*
 * Runs the game's front-end menu with Unity's immediate-mode GUI. It has a main menu, a swipeable
 * world carousel, a ten-level grid per world, a seven-level list for the lite build, and a credits
 * screen. Start builds every button rectangle from the screen size and sums the saved stars per
 * world. OnGUI then draws the screen selected by mState, and button presses either change mState
 * or toggle a GlobalData setting. Update plays or stops music, turns a LoadLevel request into a
 * scene load, counts down the input-blocking timer and applies back-key exits. The static
 * ToLevelSelect methods set flags that the next Start reads, so the menu reopens on a world's
 * level grid.
 */
using System;
using UnityEngine;

public class Menu : MonoBehaviour
{
	/// <summary>
	/// One-based number of the world the carousel last snapped to; a tap on the carousel opens this
	/// world if it is unlocked.
	/// </summary>
	private int mDisplayWorld = 1;
	/// <summary>
	/// Pixel distance between press and release below which a touch on the carousel counts as a tap
	/// rather than a swipe.
	/// </summary>
	public float mSense = 50f;
	/// <summary>
	/// Pixels per second at which released carousel cards ease toward their snap position.
	/// </summary>
	public float mWorldScrollSpeed = 500f;
	public Texture mTitle;
	public Texture mBackground;
	/// <summary>
	/// Indexes 0 to 9 hold the unlocked art for levels 1 to 10, and indexes 10 to 19 hold the
	/// locked art for the same levels.
	/// </summary>
	public Texture[] mLevelButtons;
	/// <summary>
	/// Indexes 0 to 2 hold unlocked world cards, and 3 to 5 hold the locked card for the same
	/// world.
	/// </summary>
	public Texture[] mWorlds;
	public Texture mArrowLeft;
	public Texture mArrowRight;
	public Texture mPlayStory;
	public Texture mSoundOn;
	public Texture mSoundOff;
	public Texture mMusicOn;
	public Texture mMusicOff;
	public Texture mCredits;
	public Texture mCreditsDisplay;
	public Texture mMainMenu;
	public Texture mAchievements;
	public Texture mStarsTakenDisplay;
	public Texture mTakenStar;
	public Texture mLannelia;
	public Texture mOpenFeint;
	public Texture mBuyNow;
	public Texture mQuit;
	public Texture mTwitter;
	public Texture mFB;
	public Texture2D mButtonConfirm;
	public Font mFont;
	public Font mBigFont;
	public Font mFont3G;
	public Font mBigFont3G;
	/// <summary>
	/// Set only by CreateIOSMainMenu; when true, the smaller 3G fonts replace the normal ones in
	/// OnGUI and LevelSelection.
	/// </summary>
	private bool mIs3G;
	/// <summary>
	/// Static, so the value survives the scene reload; ToLevelSelect sets it and Start consumes it.
	/// </summary>
	private static bool mToLevelSelect;
	private static int mPrevWorld;
	/// <summary>
	/// Current screen. LoadLevel is a one-frame request that Update turns back into LevelSelection
	/// while starting the scene load.
	/// </summary>
	private MenuState mState;
	private bool mInitiated;
	private int mLevel;
	/// <summary>
	/// 0 means the world carousel is shown; 1 to 3 means the level grid of that world.
	/// </summary>
	private int mWorld;
	/// <summary>
	/// Total saved stars per world, indexed by world number minus one, filled once by
	/// LoadStarsTaken.
	/// </summary>
	private int[] mStarsTaken;
	/// <summary>
	/// While positive, the level and world screens ignore input, so the touch that opened a screen
	/// does not also press something on it.
	/// </summary>
	private float mWaitClickTimer = 0.5f;
	/// <summary>
	/// Set by the back key on level screens; Update reads it to step back one screen and then
	/// clears it.
	/// </summary>
	private bool mLeaveLevelSelect;
	private ButtonRect mRBG;
	private ButtonRect[] mRMainMenu;
	private ButtonRect[] mRLevelSelect;
	private ButtonRect[] mRCredits;
	public Texture mCheatButtonOn;
	public Texture mCheatButtonOff;
	public Texture mHQ;
	public Texture mLQ;
	private float mSlideStartX;
	private float mLastX;
	private float mSlide;
	private float mStartWorldX;
	/// <summary>
	/// Target x of the first carousel card. WorldSelection moves the cards toward it each frame,
	/// and dragging or snapping changes it.
	/// </summary>
	private float mWorldX;
	private Rect[] mWorldRect;
	private Vector3 mStartPos;
	private Vector3 mEndPos;
	private bool mBackButton;

	/// <summary>
	/// Read-once flag: the getter returns true at most once per press and clears it. As a result,
	/// only the first check across OnGUI's several events in a frame acts on the key.
	/// </summary>
	private bool BackButton
	{
		get
		{
			if (mBackButton)
			{
				mBackButton = false;
				return true;
			}
			return false;
		}
		set { mBackButton = value; }
	}

	private void Start()
	{
		if (VersionSettings.IsFree)
			AdMobAndroidAdapter.ShowAd();
		// Stores this scene's name in GlobalData.MainMenu.
		GlobalData.MainMenu = Application.loadedLevelName;
		iPhoneKeyboard.autorotateToPortrait = false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
		iPhoneKeyboard.autorotateToLandscapeRight = false;
		iPhoneKeyboard.autorotateToLandscapeLeft = false;
		BallHandler.mStartPoint = Vector3.zero;
		// The flag is cleared right after use, so a later ordinary load of this scene opens on the
		// main menu.
		if (Menu.mToLevelSelect)
		{
			mWorld = Menu.mPrevWorld;
			mState = MenuState.LevelSelection;
		}
		Menu.mToLevelSelect = false;
		mRBG = new ButtonRect(0.0f, 0.0f, GlobalData.ScreenWidth, Screen.height);
		// The layouts must exist before the first OnGUI call, which indexes these arrays without
		// checks.
		CreateMainMenu();
		CreateLevelSelection();
		CreateCredits();
		LoadStarsTaken();
		BallHandler.mStartPoint = Vector3.zero;
		// Restarts the input block so that a touch still held from the previous scene is ignored
		// for half a second.
		mWaitClickTimer = 0.5f;
	}

	/// <summary>
	/// Fills slots in mRMainMenu: 0 is play, 1 the title, 2 sound, 3 music, 7 quality, 4 credits, 5
	/// quit, 8 the dashboard and 9 buy-now. Sizes use integer screen division. For example, on a
	/// 480×800 screen slot 0 gets width 480−68=412, height 206, x 34 and y 266.
	/// </summary>
	private void CreateMainMenu()
	{
		// Running y used only for the quit button in paid builds. On an 800-pixel-high screen, the
		// three additions give 20+205+271+205=701.
		float sBottomY = 20f;
		mRMainMenu = new ButtonRect[10];
		mRMainMenu[1] = new ButtonRect();
		mRMainMenu[1].y = 0.0f;
		mRMainMenu[1].height = 2*(Screen.height/6);
		mRMainMenu[1].width = mRMainMenu[1].height;
		mRMainMenu[1].x = GlobalData.ScreenWidth/2 - mRMainMenu[1].width/2f;

		sBottomY += Screen.height/4 + 5f;

		mRMainMenu[0] = new ButtonRect();
		if (!VersionSettings.IsLite)
		{
			mRMainMenu[0].width = Screen.width - Screen.width/7;
			mRMainMenu[0].height = mRMainMenu[0].width/2f;
			mRMainMenu[0].x = Screen.width/2 - mRMainMenu[0].width/2f;
			mRMainMenu[0].y = Screen.height/3;
		}
		else
		{
			mRMainMenu[0].width = Screen.width - Screen.width/7;
			mRMainMenu[0].height = mRMainMenu[0].width/2f;
			mRMainMenu[0].x = Screen.width/2 - mRMainMenu[0].width/2f;
			mRMainMenu[0].y = Screen.height/12;

			mRMainMenu[9] = new ButtonRect();
			mRMainMenu[9].width = 2*(Screen.width/3);
			mRMainMenu[9].height = mRMainMenu[9].width/2f;
			mRMainMenu[9].x = Screen.width/2 - mRMainMenu[9].width/2f;
			mRMainMenu[9].y = Screen.height/2 - mRMainMenu[9].height/2f;
		}

		sBottomY += Screen.height/4 + 5 + Screen.height/12;

		mRMainMenu[2] = new ButtonRect();
		mRMainMenu[2].width = Screen.width/8;
		mRMainMenu[2].height = mRMainMenu[2].width;
		// With a 480-wide screen, the button is 60 wide and sits at y 600−30−60=510. The width and
		// height then grow to 90 around the x already set.
		mRMainMenu[2].y = (0.75f*Screen.height) - mRMainMenu[2].width/2f - mRMainMenu[2].height;
		mRMainMenu[2].x = Screen.width/3 - mRMainMenu[2].width*1.5f;
		mRMainMenu[2].width *= 1.5f;
		// Two quarter-width shifts move x left by half the enlarged width, for example from 70 to
		// 25.
		mRMainMenu[2].x -= mRMainMenu[2].width/4f;
		mRMainMenu[2].x -= mRMainMenu[2].width/4f;
		mRMainMenu[2].height *= 1.5f;

		mRMainMenu[3] = new ButtonRect();
		mRMainMenu[3].width = Screen.width/8;
		mRMainMenu[3].height = mRMainMenu[3].width;
		mRMainMenu[3].y = (0.75f*Screen.height) - mRMainMenu[3].width/2f - mRMainMenu[3].height;
		mRMainMenu[3].x = Screen.width - Screen.width/3 + mRMainMenu[3].width*0.5f;
		mRMainMenu[3].width *= 1.5f;
		// Here the two quarter-width shifts cancel out, so the right button keeps its computed x.
		mRMainMenu[3].x -= mRMainMenu[3].width/4f;
		mRMainMenu[3].x += mRMainMenu[3].width/4f;
		mRMainMenu[3].height *= 1.5f;

		//Bottom, middle
		mRMainMenu[7] = new ButtonRect();
		mRMainMenu[7].width = Screen.width/8;
		mRMainMenu[7].height = mRMainMenu[7].width;
		mRMainMenu[7].y = (0.85f*Screen.height) - Screen.height/62 - mRMainMenu[7].height;
		mRMainMenu[7].x = Screen.width/2 - mRMainMenu[3].width/2f;
		mRMainMenu[7].width *= 1.5f;
		mRMainMenu[7].height *= 1.5f;

		//Middle
		mRMainMenu[4] = new ButtonRect(GlobalData.ScreenWidth/2 - GlobalData.ScreenWidth/8, Screen.height/2 + Screen.height/7.5f, GlobalData.ScreenWidth/4, GlobalData.ScreenWidth/8);
		sBottomY += Screen.height/4 + 5;

		//Bottom, left
		if (VersionSettings.IsFree)
		{
			mRMainMenu[5] = new ButtonRect(GlobalData.ScreenWidth/16, mRMainMenu[7].y, GlobalData.ScreenWidth/4, GlobalData.ScreenWidth/8);
		}
		else
		{
			mRMainMenu[5] = new ButtonRect(GlobalData.ScreenWidth/16, sBottomY, GlobalData.ScreenWidth/4, GlobalData.ScreenWidth/8);
		}

		mRMainMenu[8] = new ButtonRect();
		mRMainMenu[8].width = GlobalData.ScreenWidth/8;
		mRMainMenu[8].height = mRMainMenu[8].width;
		mRMainMenu[8].x = GlobalData.ScreenWidth - mRMainMenu[8].width;
		mRMainMenu[8].y = 0f;

		// Slot 9 is reassigned in every build, so it always ends up centred just under the play
		// button, 15 pixels below its bottom edge.
		mRMainMenu[9] = new ButtonRect(GlobalData.ScreenWidth/2 - GlobalData.ScreenWidth/6 , mRMainMenu[0].y + mRMainMenu[0].height + 15f, GlobalData.ScreenWidth/3, GlobalData.ScreenWidth/6);
	}

	/// <summary>
	/// Alternative main-menu layout with eleven slots. Sound, music and quality sit along the
	/// bottom edge, and credits shares a row with slot 10. Slots 5 and 6 are left as empty
	/// rectangles. Older device generations set mIs3G here.
	/// </summary>
	private void CreateIOSMainMenu() 
	{
		if (iPhoneSettings.generation == iPhoneGeneration.iPhone3G
			|| iPhoneSettings.generation == iPhoneGeneration.iPhone3GS)
			mIs3G = true;

		mRMainMenu = new ButtonRect[11];
		mRMainMenu[1] = new ButtonRect();
		mRMainMenu[1].y = 0.0f;
		mRMainMenu[1].height = 2*(Screen.height/6);
		mRMainMenu[1].width = mRMainMenu[1].height;
		mRMainMenu[1].x = GlobalData.ScreenWidth/2 - mRMainMenu[1].width/2f;

		mRMainMenu[0] = new ButtonRect();
		if (!VersionSettings.IsLite)
		{
			mRMainMenu[0].width = Screen.width - Screen.width/7;
			mRMainMenu[0].height = mRMainMenu[0].width/2f;
			mRMainMenu[0].x = Screen.width/2 - mRMainMenu[0].width/2f;
			mRMainMenu[0].y = Screen.height/3;
		}
		else
		{
			mRMainMenu[0].width = Screen.width - Screen.width/7;
			mRMainMenu[0].height = mRMainMenu[0].width/2f;
			mRMainMenu[0].x = Screen.width/2 - mRMainMenu[0].width/2f;
			mRMainMenu[0].y = Screen.height/12;

			mRMainMenu[9] = new ButtonRect();
			mRMainMenu[9].width = 2*(Screen.width/3);
			mRMainMenu[9].height = mRMainMenu[9].width/2f;
			mRMainMenu[9].x = Screen.width/2 - mRMainMenu[9].width/2f;
			mRMainMenu[9].y = Screen.height/2 - mRMainMenu[9].height/2f;
		}

		//Bottom, left
		mRMainMenu[2] = new ButtonRect();
		mRMainMenu[2].width = Screen.width/6;
		mRMainMenu[2].height = mRMainMenu[2].width;
		mRMainMenu[2].y = Screen.height - Screen.height/16 - mRMainMenu[2].height;
		mRMainMenu[2].x = 5f;

		//Bottom, right
		mRMainMenu[3] = new ButtonRect();
		mRMainMenu[3].width = Screen.width/6;
		mRMainMenu[3].height = mRMainMenu[3].width;
		mRMainMenu[3].y = Screen.height - Screen.height/16 - mRMainMenu[3].height;
		mRMainMenu[3].x = Screen.width - mRMainMenu[3].width - 5f;

		//Bottom, center
		mRMainMenu[7] = new ButtonRect();
		mRMainMenu[7].width = Screen.width/6;
		mRMainMenu[7].height = mRMainMenu[7].width;
		mRMainMenu[7].y = Screen.height - Screen.height/62 - mRMainMenu[7].height;
		mRMainMenu[7].x = Screen.width/2 - mRMainMenu[7].width/2f;

		mRMainMenu[10] = new ButtonRect();
		mRMainMenu[10].y = 2*(Screen.height/3);
		mRMainMenu[10].width = Screen.width/3*1.25f;
		// Slot 10 is a third of the width scaled by 1.25, placed one tenth of the width from the
		// right edge. Credits in slot 4 is then centred vertically on it.
		mRMainMenu[10].x = Screen.width - mRMainMenu[10].width - Screen.width/10;
		mRMainMenu[10].height = mRMainMenu[10].width/2f;

		if (VersionSettings.IsLite)
		{
			mRMainMenu[4] = new ButtonRect();
			mRMainMenu[4].width = Screen.width/3;
			mRMainMenu[4].height = mRMainMenu[4].width/2f;
			mRMainMenu[4].y = mRMainMenu[10].y + mRMainMenu[10].height/2f - mRMainMenu[4].height/2f;
			mRMainMenu[4].x = Screen.width/2 - mRMainMenu[4].width/2f;
		}
		else
		{
			mRMainMenu[4] = new ButtonRect();
			mRMainMenu[4].width = Screen.width/3;
			mRMainMenu[4].height = mRMainMenu[4].width/2f;
			mRMainMenu[4].y = mRMainMenu[10].y + mRMainMenu[10].height/2f - mRMainMenu[4].height/2f;
			mRMainMenu[4].x = Screen.width/10;
		}

		mRMainMenu[5] = new ButtonRect();
		mRMainMenu[6] = new ButtonRect();

		mRMainMenu[8] = new ButtonRect();
		mRMainMenu[8].width = GlobalData.ScreenWidth/8;
		mRMainMenu[8].height = mRMainMenu[8].width;
		mRMainMenu[8].x = GlobalData.ScreenWidth - mRMainMenu[8].width;
		mRMainMenu[8].y = 0f;
	}

	/// <summary>
	/// Lays out the level grid and the world carousel. sX is a third of the width and sY a fifth of
	/// the height; on 480×800 both are 160. Levels 1 to 9 fill a 3×3 grid of sY squares, and level
	/// 10 goes in the middle of the fourth row.
	/// </summary>
	private void CreateLevelSelection()
	{
		float sX = GlobalData.ScreenWidth/3;
		float sY = Screen.height/5;
		mRLevelSelect = new ButtonRect[25];
		for (int i = 0; i < 9; i++)
		{
			mRLevelSelect[i] = new ButtonRect((i % 3) * sX, (i / 3) * sY , sY, sY);
		}
		mRLevelSelect[9] = new ButtonRect(sX, sY*3 , sY, sY);
		// Slots 15 to 24 copy slots 0 to 9, squared around their vertical centre. Because the grid
		// cells are already sY by sY, the shift is zero.
		for (int j = 15; j < 25; j++)
		{
			mRLevelSelect[j] = new ButtonRect(mRLevelSelect[j - 15].x, mRLevelSelect[j - 15].y, mRLevelSelect[j - 15].width, mRLevelSelect[j - 15].height);
			float shift = mRLevelSelect[j].height - mRLevelSelect[j].width;
			shift /= 2f;
			mRLevelSelect[j].y -= shift;
			mRLevelSelect[j].height = mRLevelSelect[j].width;
		}
		mRLevelSelect[11] = new ButtonRect(0, sY*2, GlobalData.ScreenWidth/5, GlobalData.ScreenWidth/5);
		mRLevelSelect[12] = new ButtonRect(GlobalData.ScreenWidth/5*4, sY*2, GlobalData.ScreenWidth/5, GlobalData.ScreenWidth/5);
		mRLevelSelect[13] = new ButtonRect(0, sY*4.2f, sX*0.5f, sX*0.5f);

		// Banner for the world star total, two columns wide, in the fifth row.
		mRLevelSelect[14] = new ButtonRect(sX, sY*4, sX*2, sY);

		// Three square world cards, each 2·sX wide, with the first centred and the rest placed
		// side by side to its right. On 480×800 the cards are 320 wide at x 80, 400 and 720, with
		// y 400−320=80.
		mWorldRect = new Rect[3];
		for (int k = 0; k < mWorldRect.Length; k++)
		{
			mWorldRect[k] = new Rect();
			mWorldRect[k].width = sX*2;
			mWorldRect[k].height = mWorldRect[k].width;
			mWorldRect[k].x = GlobalData.ScreenWidth/2 - mWorldRect[k].width/2f;
			mWorldRect[k].y = Screen.height/2 - sY*2;
			mWorldRect[k].x += mWorldRect[0].width*k;
		}
		mStartWorldX = mWorldRect[0].x;
		mWorldX = mStartWorldX;
	}

	private void CreateCredits()
	{
		mRCredits = new ButtonRect[4];

		mRCredits[0] = new ButtonRect(0f, 0f, Screen.width, Screen.height);

		mRCredits[1] = new ButtonRect();
		mRCredits[1].width = GlobalData.ScreenWidth/5;
		mRCredits[1].height = mRCredits[1].width*1.51f;
		mRCredits[1].x = GlobalData.ScreenWidth - mRCredits[1].width*1.2f;
		mRCredits[1].y = Screen.height - mRCredits[1].height - 10f;

		mRCredits[2] = new ButtonRect();
		mRCredits[2].width = Screen.width/7;
		mRCredits[2].height = mRCredits[2].width;
		mRCredits[2].x = mRCredits[2].width * 2f;
		mRCredits[2].y = Screen.height - mRCredits[2].height - 10f;

		mRCredits[3] = new ButtonRect();
		mRCredits[3].width = Screen.width/7;
		mRCredits[3].height = mRCredits[3].width;
		mRCredits[3].x = mRCredits[3].width * 3.5f;
		mRCredits[3].y = Screen.height - mRCredits[3].height - 10f;
	}

	/// <summary>
	/// Adds the saved star counts of levels 1 to 10 for each of the three worlds. A level with no
	/// saved key adds nothing, so a fresh install gives zeros.
	/// </summary>
	private void LoadStarsTaken()
	{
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

	private void OnGUI()
	{
		// Runs once: clears the button backgrounds so each GUI.Button acts as an invisible hit
		// area over a texture drawn with DrawTexture.
		if (!mInitiated)
		{
			GUI.skin.button.normal.background = null;
			GUI.skin.button.hover.background = null;
			GUI.skin.button.active.background = null;
			GUI.skin.button.focused.background = null;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			mInitiated = true;
		}
		// Set on every call, so a pressed button always shows the confirm texture.
		GUI.skin.button.active.background = mButtonConfirm;
		GUI.skin.label.font = mIs3G ? mFont3G : mFont;
		// The background is drawn first on every GUI event, so each screen paints over it.
		GUI.DrawTexture(mRBG.Rect, mBackground);
		switch (mState)
		{
		case MenuState.MainMenu:
			if (VersionSettings.IsFree)
				AdMobAndroidAdapter.ShowCrossPromotion();
			MainMenu();
			break;
		case MenuState.LevelSelection:
			if (VersionSettings.IsFree)
				AdMobAndroidAdapter.HideAd();
			LevelSelection();
			break;
		case MenuState.LiteLevelSelection:
			if (VersionSettings.IsFree)
				AdMobAndroidAdapter.HideAd();
			LiteLevelSelection();
			break;
		case MenuState.Credits:
			if (VersionSettings.IsFree)
				AdMobAndroidAdapter.HideAd();
			Credits();
			break;
		}
	}

	/// <summary>
	/// Each control is a DrawTexture followed by an empty GUI.Button on the same rectangle; the
	/// button only reports the press.
	/// </summary>
	private void MainMenu()
	{
		GUI.DrawTexture(mRMainMenu[0].Rect, mPlayStory);
		if (GUI.Button(mRMainMenu[0].Rect, string.Empty))
		{
			// Setting mWorld to 0 opens the carousel rather than a level grid, and the short wait
			// stops this press from also tapping a world card.
			mWorld = 0;
			mWaitClickTimer = 0.25f;
			mState = MenuState.LevelSelection;
		}
		if (!VersionSettings.IsLite)
			GUI.DrawTexture(mRMainMenu[1].Rect, mTitle);
		GUI.DrawTexture(mRMainMenu[2].Rect, GlobalData.SFXEnabled ? mSoundOn : mSoundOff);
		if (GUI.Button(mRMainMenu[2].Rect, string.Empty))
		{
			GlobalData.SFXEnabled = !GlobalData.SFXEnabled;
		}
		GUI.DrawTexture(mRMainMenu[3].Rect, GlobalData.MusicEnabled ? mMusicOn : mMusicOff);
		if (GUI.Button(mRMainMenu[3].Rect, string.Empty))
		{
			GlobalData.MusicEnabled = !GlobalData.MusicEnabled;
		}
		GUI.DrawTexture(mRMainMenu[7].Rect, !GlobalData.HQEnabled ? mLQ : mHQ);
		if (GUI.Button(mRMainMenu[7].Rect, string.Empty))
		{
			GlobalData.HQEnabled = !GlobalData.HQEnabled;
		}
		GUI.DrawTexture(mRMainMenu[4].Rect, mCredits);
		if (GUI.Button(mRMainMenu[4].Rect, string.Empty))
		{
			mState = MenuState.Credits;
		}
		GUI.DrawTexture(mRMainMenu[5].Rect, mQuit);
		if (GUI.Button(mRMainMenu[5].Rect, string.Empty))
		{
			Application.Quit();
		}
		if (VersionSettings.CheatAvailable)
		{
			if (GUI.Button(new Rect(0, 0, Screen.width/5,Screen.width/5),GlobalData.Cheat ? mCheatButtonOn : mCheatButtonOff))
			{
				GlobalData.Cheat = !GlobalData.Cheat;
				// Random.Range with integer bounds excludes the upper bound, so ids 1 to 15 can be
				// registered.
				AchievementSystem.RegisterAchievement(UnityEngine.Random.Range(1, 16));
			}
		}
		if (!VersionSettings.IsLite)
		{
			GUI.DrawTexture(mRMainMenu[8].Rect, mOpenFeint);
			if (GUI.Button(mRMainMenu[8].Rect, string.Empty))
			{
				// The first press calls Initiate, and later presses open the dashboard once
				// IsInitiated reports true.
				if (!OpenFeintTest.IsInitiated())
				{
					OpenFeintTest.Initiate();
				}
				else
				{
					OpenFeintTest.OpenDashboard();
				}
			}
		}
		if (VersionSettings.IsLite)
		{
			GUI.DrawTexture(mRMainMenu[9].Rect, mBuyNow);
			if (GUI.Button(mRMainMenu[9].Rect, string.Empty))
			{
				Application.OpenURL("http://market.android.com/details?id=com.Lannelia.Wisp");
			}
		}
	}

	/// <summary>
	/// Draws the carousel when mWorld is 0, otherwise the ten-level grid of mWorld. Lite builds are
	/// redirected to LiteLevelSelection. While the wait timer runs or a back step is pending,
	/// nothing beyond the background is drawn.
	/// </summary>
	private void LevelSelection()
	{
		if (VersionSettings.IsLite)
		{
			mState = MenuState.LiteLevelSelection;
			return;
		}
		if (BackButton)
		{
			mWaitClickTimer = 0.25f;
			mLeaveLevelSelect = true;
		}
		if (mLeaveLevelSelect || mWaitClickTimer > 0f)
		{
			return;
		}
		if (mWorld != 0)
		{
			for (int i = 1; i < 11; i++)
			{
				// Locked levels show art from index 10 onward and ignore presses, because the
				// click is checked against LevelAvailble again.
				GUI.DrawTexture(mRLevelSelect[i - 1].Rect, !LevelAvailble(mWorld, i) ? mLevelButtons[10 + i - 1] : mLevelButtons[i - 1]);
				if (GUI.Button(mRLevelSelect[i - 1].Rect, string.Empty))
				{
					if (LevelAvailble(mWorld, i))
					{
						// Only records the request; Update loads the scene on the next frame.
						mState = MenuState.LoadLevel;
						mLevel = i;
						DestructableHandler.LevelCleared();
					}
				}
				if (PlayerPrefs.HasKey("world_" + mWorld + "_level_" + i + "_stars_taken"))
				{
					int starsTaken = PlayerPrefs.GetInt("world_" + mWorld + "_level_" + i + "_stars_taken");
					// Up to three stars, each a tenth of the button width, drawn in an arc near
					// the bottom. For a 160-pixel button the first star is 16 pixels, with its
					// left edge at x+56 and its top at y+130.7.
					float starSizeDivide = 10f;
					if (starsTaken > 0)
					{
						GUI.DrawTexture(new Rect(mRLevelSelect[i - 1].x + mRLevelSelect[i - 1].width/3f*1.2f - mRLevelSelect[i - 1].width/(starSizeDivide*2f), mRLevelSelect[i - 1].y + mRLevelSelect[i - 1].height/3f*2.45f, mRLevelSelect[i - 1].width/starSizeDivide, mRLevelSelect[i - 1].width/starSizeDivide), mTakenStar);
					}
					if (starsTaken > 1)
					{
						GUI.DrawTexture(new Rect(mRLevelSelect[i - 1].x + mRLevelSelect[i - 1].width / 3f * 1.5f - mRLevelSelect[i - 1].width / (starSizeDivide * 2f), mRLevelSelect[i - 1].y + mRLevelSelect[i - 1].height / 3f * 2.55f, mRLevelSelect[i - 1].width / starSizeDivide, mRLevelSelect[i - 1].width / starSizeDivide), mTakenStar);
					}
					if (starsTaken > 2)
					{
						GUI.DrawTexture(new Rect(mRLevelSelect[i - 1].x + mRLevelSelect[i - 1].width / 3f * 1.8f - mRLevelSelect[i - 1].width / (starSizeDivide * 2f), mRLevelSelect[i - 1].y + mRLevelSelect[i - 1].height / 3f * 2.45f, mRLevelSelect[i - 1].width / starSizeDivide, mRLevelSelect[i - 1].width / starSizeDivide), mTakenStar);
					}
				}
			}
			GUI.skin.label.font = mIs3G ? mBigFont3G : mBigFont;
			GUI.DrawTexture(mRLevelSelect[14].Rect, mStarsTakenDisplay);
			Color contentColor = GUI.contentColor;
			GUI.contentColor = new Color(0.7f, 0.57f, 0.3f);
			// The world total is shown against 30, which is ten levels at three stars each.
			GUI.Label(mRLevelSelect[14].Rect, mStarsTaken[mWorld - 1] + " / 30");
			// Restores the content colour so later GUI calls are not tinted.
			GUI.contentColor = contentColor;
		}
		else if (mWorld == 0)
		{
			WorldSelection();
		}
	}

	/// <summary>
	/// Lite version of the level grid with seven levels. Levels 1 to 6 use grid slots 0 to 5, and
	/// level 7 uses slot 7, the middle of the third row. Star counts are read from keys shaped like
	/// "lite_level_0" plus the level number.
	/// </summary>
	private void LiteLevelSelection()
	{
		if (!VersionSettings.IsLite)
		{
			mState = MenuState.LevelSelection;
			return;
		}
		if (BackButton)
		{
			mWaitClickTimer = 0.25f;
			mLeaveLevelSelect = true;
		}
		if (mLeaveLevelSelect || mWaitClickTimer > 0f)
		{
			return;
		}

		for (int i = 1; i <= 7; i++)
		{
			GUI.DrawTexture(mRLevelSelect[i == 7 ? i : i-1].Rect, !LiteLevelAvailble(i) ? mLevelButtons[10 + i - 1] : mLevelButtons[i - 1]);
			if (GUI.Button(mRLevelSelect[i == 7 ? i : i - 1].Rect, string.Empty))
			{
				if (LiteLevelAvailble(i))
				{
					mState = MenuState.LoadLevel;
					mLevel = i;
					DestructableHandler.LevelCleared();
				}
			}
			if (PlayerPrefs.HasKey("lite_level_0" + i + "_stars_taken"))
			{
				int starsTaken = PlayerPrefs.GetInt("lite_level_0" + i + "_stars_taken");
				float starSizeDivide = 10f;
				if (starsTaken > 0)
				{
					GUI.DrawTexture(new Rect(mRLevelSelect[i == 7 ? i : i - 1].x + mRLevelSelect[i - 1].width / 3f * 1.2f - mRLevelSelect[i == 7 ? i : i - 1].width / (starSizeDivide * 2f), mRLevelSelect[i == 7 ? i : i - 1].y + mRLevelSelect[i - 1].height / 3f * 2.45f, mRLevelSelect[i == 7 ? i : i - 1].width / starSizeDivide, mRLevelSelect[i - 1].width / starSizeDivide), mTakenStar);
				}
				if (starsTaken > 1)
				{
					GUI.DrawTexture(new Rect(mRLevelSelect[i == 7 ? i : i - 1].x + mRLevelSelect[i == 7 ? i : i - 1].width / 3f * 1.5f - mRLevelSelect[i == 7 ? i : i - 1].width / (starSizeDivide * 2f), mRLevelSelect[i == 7 ? i : i - 1].y + mRLevelSelect[i == 7 ? i : i - 1].height / 3f * 2.55f, mRLevelSelect[i == 7 ? i : i - 1].width / starSizeDivide, mRLevelSelect[i == 7 ? i : i - 1].width / starSizeDivide), mTakenStar);
				}
				if (starsTaken > 2)
				{
					GUI.DrawTexture(new Rect(mRLevelSelect[i == 7 ? i : i - 1].x + mRLevelSelect[i == 7 ? i : i - 1].width / 3f * 1.8f - mRLevelSelect[i == 7 ? i : i - 1].width / (starSizeDivide * 2f), mRLevelSelect[i == 7 ? i : i - 1].y + mRLevelSelect[i == 7 ? i : i - 1].height / 3f * 2.45f, mRLevelSelect[i == 7 ? i : i - 1].width / starSizeDivide, mRLevelSelect[i == 7 ? i : i - 1].width / starSizeDivide), mTakenStar);
				}
			}
		}
	}

	/// <summary>
	/// World carousel. mWorldX is where the first card should be. Each frame the cards move toward
	/// it, are drawn with their star totals, and then touches update mWorldX or pick a world.
	/// </summary>
	private void WorldSelection()
	{
		float speed;
		if (!Mathf.Approximately(mWorldX, mWorldRect[0].x))
		{
			// While the finger is down or was just lifted, the cards jump straight to the target
			// so they track the finger.
			if (Input.GetMouseButtonUp(0) || (Input.GetMouseButton(0)))
			{
				speed = mWorldX - mWorldRect[0].x;
			}
			else
			{
				// Once released, the cards ease by at most one step per frame. For example, at
				// 0.02 s per frame and a speed of 500, they move 10 pixels.
				speed = Mathf.Clamp(mWorldX - mWorldRect[0].x, -1f, 1f) * Time.deltaTime * mWorldScrollSpeed;
			}
			// A step larger than 150 pixels is dropped for that frame, so a touch far from the
			// current position does not make the cards jump.
			if (Mathf.Abs(speed) > 150f)
			{
				speed = 0f;
			}
			for (int i = 0; i < mWorldRect.Length; i++)
			{
				mWorldRect[i].x += speed;
			}
		}
		for (int j = 0; j < mWorldRect.Length; j++)
		{
			GUI.DrawTexture(mWorldRect[j], !WorldAvailble(j + 1) ? mWorlds[3 + j] : mWorlds[j]);
			Rect rect = mWorldRect[j];
			// The star label sits in the bottom fifth of the card. A 320-pixel card gets a
			// 64-pixel label starting 262.4 pixels below its top.
			rect.height = rect.height / 5f;
			rect.y += rect.height*4.1f;
			Color contentColor = GUI.contentColor;
			GUI.contentColor = new Color(0.7f, 0.57f, 0.3f);
			GUI.Label(rect, mStarsTaken[j] + " / 30");
			GUI.contentColor = contentColor;
		}
		if (mLeaveLevelSelect)
		{
			return;
		}
		if (mWaitClickTimer > 0f)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			// Input.mousePosition counts y from the bottom of the screen, so touches in the bottom
			// quarter are ignored.
			if (Input.mousePosition.y > (Screen.height/4))
			{
				// The start x is offset by the current drag, so mSlide equals the existing offset
				// and the cards do not move on press.
				mSlideStartX = Input.mousePosition.x - (mWorldX - mStartWorldX);
				mStartPos = Input.mousePosition;
				mSlide = Input.mousePosition.x - mSlideStartX;
				mWorldX = mStartWorldX + mSlide;
			}
		}
		if (Input.GetMouseButton(0))
		{
			if (Input.mousePosition.y > (Screen.height/4))
			{
				mSlide = Input.mousePosition.x - mSlideStartX;
				mWorldX = mStartWorldX + mSlide;
				mEndPos = Input.mousePosition;
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (Input.mousePosition.y > (Screen.height/4))
			{
				Vector3 pos = mStartPos - mEndPos;
				// Short movement counts as a tap. It opens the world the carousel last snapped to,
				// not necessarily the card under the finger.
				if (pos.magnitude < mSense && mStartPos.y > (Screen.height/4) && WorldAvailble(mDisplayWorld))
				{
					mWorld = mDisplayWorld;
					mWaitClickTimer = 0.5f;
				}
				return;
			}
		}
		// After a swipe, the target is snapped to a whole card every frame until the next press.
		// With 320-wide cards starting at x 80, a target below −480 picks world 3, below −160
		// picks world 2, and anything else picks world 1. Dragging left by 300 gives −220, which
		// snaps to world 2 at −240.
		if (!Input.GetMouseButton(0))
		{
			if ((mStartPos - mEndPos).magnitude >= mSense)
			{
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
	/// World 1 is always open. World n needs level 10 of world n−1 cleared, so world 3 checks
	/// "world_2_level_10". Cheat mode opens every world.
	/// </summary>
	private bool WorldAvailble(int world)
	{
		if (GlobalData.Cheat)
		{
			return true;
		}
		return world == 1 || GlobalData.IsLevelCleared("world_" + (world - 1) + "_level_" + 10.ToString());
	}

	/// <summary>
	/// Level 1 is always open. Any other level needs the previous one cleared, either through
	/// GlobalData.IsLevelCleared or a saved "_cleared" key equal to 1. For world 2 level 4, that
	/// means "world_2_level_3" or "world_2_level_3_cleared".
	/// </summary>
	private bool LevelAvailble(int world, int level)
	{
		if (GlobalData.Cheat)
		{
			return true;
		}
		if (level == 1)
		{
			return true;
		}
		if (GlobalData.IsLevelCleared("world_" + world + "_level_" + (level - 1).ToString()))
		{
			return true;
		}
		return PlayerPrefs.GetInt("world_" + world + "_level_" + (level - 1).ToString() + "_cleared", 0) == 1;
	}

	/// <summary>
	/// Same rule for the lite build, but only GlobalData is checked, so level 3 needs
	/// "lite_level_02".
	/// </summary>
	private bool LiteLevelAvailble(int level)
	{
		if (GlobalData.Cheat)
		{
			return true;
		}
		if (level == 1)
		{
			return true;
		}
		if (GlobalData.IsLevelCleared("lite_level_0" + (level - 1).ToString()))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Full-screen credits image with two link buttons. Each sends an analytics event through
	/// FlurryHandler.SendEvent and then opens a web page. A logo button opens the studio page, and
	/// the back key returns to the main menu.
	/// </summary>
	private void Credits()
	{
		GUI.DrawTexture(mRCredits[0].Rect, mCreditsDisplay);

		GUI.DrawTexture(mRCredits[2].Rect, mTwitter);
		if (GUI.Button(mRCredits[2].Rect, string.Empty))
		{
			FlurryHandler.SendEvent("Opened Twitter");
			Application.OpenURL("http://www.twitter.com/examplestudio");
		}

		GUI.DrawTexture(mRCredits[3].Rect, mFB);
		if (GUI.Button(mRCredits[3].Rect, string.Empty))
		{
			FlurryHandler.SendEvent("Opened FaceBook");
			Application.OpenURL("http://www.facebook.com/examplestudio");
		}
		if (BackButton)
		{
			mState = MenuState.MainMenu;
		}
		GUI.DrawTexture(mRCredits[1].Rect, mLannelia);
		if (GUI.Button(mRCredits[1].Rect, string.Empty))
		{
			Application.OpenURL("http://www.studio.example");
		}
	}

	private void Update()
	{
		// Music follows GlobalData.MusicEnabled every frame, so toggling it on the menu takes
		// effect on the next Update.
		if (GlobalData.MusicEnabled && !audio.isPlaying)
			audio.Play();
		if (!GlobalData.MusicEnabled && audio.isPlaying)
			audio.Stop();
		if (mState == MenuState.LoadLevel)
		{
			// The state is reset before loading, so the load request is sent only once.
			mState = MenuState.LevelSelection;
			LoadLevel();
		}
		if (mWaitClickTimer > 0f)
		{
			// Time.deltaTime is zero when time is paused, so a fixed 0.01 per frame still lets the
			// timer expire, after about 50 frames for 0.5 seconds.
			mWaitClickTimer -= Time.deltaTime != 0 ? Time.deltaTime : 0.01f;
		}
		// Overwritten every frame, so a back press is lost if no screen reads it during that
		// frame.
		BackButton = Input.GetKeyDown(KeyCode.Escape);
		// From a world's level grid, a back step returns to the carousel by resetting mWorld to 0.
		// From the carousel or the lite list, it returns to the main menu.
		if (mLeaveLevelSelect)
		{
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
	/// Builds the scene name from the chosen level. For example, world 2 level 5 becomes
	/// "world_2_level_5", and lite level 3 becomes "lite_level_03".
	/// </summary>
	private void LoadLevel()
	{
		if (VersionSettings.IsLite)
		{
			GlobalData.LoadLevel("lite_level_0" + mLevel);
			return;
		}
		GlobalData.LoadLevel("world_" + mWorld + "_level_" + mLevel);
	}

	/// <summary>
	/// Called from a level scene before going back to the menu. The world is read from the seventh
	/// character of the scene name, so "world_2_level_5" gives 2; this only works for single-digit
	/// worlds. Lite scenes leave mPrevWorld unchanged.
	/// </summary>
	public static void ToLevelSelect()
	{
		MenuSecondary.ToLevelSelect();
		mToLevelSelect = true;
		if (!Application.loadedLevelName.Contains("lite"))
			mPrevWorld = int.Parse(Application.loadedLevelName[6].ToString());
	}

	/// <summary>
	/// Same as above, but with the world given directly instead of parsed from the scene name.
	/// </summary>
	public static void ToLevelSelect(int world)
	{
		MenuSecondary.ToLevelSelect(world);
		mToLevelSelect = true;
		mPrevWorld = world;
	}

}
