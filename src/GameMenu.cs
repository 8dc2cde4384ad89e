/// <summary>
/// An empty component with no fields or behaviour of its own.
/// </summary>
public class GameMenu : UnityEngine.MonoBehaviour {
}
