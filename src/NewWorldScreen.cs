/*
 * Shows a full-screen image until the player clicks. The click starts a one-second fade to black,
 * and then the next level loads.
 */
using UnityEngine;

public class NewWorldScreen : MonoBehaviour 
{
	public Texture mBackground;
	public int mWorld;
	Rect mFullScreen;
	Texture2D mDark;
	float mTime = 0;
	// Use this for initialization
	void Start () 
	{
		mFullScreen = new Rect(0,0,Screen.width, Screen.height);
		mDark = new Texture2D(1,1);
		mDark.SetPixel(0,0,new Color(0,0,0,0));
		mDark.Apply();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(mTime > 0)
		{
			mTime -= Time.deltaTime;
			// The overlay alpha is sqrt(1 - mTime), so it rises quickly at first. At mTime 0.75
			// the alpha is 0.5.
			mDark.SetPixel(0,0,new Color(0,0,0,Mathf.Sqrt(1-mTime)));
			mDark.Apply();
			if(mTime <= 0)
			{
				// A world of -1 goes back to the main menu. Any other value loads that world's
				// level selection.
				if(mWorld != -1)
					GlobalData.LoadLevel("LevelSelection"+mWorld);
				else
					GlobalData.LoadLevel("MainMenu");
			}
		}
	}
	
	void OnGUI ()
	{
		GUI.DrawTexture(mFullScreen, mBackground);
		
		if(Input.GetMouseButtonDown(0) && mTime <= 0)
		{
			mTime = 1;
		}
		
		GUI.DrawTexture(mFullScreen, mDark);
	}
}
