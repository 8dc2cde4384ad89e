/*
 * Draws a menu of layered backgrounds, a title and level buttons through OnGUI, with a wisp that
 * drifts across between the layers. Update moves the wisp sideways and along a sine wave. Once the
 * wisp leaves the screen in its direction of travel, SetWispDistance turns it round and picks a
 * near or far style. Clicking a level button only sets a flag, so the next OnGUI pass paints the
 * screen black and starts the load.
 */
using UnityEngine;

public class WebMenu : MonoBehaviour 
{
	public Texture mWisp;
	public Texture mTitle;
	public Texture[] mBackgroundLayers;
	
	private Rect mTitleRect, mScreenRect;
	
	private Rect mWispRect;
	public float mWispSpeed = 5f;
	public float mWispVerSpeed = 50f;
	private int mWispLayer;

	private float mWispStartSpeed, mWispStartVerSpeed, mWispFrequency;
	
	public Texture[] mLevelTextures;
	public Rect[] mLevelRects;
	
	void Start () 
	{
		blackTexture = new Texture2D(1, 1);
		mGUIInitiated = false;
		mScreenRect = new Rect(0, 0, Screen.width, Screen.height);
		mWispRect = new Rect(0, Screen.height/2, 64, 64);
		mTitleRect = new Rect();
		mTitleRect.width = GlobalData.ScreenWidth/2;
		mTitleRect.height = mTitleRect.width;
		mTitleRect.x = GlobalData.ScreenWidth/4;
		mTitleRect.y = 0;
		
		// This flips the initial speed, so the wisp starts moving left at 90: 5 becomes -5, whose
		// sign gives -90.
		SetWispDistance(1);
	}
	
	void Update()
	{
		mWispRect.x += mWispSpeed * Time.deltaTime;
		mWispRect.y += Mathf.Sin(Time.time * mWispFrequency) * mWispVerSpeed * Time.deltaTime;
		// Off-screen means more than two widths past the left edge when moving left, or more than
		// one width past the right edge when moving right.
		if((mWispRect.x < mWispRect.width * (-2) && mWispSpeed < 0) || (mWispRect.x > (Screen.width + mWispRect.width) && mWispSpeed > 0))
			SetWispDistance(Random.Range(0, 2));
	}
	
	void SetWispDistance(int dist)
	{
		mWispSpeed = -mWispSpeed;
		mWispLayer = dist;
		// Layer 0 is a smaller, slower wisp that sits behind more background layers than layer 1.
		if(dist == 0)
		{
			mWispVerSpeed = (35);
			mWispSpeed = 50 * Mathf.Sign(mWispSpeed);
			mWispFrequency = 2;
			mWispRect.width = 32;
			mWispRect.height = 32;
			mWispRect.y = Random.Range(Screen.height/3, 2*(Screen.height/3));
		}
		else if(dist == 1)
		{
			mWispVerSpeed = (50);
			mWispSpeed = 90 * Mathf.Sign(mWispSpeed);
			mWispFrequency = 1.5f;
			mWispRect.width = 64;
			mWispRect.height = 64;
			mWispRect.y = Random.Range(Screen.height/3, 2*(Screen.height/3));
		}
	}
	
	private bool mGUIInitiated = false;
	private bool doLevelLoad = false;
	private string levelToLoad = string.Empty;
	private Texture2D blackTexture;
	void OnGUI () 
	{
		if(doLevelLoad)
		{
			blackTexture.SetPixels(new Color[]{new Color(0, 0, 0, 1)});
			blackTexture.Apply();
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
			GlobalData.LoadLevel(levelToLoad);
			return;
		}
		if(!mGUIInitiated)
		{
			// Clearing the skin backgrounds makes the buttons show only their textures.
			GUI.skin.button.normal.background = null;
			GUI.skin.button.active.background = null;
			GUI.skin.button.hover.background = null;
			mGUIInitiated = true;
		}
		for(int i = 0; i < mBackgroundLayers.Length; i++)
		{
			if(mBackgroundLayers[i] != null)
				GUI.DrawTexture(mScreenRect, mBackgroundLayers[i]);
			// Drawing the wisp right after layer mWispLayer lets later layers cover it.
			if(mWispLayer == i)
				GUI.DrawTexture(mWispRect, mWisp);
		}
		GUI.DrawTexture(mTitleRect, mTitle);
		
		for(int i = 0; i < 7; i++)
		{
			bool draw = false;
			// Button 0 always shows, and button i needs lite_level_0 plus i cleared and loads the
			// next level; for example, button 2 needs lite_level_02 and loads lite_level_03.
			if(i == 0)
				draw = true;
			else if(GlobalData.IsLevelCleared("lite_level_0" + i))
				draw = true;
			if(draw && GUI.Button(mLevelRects[i], mLevelTextures[i]))
			{
				doLevelLoad = true;
				levelToLoad = "lite_level_0" + (i+1);
			}
		}
	}
}
