/*
 * In the editor, snaps this object's z to 0 and then removes this component.
 */
using UnityEngine;

public class Zifier : MonoBehaviour 
{
	void OnDrawGizmos()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		DestroyImmediate(this);
	}
}
