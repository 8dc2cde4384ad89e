/*
 * A collectible that, on first player contact, reports itself to StarHandler, removes its crystal
 * effect, releases and fires its end effect, then deactivates itself.
 */
using UnityEngine;

public class Star : MonoBehaviour 
{
	public SpriteAnimation mFlash;
	public SpriteAnimation mCrystal;
	private bool mDead = false;
	private GameObject mEndEffect;
	
	void Start()
	{
		mFlash.SetPulse(1f, 1f, 1.25f);
		mCrystal.SetPulse(0f, 1f, 1f);
		mEndEffect = transform.FindChild("LOLNOOB").gameObject;
		if(mEndEffect != null)
			mEndEffect.SetActiveRecursively(false);
	}
	
	void OnTriggerEnter(Collider other)
	{
		// mDead stops a second trigger event from reporting the same star twice.
		if(other.tag == "Player" && !mDead)
		{
			mDead = true;
			StarHandler.ReportStar();
			Destroy(transform.FindChild("CrystalWorldEffect").gameObject);
			if(mEndEffect != null)
			{
				mEndEffect.SetActiveRecursively(true);
				mEndEffect.particleEmitter.Emit();
				// Unparenting keeps the effect alive when this object is deactivated below.
				mEndEffect.transform.parent = null;
			}
			gameObject.SetActiveRecursively(false);
		}
	}
}
