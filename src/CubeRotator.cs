/*
 * Spins this object about its local forward axis at speed degrees per second, independent of frame
 * rate; togglePauseRotation stops or resumes the spin.
 */
using UnityEngine;

public class CubeRotator : MonoBehaviour {
	
	private Transform cube;

	public float speed = 15f;
	
	private bool shouldRotate = true;
	
	void Start () {
	
		cube = GetComponent<Transform>();
	}
	
	
	// Update is called once per frame
	void Update () {
	
	
		if(shouldRotate)
		cube.Rotate(Vector3.forward, Time.deltaTime * speed);
	}
	
	
	public void togglePauseRotation()
	{
		Debug.Log("toggle pause");
		shouldRotate = !shouldRotate;
	}
}
