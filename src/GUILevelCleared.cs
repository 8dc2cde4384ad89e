/// <summary>
/// Runs the level-cleared panel. After a half-second start delay it pauses the game, rates the run
/// by crystals collected, and reveals up to three crystals, one every half second with a sound
/// each. Buttons choose the next level, the menu or a replay, and each starts a fade and loads
/// after one second. Timing uses GlobalData.mDeltaTime, which keeps advancing while the time scale
/// is zero. Layout rectangles are computed once in Start from the screen size and the camera
/// viewport.
/// </summary>
public class GUILevelCleared : UnityEngine.MonoBehaviour {
    public UnityEngine.Font mFont;
    public UnityEngine.Font mPadFont;
    public InGameGUI mGUI;
    public UnityEngine.Texture mBackground;
    public UnityEngine.Texture mNext;
    public UnityEngine.Texture mMainMenu;
    public UnityEngine.Texture mReplay;
    public UnityEngine.Texture mCrystal;
    public UnityEngine.Texture mDarkCrystal;
    public UnityEngine.Texture mFB;
    public UnityEngine.Texture mTwitter;
    private UnityEngine.Rect[] mRects;
    private bool mInitiated;
    private string mNextLevel;
    private float mDelay;
    private int mStarsTaken;
    public UnityEngine.AudioClip[] mStarTakenSFX;
    public UnityEngine.GameObject mFadePrefab;
    private float mLoadDelay;
    private bool mMessageSent;
    private bool mIsPad;
    private bool mPoppedUp;
    private string mAwesomenessRating = string.Empty;
    private float mStartDelay = 0.5f;
    private string mLevelToLoad = string.Empty;
    private void Start() {
        AchievementSystem.CheckCrystals();
        // iPad devices get a separate font and a smaller corner icon.
        mIsPad = UnityEngine.SystemInfo.deviceModel.StartsWith("iPad");
        mStartDelay = 0.5f;
        mRects = new UnityEngine.Rect[10];
        // The panel is a square as wide as the smaller of viewport width and screen height, placed
        // a tenth of the way down; for example, viewport 800 and height 480 give a 480 square at y
        // 48.
        mRects[0] = new UnityEngine.Rect(GlobalData.ScreenX, UnityEngine.Screen.height / 10, UnityEngine.Mathf.Min(GlobalData.ScreenWidth, UnityEngine.Screen.height), UnityEngine.Mathf.Min(GlobalData.ScreenWidth, UnityEngine.Screen.height));
        // The rating label is a quarter-height strip starting a quarter of the way down the panel.
        mRects[1] = new UnityEngine.Rect(GlobalData.ScreenX, mRects[0].y + mRects[0].height / 4f, mRects[0].width, mRects[0].height / 4f);
        // The Next, menu and replay buttons are each a third of the viewport wide at 2:1. The menu
        // button sits centred under the panel, and the other two overlap its bottom edge by 1/15
        // of the screen height.
        mRects[2] = new UnityEngine.Rect(GlobalData.ScreenX + GlobalData.ScreenWidth / 3 * 2, mRects[0].y + mRects[0].height - UnityEngine.Screen.height / 15, GlobalData.ScreenWidth / 3, GlobalData.ScreenWidth / 3 / 2f);
        mRects[3] = new UnityEngine.Rect(GlobalData.ScreenX + GlobalData.ScreenWidth / 3, mRects[0].y + mRects[0].height, GlobalData.ScreenWidth / 3, GlobalData.ScreenWidth / 3 / 2f);
        mRects[4] = new UnityEngine.Rect(GlobalData.ScreenX, mRects[0].y + mRects[0].height - UnityEngine.Screen.height / 15, GlobalData.ScreenWidth / 3, GlobalData.ScreenWidth / 3 / 2f);
        // Three crystal slots, each a fifth of the panel wide, are centred at a quarter, a half
        // and three quarters across; the middle one sits slightly lower.
        mRects[5] = new UnityEngine.Rect(GlobalData.ScreenX + mRects[0].width / 4f - mRects[0].width / 10f, mRects[0].y + mRects[0].height / 3f * 1.75f, mRects[0].width / 5f, mRects[0].width / 5f);
        mRects[6] = new UnityEngine.Rect(GlobalData.ScreenX + mRects[0].width / 2f - mRects[0].width / 10f, mRects[0].y + mRects[0].height / 3f * 1.9f, mRects[0].width / 5f, mRects[0].width / 5f);
        mRects[7] = new UnityEngine.Rect(GlobalData.ScreenX + mRects[0].width / 4f * 3f - mRects[0].width / 10f, mRects[0].y + mRects[0].height / 3f * 1.75f, mRects[0].width / 5f, mRects[0].width / 5f);
        if (!mIsPad) {
            mRects[8] = new UnityEngine.Rect(UnityEngine.Screen.width / 18, UnityEngine.Screen.height - 2 * (UnityEngine.Screen.width / 9), UnityEngine.Screen.width / 5, UnityEngine.Screen.width / 5);
        } else {
            mRects[8] = new UnityEngine.Rect(UnityEngine.Screen.width / 18, UnityEngine.Screen.height - UnityEngine.Screen.width / 9, UnityEngine.Screen.width / 10, UnityEngine.Screen.width / 10);
        }
        mRects[9] = new UnityEngine.Rect(UnityEngine.Screen.width / 9 + UnityEngine.Screen.width / 9, UnityEngine.Screen.height - UnityEngine.Screen.width / 9, UnityEngine.Screen.width / 10, UnityEngine.Screen.width / 10);
    }
    /// <summary>
    /// Next loads the name stored here.
    /// </summary>
    public void SetLevel(string level) {
        mNextLevel = level;
    }
    private void Update() {
        // While the Sent message is showing, timers and sounds stay frozen.
        if (mMessageSent) {
            return;
        }
        // The previous value lets each threshold below fire exactly once, on the frame mDelay
        // crosses it.
        float previousDelay = mDelay;
        // mDelay starts climbing only after the start delay, and stops at 2.
        if (mStartDelay > 0f) {
            mStartDelay -= GlobalData.mDeltaTime;
        } else if (mDelay < 2f) {
            mDelay += GlobalData.mDeltaTime;
        }
        // Counts down the one-second fade set by SetLevelLoad, and unpauses the game before
        // loading.
        if (mLoadDelay > 0f) {
            mLoadDelay -= GlobalData.mDeltaTime;
            if (mLoadDelay <= 0f) {
                GlobalData.IsPaused = false;
                GlobalData.LoadLevel(mLevelToLoad);
            }
        }
        float starInterval = 0.5f;
        // Crossing 0.5, 1.0 and 1.5 plays the first, second and third crystal sound, each only if
        // that many crystals were taken; for example, two crystals sound at 0.5 and 1.0 only.
        if (previousDelay < starInterval * 1f && mDelay >= starInterval * 1f && mStarsTaken > 0 && GlobalData.SFXEnabled) {
            base.audio.PlayOneShot(mStarTakenSFX[0]);
        }
        if (previousDelay < starInterval * 2f && mDelay >= starInterval * 2f && mStarsTaken > 1 && GlobalData.SFXEnabled) {
            base.audio.PlayOneShot(mStarTakenSFX[1]);
        }
        if (previousDelay < starInterval * 3f && mDelay >= starInterval * 3f && mStarsTaken > 2 && GlobalData.SFXEnabled) {
            base.audio.PlayOneShot(mStarTakenSFX[2]);
        }
    }
    /// <summary>
    /// Setting mLevelToLoad also hides the whole panel, because OnGUI returns while it is not
    /// empty, so a second button press cannot happen.
    /// </summary>
    private void SetLevelLoad(string level) {
        mLevelToLoad = level;
        mLoadDelay = 1f;
        UnityEngine.Object.Instantiate(mFadePrefab);
    }
    private void OnGUI() {
        if (mStartDelay > 0f || mLevelToLoad != string.Empty) {
            return;
        }
        // On the first drawn frame, this hides the in-game GUI and its star icons, strips label
        // and button backgrounds so only the textures show, pauses the game and snapshots the star
        // count.
        if (!mInitiated) {
            mGUI.Disable = true;
            foreach (UnityEngine.GameObject star in UnityEngine.GameObject.FindGameObjectsWithTag("GUIStar")) {
                star.SetActiveRecursively(false);
            }
            UnityEngine.GUI.skin.label.alignment = UnityEngine.TextAnchor.MiddleCenter;
            UnityEngine.GUI.skin.label.normal.background = null;
            UnityEngine.GUI.skin.button.normal.background = null;
            UnityEngine.GUI.skin.button.hover.background = null;
            UnityEngine.GUI.skin.button.active.background = null;
            GlobalData.IsPaused = true;
            // Ratings cover 0 to 3 crystals; any other count keeps the empty string.
            if (StarHandler.mStarsTaken == 0) {
                mAwesomenessRating = "Good";
            }
            if (StarHandler.mStarsTaken == 1) {
                mAwesomenessRating = "Great";
            }
            if (StarHandler.mStarsTaken == 2) {
                mAwesomenessRating = "Brilliant";
            }
            if (StarHandler.mStarsTaken == 3) {
                mAwesomenessRating = "Perfect";
            }
            mStarsTaken = StarHandler.mStarsTaken;
            mInitiated = true;
        }
        if (mIsPad) {
            UnityEngine.GUI.skin.label.font = mPadFont;
        } else {
            UnityEngine.GUI.skin.label.font = mFont;
        }
        InGameGUI.LevelDisplay.active = true;
        // The alternate panel has only a Next-textured button, which returns to the normal view.
        if (mMessageSent) {
            UnityEngine.GUI.DrawTexture(mRects[0], mBackground);
            UnityEngine.GUI.Label(mRects[1], "Sent");
            UnityEngine.GUI.DrawTexture(mRects[2], mNext);
            if (UnityEngine.GUI.Button(mRects[2], string.Empty)) {
                mMessageSent = false;
            }
            return;
        }
        UnityEngine.GUI.DrawTexture(mRects[0], mBackground);
        {
            // The content colour is restored right after the rating so that the textures below are
            // not tinted.
            UnityEngine.Color previousColor = UnityEngine.GUI.contentColor;
            UnityEngine.GUI.contentColor = new UnityEngine.Color(0.7f, 0.57f, 0.3f);
            UnityEngine.GUI.Label(mRects[1], mAwesomenessRating);
            UnityEngine.GUI.contentColor = previousColor;
            UnityEngine.GUI.DrawTexture(mRects[2], mNext);
            if (UnityEngine.GUI.Button(mRects[2], string.Empty)) {
                SetLevelLoad(mNextLevel);
            }
            // The menu button appears only for scene names under 16 characters that do not contain
            // both "lite" and "7". Otherwise a review prompt is shown once, guarded by mPoppedUp.
            if (UnityEngine.Application.loadedLevelName.Length < 16 && (!UnityEngine.Application.loadedLevelName.Contains("lite") || !UnityEngine.Application.loadedLevelName.Contains("7"))) {
                UnityEngine.GUI.DrawTexture(mRects[3], mMainMenu);
                if (UnityEngine.GUI.Button(mRects[3], string.Empty)) {
                    Menu.ToLevelSelect();
                    SetLevelLoad("MainMenu");
                }
            } else if (!mPoppedUp) {
                mPoppedUp = true;
                EtceteraBinding.askForReview(0, 0, "Hello there!", "Don't forget to rate the game! Stars are important for games and gamers!", "http://itunes.apple.com/nz/app/wisp-eiras-tale/id000000000?mt=8");
            }
            UnityEngine.GUI.DrawTexture(mRects[4], mReplay);
            if (UnityEngine.GUI.Button(mRects[4], string.Empty)) {
                SetLevelLoad(UnityEngine.Application.loadedLevelName);
            }
            {
                float starInterval = 0.5f;
                // A slot lights once that many crystals were taken and mDelay has passed its
                // threshold, in step with the sounds in Update.
                UnityEngine.GUI.DrawTexture(mRects[5], mStarsTaken <= 0 || !(mDelay > starInterval * 1f) ? mDarkCrystal : mCrystal);
                UnityEngine.GUI.DrawTexture(mRects[6], mStarsTaken <= 1 || !(mDelay > starInterval * 2f) ? mDarkCrystal : mCrystal);
                UnityEngine.GUI.DrawTexture(mRects[7], mStarsTaken <= 2 || !(mDelay > starInterval * 3f) ? mDarkCrystal : mCrystal);
            }
        }
    }
    /// <summary>
    /// The scene name is read by position, with character 6 as the world and character 14 as the
    /// level; names of 16 or more characters are reported as level 10.
    /// </summary>
    private string GetMessage() {
        return " has just completed level " + (UnityEngine.Application.loadedLevelName.Length >= 16 ? "10" : UnityEngine.Application.loadedLevelName[14].ToString()) + " of world " + UnityEngine.Application.loadedLevelName[6] + " with " + mStarsTaken + " crystal" + (mStarsTaken != 1 ? "s" : string.Empty) + " in Wisp: Eira's Tale for Android!";
    }
}
