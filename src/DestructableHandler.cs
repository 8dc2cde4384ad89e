/// <summary>
/// Records which rocks and webs were destroyed at the last checkpoint, so that a reloaded scene can
/// hide them again. Destroy reports raise counters, and ReachCheckpoint turns the currently
/// inactive objects into index lists held in statics, which outlive the scene. Start re-hides those
/// indices through the new instance, and LevelCleared empties the lists.
/// </summary>
public class DestructableHandler : UnityEngine.MonoBehaviour {
    public DestructibleRock[] mRocks;
    public SpiderWeb[] mWebs;
    private static int mRocksDestroyed = 0;
    private static int mWebsDestroyed = 0;
    /// <summary>
    /// These are indices into mRocks and mWebs, so the scene's arrays must keep the same order
    /// between loads.
    /// </summary>
    private static int[] mDestroyedRocks = new int[0];
    private static int[] mDestroyedWebs = new int[0];
    private static DestructableHandler mLocal {
        get;
        set;
    }
    private void Start() {
        mLocal = this;
        LoadCheckpoint();
    }
    /// <summary>
    /// The counters restart from the saved lists, so one recorded rock gives mRocksDestroyed 1
    /// before anything new is destroyed.
    /// </summary>
    private static void LoadCheckpoint() {
        mRocksDestroyed = 0;
        mWebsDestroyed = 0;
        if (mDestroyedRocks.Length > 0) {
            for (int i = 0; i < mDestroyedRocks.Length; i++) {
                mLocal.mRocks[mDestroyedRocks[i]].gameObject.SetActiveRecursively(false);
                mRocksDestroyed++;
            }
        }
        if (mDestroyedWebs.Length > 0) {
            for (int i = 0; i < mDestroyedWebs.Length; i++) {
                mLocal.mWebs[mDestroyedWebs[i]].gameObject.SetActiveRecursively(false);
                mWebsDestroyed++;
            }
        }
    }
    public static void ReportDestroyRock() {
        mRocksDestroyed++;
    }
    public static void ReportDestroyWeb() {
        mWebsDestroyed++;
    }
    public static void ReachCheckpoint() {
        // The arrays are sized from the report counters and filled with the index of each inactive
        // object; for example, rocks 0 and 3 inactive gives [0, 3].
        mDestroyedRocks = new int[mRocksDestroyed];
        mDestroyedWebs = new int[mWebsDestroyed];
        int index = 0;
        for (int i = 0; i < mLocal.mRocks.Length; i++) {
            if (!mLocal.mRocks[i].gameObject.active) {
                mDestroyedRocks[index] = i;
                index++;
            }
        }
        index = 0;
        for (int i = 0; i < mLocal.mWebs.Length; i++) {
            if (!mLocal.mWebs[i].gameObject.active) {
                mDestroyedWebs[index] = i;
                index++;
            }
        }
    }
    public static void LevelCleared() {
        mDestroyedRocks = new int[0];
        mDestroyedWebs = new int[0];
    }
}
