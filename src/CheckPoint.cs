/// <summary>
/// When the player enters this trigger, it becomes the respawn point. The ball's start position
/// moves here, rock, web and star progress is snapshotted, the crystal lights with a flash and a
/// sound, and an achievement count rises.
/// </summary>
public class CheckPoint : UnityEngine.MonoBehaviour {
    public SpriteAnimation mCrystal;
    public SpriteAnimation mFlash;
    private void Awake() {
        // The tag has to be set before any checkpoint is touched, because OnTriggerEnter finds the
        // other checkpoints by this tag.
        base.tag = "CheckPoint";
    }
    private void Start() {
        mCrystal.SetSprite();
        mFlash.SetSprite();
    }
    private void OnTriggerEnter(UnityEngine.Collider collision) {
        if (collision.tag == "Player") {
            BallHandler.mStartPoint = base.transform.position;
            DestructableHandler.ReachCheckpoint();
            StarHandler.ReachCheckpoint();
            mFlash.SetGrowth(-1.5f, 0.25f, true);
            mCrystal.SetStaticFrame(6, 8);
            if (GlobalData.SFXEnabled) {
                base.audio.Play();
            }
            // Every other checkpoint in the scene goes back to its unlit frame, so only the latest
            // one shows as lit.
            UnityEngine.GameObject[] checkPoints = UnityEngine.GameObject.FindGameObjectsWithTag("CheckPoint");
            for (int i = 0; i < checkPoints.Length; i++) {
                if (checkPoints[i] != base.gameObject) {
                    checkPoints[i].GetComponent<CheckPoint>().Unlight();
                }
            }
            AchievementSystem.AddCheckpointTake();
        }
    }
    private void Unlight() {
        mCrystal.SetStaticFrame(4, 8);
    }
}
