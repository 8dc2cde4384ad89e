/*
 * A component whose Start does nothing, so adding it has no effect.
 */
using UnityEngine;


public class ResetAtBootup : MonoBehaviour {
	void Start () 
    {

	}
}
