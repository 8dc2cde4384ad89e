/*
 * An invisible trigger that pushes the player's rigidbody with a fixed force each physics step
 * while the player is inside, with matching particles and a looping wind sound.
 */
using UnityEngine;

public class WindZoneA : MonoBehaviour
{
	
	public Vector3 windStrength;
	public float particleEnergy;
	
	void Start()
	{
		renderer.enabled = false;
		// Particle velocity is the wind scaled by 15, and equal min and max energy gives every
		// particle the same lifetime.
		GetComponentInChildren<ParticleEmitter>().localVelocity = windStrength * 15;
		
		GetComponentInChildren<ParticleEmitter>().minEnergy = particleEnergy;
		GetComponentInChildren<ParticleEmitter>().maxEnergy = particleEnergy;
	}
	
	void OnTriggerEnter(Collider collision)
	{
		if(collision.tag == "Player")
		{
			if(GlobalData.SFXEnabled)
				audio.Play();
			audio.loop = true;
		}
		
	}
	void OnTriggerExit(Collider collision)
	{
		if(collision.tag == "Player")
		{
			// Turning looping off lets the current playback finish instead of cutting it off.
			audio.loop = false;
		}
	}
	void OnTriggerStay(Collider collision)
	{
		if(collision.tag == "Player")
		{
			// The force is applied in the player's local space, so it turns with the player.
			collision.rigidbody.AddRelativeForce(windStrength);
		}
	}
	
}
