/*
 * Trigger volumes that replace the global physics gravity while the player is inside and restore
 * the shared normal gravity on exit, keeping CurrentUp pointed opposite gravity for other code to
 * read.
 */
using UnityEngine;

public class GravityZone : MonoBehaviour {
	
	public Vector3 gravity;
	private static Vector3 startGravity = new Vector3(0, -2f, 0);
	private static Vector3 currentUp = Vector3.up;
	public static Vector3 NormalGravity
	{
		get
		{
			return startGravity;
		}
	}
	public static Vector3 CurrentUp
	{
		get
		{
			return currentUp;
		}
	}
	
	// Use this for initialization
	void Start () {
		renderer.enabled = false;
	}
	
	void OnTriggerEnter(Collider collision)
	{
		if(collision.tag == "Player")
		{
			Physics.gravity = gravity;
			// Example: gravity (0,-2,0) normalizes to (0,-1,0), so up becomes (0,1,0).
			currentUp = Physics.gravity.normalized * -1;
		}
	}
	void OnTriggerExit(Collider collision)
	{
		if(collision.tag == "Player")
		{
			Physics.gravity = NormalGravity;
			currentUp = Physics.gravity.normalized * -1;
		}
	}
	
	public static void SetPlatformMode()
	{
		// Only later exits use this value; the current Physics.gravity is left as it is.
		startGravity = new Vector3(0, -10f, 0);
	}
}
