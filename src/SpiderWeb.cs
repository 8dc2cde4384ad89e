/*
 * Burns away this web when a Player-tagged ball in aspect 1 collides with it. The web is reported
 * destroyed, counted toward an achievement, replaced by particles and deactivated.
 */
using UnityEngine;

public class SpiderWeb : MonoBehaviour
{
	public GameObject mParticlePrefab;
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.tag == "Player")
		{
			if(collision.collider.GetComponent<BallHandler>().GetAspect() == 1)
			{
				DestructableHandler.ReportDestroyWeb();
				AchievementSystem.AddWebBurn();
                Instantiate(mParticlePrefab, this.transform.position, Quaternion.identity);
				this.gameObject.SetActiveRecursively(false);
			} // End of if
		} // End of if
	} // End of OnCollisionEnter
}
