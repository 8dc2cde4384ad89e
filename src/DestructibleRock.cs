/*
 * Lets a player ball in aspect 3 shatter this rock when the collision's summed impact force
 * reaches DestroyForce. A break reports the destroyed rock, spawns particles, shakes the camera by
 * that same force, counts toward the rock-crush achievement and deactivates the rock.
 */
using Random = UnityEngine.Random;
using UnityEngine;

public class DestructibleRock : MonoBehaviour
{
	public float DestroyForce;
	public GameObject mParticlePrefab;

    void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.tag == "Player")
        {
            BallHandler bh = collision.collider.GetComponent(typeof(BallHandler)) as BallHandler;

            if (bh.GetAspect() == 3)
            {
                // A hit below DestroyForce changes nothing, so the rock can be hit again.
                if(collision.impactForceSum.magnitude >= DestroyForce)
                {
					DestructableHandler.ReportDestroyRock();
                    Instantiate(mParticlePrefab, this.transform.position, Quaternion.identity);
                    CappedFollow2D.Shake(collision.impactForceSum.magnitude);
                    AchievementSystem.AddRockCrush();
					// The rock is deactivated rather than destroyed.
					this.gameObject.SetActiveRecursively(false);
                } // End of if
            } // End of if
        } // End of if
    } // End of OnCollisionEnter
} // End of DestructibleRock
