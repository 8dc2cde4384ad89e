/*
 * Pins the player's x position to its starting value every physics step until the player enters
 * this trigger, which destroys this object and ends the pin.
 */
using UnityEngine;

public class TutorialTextSwitch : MonoBehaviour 
{
	public Transform mPlayer;
	private float mStartX;
	void Start () 
	{
		mStartX = mPlayer.position.x;
	}
	
	void FixedUpdate()
	{
		mPlayer.position = new Vector3(mStartX, mPlayer.position.y, mPlayer.position.z);
	}
	
	void OnTriggerEnter(Collider collider) 
	{
		if(collider.tag == "Player")
			Destroy(gameObject);
	}
}
