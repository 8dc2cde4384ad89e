/*
 * Scales and places an object from screen-fraction coordinates. SetGUI runs at Start and is
 * public, but each call multiplies localScale and mScreenPos again in place.
 */
using UnityEngine;

public class InGameGUITexture : MonoBehaviour {

	public Vector3 mScreenPos;
	
	void Start()
	{
		SetGUI();
	} // End of Start
	
	public void SetGUI()
	{
        Vector3 orgScale = this.transform.localScale;
        Vector3 camPrev = Camera.main.transform.position;

        Camera.main.transform.position = new Vector3(1f, 1f, 1f);

        Vector3 orgWorldScale = Camera.main.ScreenToWorldPoint(new Vector3(GlobalData.ScreenWidth, Screen.height, 0f));

        Camera.main.transform.position = camPrev;

        // Both axes use the world x extent, so the size follows screen width only. A scale of 2
        // with an extent of 5 becomes 5.
        orgScale.x = (orgScale.x / 2f) * orgWorldScale.x;
        orgScale.y = (orgScale.y / 2f) * orgWorldScale.x;

        this.transform.localScale = orgScale;

        mScreenPos.x *= GlobalData.ScreenWidth;
        mScreenPos.y *= Screen.height;
		// The ScreenX offset shifts the object by the screen's left edge, given in pixels.
		mScreenPos.x += GlobalData.ScreenX;
        this.transform.position = Camera.main.ScreenToWorldPoint(mScreenPos);
	} // End of SetGUI
} // End of InGameGUITexture
