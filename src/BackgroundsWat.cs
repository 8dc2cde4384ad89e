using UnityEngine;

public class BackgroundsWat : Backgrounds {

	private Vector3[] tints;
	private int mRChange = -1;
	private int mGChange = 0;
	private int mBChange = 1;

	public float mChangeSpeed = 1;

	// Use this for initialization
	void Start () {
		// Only tints[0] is read here, as the RGB tint. It starts red, with red falling and blue
		// rising.
		tints = new Vector3[4];
		tints[0] = new Vector3(1, 0, 0);
		tints[1] = new Vector3(0, 1, 0);
		tints[2] = new Vector3(0, 0, 1);	
		tints[3] = new Vector3(0, 0, 0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		tints[0].x += mRChange * Time.deltaTime * mChangeSpeed;
		tints[0].y += mGChange * Time.deltaTime * mChangeSpeed;
		tints[0].z += mBChange * Time.deltaTime * mChangeSpeed;
		if(TimeForChange())
		{
			NextChange();
		}
		// Clamped after the check, so a channel passing 1 still triggers the switch.
		tints[0].x = Mathf.Clamp(tints[0].x, 0, 1);
		tints[0].y = Mathf.Clamp(tints[0].y, 0, 1);
		tints[0].z = Mathf.Clamp(tints[0].z, 0, 1);
		
		mManager.renderer.material.SetColor("_TintColor", new Color(tints[0].x, tints[0].y, tints[0].z));
	}
	
	private bool TimeForChange()
	{
		return tints[0].x >= 1 || tints[0].y >= 1 || tints[0].z >= 1;
	}
	
	private void NextChange()
	{
		mRChange = Change(mRChange);
		mGChange = Change(mGChange);
		mBChange = Change(mBChange);
	}
	
	/// <summary>
	/// Each rate cycles -1, 1, 0; anything else becomes 0.
	/// </summary>
	private int Change(int change)
	{
		if(change == 1)
			return 0;
		if(change == 0)
			return -1;
		if(change == -1)
			return 1;
		return 0;
	}
}
