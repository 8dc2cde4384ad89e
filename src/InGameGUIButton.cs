/*
 * Places a GUI button from screen-fraction coordinates and keeps a hit rectangle in that same
 * normalized space. InGameGUI assigns mButtonID and mGUI, hands clicks to CheckButton and receives
 * this button's index back through ReportButton.
 */
using System.Linq;
using UnityEngine;

public class InGameGUIButton : MonoBehaviour {

	public int mButtonID { get; set; }
	public InGameGUI mGUI { get; set; }
	public Vector3 mScreenPos;
	private Rect mRect;
	
	void Start()
	{
		mRect = new Rect();
		
		// When the level isn't cleared, or is a lite level, buttons whose name has a digit above 3
		// as its seventh character move up by 0.2 of the screen height. int.Parse throws if that
		// character isn't a digit.
		if(!GlobalData.IsLevelCleared(Application.loadedLevelName) || Application.loadedLevelName.Contains("lite"))
		{
			if(int.Parse(this.name[6].ToString()) > 3)
			{
				mScreenPos.y += 0.2f;
			} // End of if
		} // End of if
		
		mRect.width = (0.12f * this.transform.localScale.x);
		// Height is multiplied by width over height so that equal scales give a square on screen.
		// At 1600x800 with scale 1, the width is 0.12 and the height is 0.24, and both are 192
		// pixels.
		mRect.height = ((0.12f * this.transform.localScale.y) * ((float)GlobalData.ScreenWidth / Screen.height));
		mRect.x = (2f * Camera.main.rect.x) + mScreenPos.x - (mRect.width / 2f);
		mRect.y = mScreenPos.y - (mRect.height / 2f);
		
		Vector3 orgScale = this.transform.localScale;
		Vector3 camPrev = Camera.main.transform.position;
			
		// The camera is moved to a fixed point so the screen corner maps to a world point that
		// doesn't depend on where it stands. It is restored right after.
		Camera.main.transform.position = new Vector3(1f, 1f, 1f);
			
		Vector3 orgWorldScale = Camera.main.ScreenToWorldPoint(new Vector3(GlobalData.ScreenWidth, Screen.height, 0f));
			
		Camera.main.transform.position = camPrev;
			
		orgScale.x = (orgScale.x / 2f) * orgWorldScale.x;
		orgScale.y = (orgScale.y / 2f) * orgWorldScale.x;
			
		this.transform.localScale = orgScale;
		
		mScreenPos.x *= GlobalData.ScreenWidth;
		mScreenPos.y *= Screen.height;
		mScreenPos.x += GlobalData.ScreenX;
		this.transform.position = Camera.main.ScreenToWorldPoint(mScreenPos);
	} // End of Start
	
	/// <summary>
	/// pos must already be divided by screen width and height, as InGameGUI does.
	/// </summary>
	public bool CheckButton(Vector3 pos)
	{
		if(mRect.Contains(pos))
		{	
			mGUI.ReportButton(mButtonID);
			return true;
		} // End of if
		return false;
	} // End of CheckButton
} // End of InGameGUIButton
