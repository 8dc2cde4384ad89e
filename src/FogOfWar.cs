/// <summary>
/// Forces this object's renderer back on every frame.
/// </summary>
public class FogOfWar : UnityEngine.MonoBehaviour {
    private void Update() {
        base.renderer.enabled = true;
    }
}
