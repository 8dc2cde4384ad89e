/*
 * Turns off automatic rendering for three cameras, then renders them in a fixed order after this
 * camera.
 */
using UnityEngine;

public class CameraRenderOrder : MonoBehaviour 
{
	public Camera mGUICam, mForegroundCam, mMidCam;
	
	void Start () 
	{
		mGUICam.camera.enabled = false;
		mMidCam.camera.enabled = false;
		mForegroundCam.camera.enabled = false;
	}
	
	void OnPostRender()
	{
		// The draw order is mid, then foreground, then GUI, so each one is drawn over the one
		// before.
		mMidCam.Render();
		mForegroundCam.Render();
		mGUICam.Render();
	}
}
