using UnityEngine;

/// <summary>
/// Script of the LoadingScreen scene. GlobalData.LoadLevel stores the target scene here and loads
/// this scene, which then loads the target.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	public static string LoadLevel = string.Empty;

	void Start()
	{
		Application.LoadLevel(LoadLevel);
	}
}
