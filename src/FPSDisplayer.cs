/// <summary>
/// Shows the current frame's rate, 1 / deltaTime, and refreshes the text every half second.
/// </summary>
public class FPSDisplayer : UnityEngine.MonoBehaviour {
    public UnityEngine.GUIText mText;
    private float mUpdateTimer;
    private void Start() {
        mText.enabled = true;
    }
    private void Update() {
        mUpdateTimer -= UnityEngine.Time.deltaTime;
        if (mUpdateTimer <= 0f) {
            mText.text = (1f / UnityEngine.Time.deltaTime).ToString();
            mUpdateTimer += 0.5f;
        }
    }
}
