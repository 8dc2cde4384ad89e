/*
 * Scales and places a TextMesh once at Start, from screen-fraction coordinates. The Text property
 * writes to the mesh only when the value differs.
 */
using UnityEngine;

public class InGameGUIText : MonoBehaviour {

	public Vector3 mScreenPos;
	private TextMesh mText;

	public string Text
	{
        get
        {
            return mText.text;
        } // End of get
		set
		{
			if(mText.text != value)
			{
				mText.text = value;
			} // End of if
		} // End of set
	} // End of Text
	
	void Start()
	{
		mText = this.GetComponent<TextMesh>();

        Vector3 orgScale = this.transform.localScale;
        Vector3 camPrev = Camera.main.transform.position;

        // Moving the camera temporarily makes the world size of the screen corner independent of
        // the camera's real position, which is restored right after.
        Camera.main.transform.position = new Vector3(1f, 1f, 1f);

        Vector3 orgWorldScale = Camera.main.ScreenToWorldPoint(new Vector3(GlobalData.ScreenWidth, Screen.height, 0f));

        Camera.main.transform.position = camPrev;

        orgScale.x = (orgScale.x / 2f) * orgWorldScale.x;
        // Both axes scale by the world x extent. A local scale of 2 with an extent of 5 becomes 5.
        orgScale.y = (orgScale.y / 2f) * orgWorldScale.x;

        this.transform.localScale = orgScale;

        // Unlike the button and texture, no GlobalData.ScreenX offset is added here.
        mScreenPos.x *= GlobalData.ScreenWidth;
        mScreenPos.y *= Screen.height;
        this.transform.position = Camera.main.ScreenToWorldPoint(mScreenPos);
	} // End of Start
} // End of InGameGUIText
