using UnityEngine;

public class BoesInEditor : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		// Hides the mesh in play, leaving it visible in the editor.
		renderer.enabled = false;
	}
}
