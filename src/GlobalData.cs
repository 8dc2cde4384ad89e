/// <summary>
/// Holds game-wide static state: saved options read lazily from PlayerPrefs, the pause switch that
/// zeroes the time scale, viewport measurements, cleared-level flags and one shared source for the
/// Shlubb sounds. Awake on each instance refreshes the statics from its inspector clips and creates
/// a new sound source, so the sound members rely on an instance having woken first. LoadLevel is
/// the common route between scenes: it resolves menu names, resets checkpoint progress and hands
/// the target to the loading scene.
/// </summary>
public class GlobalData : UnityEngine.MonoBehaviour {
    private static bool mCheat;
    private static bool mIHQEnabled;
    private static bool mISFXEnabled;
    private static bool mIMusicEnabled;
    private static bool mIsPaused;
    private static bool mIsLoading;
    private static int mShlubbSFXPlaying;
    private static bool mInitiated;
    public UnityEngine.AudioSource mShlubbSoundSourcePrefab;
    public UnityEngine.AudioClip mShlubbFreeze;
    public UnityEngine.AudioClip[] mShlubbIdleSFX;
    public UnityEngine.AudioClip[] mShlubbHomingSFX;
    private static UnityEngine.AudioSource SoundSource;
    private static UnityEngine.AudioClip[] ShlubbIdleSFX;
    private static UnityEngine.AudioClip[] ShlubbHomingSFX;
    private static UnityEngine.AudioClip ShlubbFreezeSFX;
    /// <summary>
    /// This frame step keeps advancing while paused. Awake sets it to the fixed step, and pausing
    /// stores the last real frame delta, because Time.deltaTime becomes zero at time scale zero.
    /// </summary>
    public static float mDeltaTime;
    private static float mNewDist;
    private static bool mPlayingIsHoming;
    private static UnityEngine.Transform mSSTrans;
    private static bool mHQEnabled = true;
    private static bool mSFXEnabled = true;
    private static bool mMusicEnabled = true;
    private static int mMaxShlubbSFX = 1;
    public static string MainMenu = "MainMenu";
    /// <summary>
    /// A negative value means the scale is not yet captured; the first Awake stores the real time
    /// scale so that unpausing can restore it.
    /// </summary>
    public static float mStartTimeScale = -9001f;
    /// <summary>
    /// This is compared with a squared distance, so sounds play only within 3 units of the player.
    /// </summary>
    private static float mMaxPlayDist = 9f;
    public static bool Cheat {
        get {
            return mCheat;
        }
        set {
            mCheat = value;
        }
    }
    /// <summary>
    /// The first read caches the stored option; when no value is saved, it defaults to off only for
    /// the iPhone3G generation.
    /// </summary>
    public static bool HQEnabled {
        get {
            if (!mIHQEnabled) {
                if (!UnityEngine.PlayerPrefs.HasKey("Options_HQ")) {
                    UnityEngine.PlayerPrefs.SetInt("Options_HQ", UnityEngine.iPhoneSettings.generation == UnityEngine.iPhoneGeneration.iPhone3G ? 0 : 1);
                }
                mHQEnabled = UnityEngine.PlayerPrefs.GetInt("Options_HQ") == 1;
                mIHQEnabled = true;
            }
            return mHQEnabled;
        }
        set {
            mHQEnabled = value;
            UnityEngine.PlayerPrefs.SetInt("Options_HQ", !mHQEnabled ? 0 : 1);
        }
    }
    public static bool SFXEnabled {
        get {
            if (!mISFXEnabled) {
                if (!UnityEngine.PlayerPrefs.HasKey("Option_SFX")) {
                    UnityEngine.PlayerPrefs.SetInt("Option_SFX", 1);
                }
                mSFXEnabled = UnityEngine.PlayerPrefs.GetInt("Option_SFX") == 1;
                mISFXEnabled = true;
            }
            return mSFXEnabled;
        }
        set {
            mSFXEnabled = value;
            UnityEngine.PlayerPrefs.SetInt("Option_SFX", !mSFXEnabled ? 0 : 1);
        }
    }
    public static bool MusicEnabled {
        get {
            if (!mIMusicEnabled) {
                if (!UnityEngine.PlayerPrefs.HasKey("Option_Music")) {
                    UnityEngine.PlayerPrefs.SetInt("Option_Music", 1);
                }
                mMusicEnabled = UnityEngine.PlayerPrefs.GetInt("Option_Music") == 1;
                mIMusicEnabled = true;
            }
            return mMusicEnabled;
        }
        set {
            mMusicEnabled = value;
            UnityEngine.PlayerPrefs.SetInt("Option_Music", !mMusicEnabled ? 0 : 1);
        }
    }
    /// <summary>
    /// Pausing stops the shared sound and sets the time scale to zero; unpausing restores the scale
    /// captured in Awake.
    /// </summary>
    public static bool IsPaused {
        get {
            return mIsPaused;
        }
        set {
            mIsPaused = value;
            if (mIsPaused && SoundSource.isPlaying) {
                SoundSource.Stop();
            }
            if (mIsPaused) {
                mDeltaTime = UnityEngine.Time.deltaTime;
                UnityEngine.Time.timeScale = 0f;
            } else {
                UnityEngine.Time.timeScale = mStartTimeScale;
            }
        }
    }
    public static bool IsLoading {
        get {
            return mIsLoading;
        }
        set {
            mIsLoading = value;
        }
    }
    public static int ShlubbSFXPlaying {
        get {
            return mShlubbSFXPlaying;
        }
        set {
            // Clamped so that unmatched decrements never push the count below zero.
            mShlubbSFXPlaying = UnityEngine.Mathf.Max(value, 0);
        }
    }
    public static bool OpenShlubbSFXSlot {
        get {
            return mShlubbSFXPlaying < mMaxShlubbSFX;
        }
    }
    /// <summary>
    /// Pixel width of the main camera's viewport; for example, a 1000-pixel screen with rect width
    /// 0.8 gives 800, and rect x 0.1 gives ScreenX 100.
    /// </summary>
    public static int ScreenWidth {
        get {
            return (int)(UnityEngine.Screen.width * UnityEngine.Camera.main.rect.width);
        }
    }
    public static int ScreenX {
        get {
            return (int)(UnityEngine.Screen.width * UnityEngine.Camera.main.rect.x);
        }
    }
    private void Awake() {
        if (mStartTimeScale < 0f) {
            mStartTimeScale = UnityEngine.Time.timeScale;
        }
        mShlubbSFXPlaying = 0;
        // Each Awake builds a new source from the prefab and replaces the static references, so
        // the latest instance's clips win.
        SoundSource = (UnityEngine.Object.Instantiate(mShlubbSoundSourcePrefab.gameObject) as UnityEngine.GameObject).GetComponent<UnityEngine.AudioSource>();
        mSSTrans = SoundSource.transform;
        ShlubbFreezeSFX = mShlubbFreeze;
        ShlubbIdleSFX = mShlubbIdleSFX;
        ShlubbHomingSFX = mShlubbHomingSFX;
        SoundSource.loop = false;
        mDeltaTime = UnityEngine.Time.fixedDeltaTime;
        // Only the first Awake resets the distance and homing state; later instances skip that
        // step.
        if (mInitiated) {
            return;
        }
        mInitiated = true;
        mMaxPlayDist = 9f;
        mPlayingIsHoming = false;
    }
    private void Start() {
        IsLoading = false;
    }
    public static void LoadLevel(string level) {
        // LevelSelection names pick world 1, 2 or 3, checking for "1" before "2" before "3", and
        // then route to the main menu.
        if (level.Contains("LevelSelection")) {
            if (level.Contains("1")) {
                Menu.ToLevelSelect(1);
            } else if (level.Contains("2")) {
                Menu.ToLevelSelect(2);
            } else if (level.Contains("3")) {
                Menu.ToLevelSelect(3);
            } else {
                Menu.ToLevelSelect();
            }
            level = "MainMenu";
        }
        // The menu scene comes from MainMenu, and transition scenes get a "Safe" suffix when that
        // name contains "Secondary".
        if (level.Contains("MainMenu")) {
            level = MainMenu;
        } else if (level.Contains("WorldTransistion") && MainMenu.Contains("Secondary")) {
            level += "Safe";
        }
        // Any scene change discards the respawn point and the saved rock, web and star progress.
        BallHandler.mStartPoint = UnityEngine.Vector3.zero;
        DestructableHandler.LevelCleared();
        StarHandler.LevelCleared();
        IsLoading = true;
        LoadingScreen.LoadLevel = level;
        if (IsPaused) {
            IsPaused = false;
        }
        // Reports the level being loaded.
        if (level.Contains("world")) {
            FlurryHandler.SendEvent("Started: " + level);
        }
        // The target travels through LoadingScreen.LoadLevel; the scene loaded here is always
        // LoadingScreen.
        UnityEngine.Application.LoadLevel("LoadingScreen");
    }
    public static void ReloadLevel() {
        UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
    }
    /// <summary>
    /// Decides where and what the one shared source plays. Out-of-range requests are ignored, and
    /// an idle source moves to the request and plays. A homing request overrides a non-homing sound
    /// in place; otherwise the source moves only if the new request is nearer. For example, a
    /// request 2 units away has squared distance 4, which is within 9.
    /// </summary>
    public static void RequestPlay(UnityEngine.Vector3 pos, bool homing) {
        if (!SFXEnabled) {
            return;
        }
        // The homing flag is reset after a clip ends so that a new idle request is not blocked.
        if (!SoundSource.isPlaying) {
            mPlayingIsHoming = false;
        }
        mNewDist = UnityEngine.Vector3.SqrMagnitude(pos - BallHandler.PlayerPos);
        if (mNewDist > mMaxPlayDist) {
            return;
        }
        if (!SoundSource.isPlaying) {
            mSSTrans.position = pos;
            PlayShlubbSFX(homing);
        } else if (!mPlayingIsHoming && homing) {
            PlayShlubbSFX(homing);
        } else if (mNewDist < UnityEngine.Vector3.SqrMagnitude(mSSTrans.position - BallHandler.PlayerPos)) {
            mSSTrans.position = pos;
        }
    }
    /// <summary>
    /// A non-homing request stops a homing clip, and a homing request stops an idle one; a clip of
    /// the same kind that is already playing is left running.
    /// </summary>
    private static void PlayShlubbSFX(bool isHoming) {
        if (!isHoming) {
            if (mPlayingIsHoming) {
                SoundSource.Stop();
            }
            if (!SoundSource.isPlaying) {
                SoundSource.clip = ShlubbIdleSFX[UnityEngine.Random.Range(0, ShlubbIdleSFX.Length)];
                if (SFXEnabled) {
                    SoundSource.Play();
                }
            }
            mPlayingIsHoming = false;
        } else {
            if (!mPlayingIsHoming) {
                SoundSource.Stop();
            }
            if (!SoundSource.isPlaying) {
                SoundSource.clip = ShlubbHomingSFX[UnityEngine.Random.Range(0, ShlubbHomingSFX.Length)];
                if (SFXEnabled) {
                    SoundSource.Play();
                }
            }
            mPlayingIsHoming = true;
        }
    }
    public static void PlayFreeze() {
        SoundSource.Stop();
        if (SFXEnabled) {
            SoundSource.PlayOneShot(ShlubbFreezeSFX);
        }
    }
    /// <summary>
    /// Flags are stored per scene name under a "_cleared" suffix, and a missing flag reads as 0.
    /// </summary>
    public static bool IsLevelCleared(string level) {
        return UnityEngine.PlayerPrefs.GetInt(level + "_cleared", 0) == 1;
    }
    public static void SetLevelAsCleared(string level) {
        UnityEngine.PlayerPrefs.SetInt(level + "_cleared", 1);
        // A level name ending in '0' also marks its world cleared: it takes the world number from
        // character 6 and registers that number as an achievement.
        if (level[level.Length - 1] == '0') {
            UnityEngine.PlayerPrefs.SetInt("world_" + level[6] + "_cleared", 1);
            AchievementSystem.RegisterAchievement(int.Parse(level[6].ToString()));
        }
    }
}
