/// <summary>
/// Hides its own renderer at start, so the marker is invisible in play.
/// </summary>
public class PathCheckpoint : UnityEngine.MonoBehaviour {
    private void Start() {
        base.renderer.enabled = false;
    }
}
