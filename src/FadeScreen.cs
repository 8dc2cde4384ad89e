/// <summary>
/// Draws a black overlay across the camera viewport, with opacity changing over 1/mFadeSpeed
/// seconds (0.5 at the default speed of 2).
/// </summary>
public class FadeScreen : UnityEngine.MonoBehaviour {
    public float mFadeSpeed = 2f;
    public bool mFadeIn = true;
    private float mTime = 1f;
    private UnityEngine.Texture2D mTexture;
    private void Start() {
        mTime = 1f;
        mTexture = new UnityEngine.Texture2D(1, 1);
    }
    private void Update() {
        mTime -= UnityEngine.Time.deltaTime * mFadeSpeed;
        if (mTime <= 0f && mFadeIn) {
            UnityEngine.Object.Destroy(this);
        }
    }
    private void OnGUI() {
        // Alpha is the square root of the remaining or elapsed fraction. A fade-in starts opaque
        // and destroys itself at zero, while a fade-out keeps running.
        UnityEngine.Color color = new UnityEngine.Color(0f, 0f, 0f, UnityEngine.Mathf.Sqrt(!mFadeIn ? 1f - mTime : mTime));
        mTexture.SetPixel(0, 0, color);
        mTexture.Apply();
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(GlobalData.ScreenX, 0f, GlobalData.ScreenWidth, UnityEngine.Screen.height), mTexture);
    }
    private void OnDestroy() {
        UnityEngine.Object.Destroy(mTexture);
    }
}
