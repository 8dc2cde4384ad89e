/// <summary>
/// Ends a level. When the player enters, progress and stars are saved, drawing is disabled and a
/// particle burst spawns. On each frame after that, the portal spins ever faster and shrinks, the
/// ball's plane shrinks, and the ball is pulled toward the centre. When the portal's x scale
/// reaches zero, checkpoint state and the start point are reset and the cleared screen is shown.
/// </summary>
public class EndPortal : UnityEngine.MonoBehaviour {
    public float rotationSpeed;
    public UnityEngine.Vector3 targetPos;
    public string targetLevel;
    public UnityEngine.GameObject mEndParticlePrefab;
    private bool mCleared;
    private UnityEngine.Vector3 mStartScale;
    private UnityEngine.Transform mPlayer;
    private UnityEngine.Vector3 mStartPoint;
    private float mMag;
    /// <summary>
    /// Static so that other code can see the end sequence has begun; Start resets it, since
    /// mCleared starts false.
    /// </summary>
    public static bool Activated {
        get;
        private set;
    }
    private void Start() {
        Activated = mCleared;
        base.renderer.enabled = false;
        // The cleared screen's Next button will load targetLevel.
        InGameGUI.Cleared.SetLevel(targetLevel);
        if (VersionSettings.IsFree) {
            AdMobAndroidAdapter.HideAd();
        }
    }
    private void Update() {
        base.transform.Rotate(UnityEngine.Vector3.forward * GlobalData.mDeltaTime * rotationSpeed);
        if (mCleared) {
            // Spin speed gains 1080 per second, timed with the game delta that keeps advancing
            // while paused.
            rotationSpeed += GlobalData.mDeltaTime * 1080f;
            // Losing 0.85 of the starting scale per second, the portal reaches zero after about
            // 1.18 seconds (1 / 0.85).
            base.transform.localScale -= mStartScale * UnityEngine.Time.deltaTime * 0.85f;
            UnityEngine.Vector3 planeScale = mPlayer.GetComponent<BallHandler>().mPlane.transform.localScale;
            // Each plane axis shrinks by the plane's original magnitude per second and is clamped
            // at zero, so it never turns negative.
            planeScale.x = UnityEngine.Mathf.Max(planeScale.x - mMag * UnityEngine.Time.deltaTime, 0f);
            planeScale.y = UnityEngine.Mathf.Max(planeScale.y - mMag * UnityEngine.Time.deltaTime, 0f);
            planeScale.z = UnityEngine.Mathf.Max(planeScale.z - mMag * UnityEngine.Time.deltaTime, 0f);
            mPlayer.GetComponent<BallHandler>().mPlane.transform.localScale = planeScale;
            // t is current over start scale magnitude: at full size the ball sits where it entered,
            // and it is pulled to the portal centre as t falls.
            mPlayer.position = UnityEngine.Vector3.Lerp(base.transform.position, mStartPoint, UnityEngine.Mathf.Min(base.transform.localScale.magnitude / mStartScale.magnitude, 1f));
            // The shrink is finished here; clearing mCleared makes this block run only once.
            if (base.transform.localScale.x <= 0f) {
                mCleared = false;
                DestructableHandler.LevelCleared();
                BallHandler.mStartPoint = UnityEngine.Vector3.zero;
                InGameGUI.Cleared.gameObject.SetActiveRecursively(true);
                base.renderer.enabled = false;
                if (VersionSettings.IsFree) {
                    AdMobAndroidAdapter.ShowAd();
                }
            }
        }
    }
    private void OnTriggerEnter(UnityEngine.Collider other) {
        // mCleared stops a second entry from repeating the save and the effects during the shrink.
        if (other.tag == "Player" && !mCleared) {
            GlobalData.SetLevelAsCleared(UnityEngine.Application.loadedLevelName);
            StarHandler.SaveStars();
            BallHandler.DisableDrawing();
            if (GlobalData.SFXEnabled) {
                base.audio.Play();
            }
            mCleared = true;
            Activated = mCleared;
            // Captured here because Update scales against these starting values.
            mStartScale = base.transform.localScale;
            mPlayer = other.gameObject.transform;
            mMag = mPlayer.GetComponent<BallHandler>().mPlane.transform.localScale.magnitude;
            mStartPoint = mPlayer.position;
            UnityEngine.Object.Instantiate(mEndParticlePrefab, base.transform.position, UnityEngine.Quaternion.identity);
            FlurryHandler.SendEvent("Cleared: " + UnityEngine.Application.loadedLevelName);
        }
    }
}
