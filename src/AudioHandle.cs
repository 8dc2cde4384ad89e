/*
 * Plays the attached AudioSource once at start, and only when sound effects are enabled.
 */
using UnityEngine;

public class AudioHandle : MonoBehaviour
{
	void Start()
	{
        if (GlobalData.SFXEnabled)
		GetComponent<AudioSource>().Play();
	} // End of Start
}
