/// <summary>
/// Draws its texture stretched over the whole screen on every GUI pass.
/// </summary>
public class FinalWebScene : UnityEngine.MonoBehaviour {
    public UnityEngine.Texture mTexture;
    private void OnGUI() {
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), mTexture);
    }
}
