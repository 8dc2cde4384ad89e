using UnityEngine;

/// <summary>
/// Removes its object after mBurnTime seconds, 1.5 by default.
/// </summary>
public class WebBurn : MonoBehaviour
{
	public float mBurnTime = 1.5f;
	
	void Update()
	{
		mBurnTime -= Time.deltaTime;
		
		if(mBurnTime <= 0f)
		{
			Destroy(this.gameObject);
		} // End of if
	} // End of Update
} // End of WebBurn
