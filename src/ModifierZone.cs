using UnityEngine;

public class ModifierZone : MonoBehaviour
{
	/// <summary>
	/// 1-based. mParticles and mSFX are indexed by Aspect-1, so both need an entry for each aspect.
	/// </summary>
	public int Aspect;
	public float AspectTime;
	
	public SpriteAnimation mSprite;
	bool mInitiated = false;
	
	public GameObject[] mParticles;
	public AudioClip[] mSFX;
	
	void Start()
	{
		GetComponent<Renderer>().enabled = false;
		mParticles[Aspect-1].GetComponent<ParticleEmitter>().emit = true;
	} // End of Start
	
	void Update()
	{
		if(mSprite != null && !mInitiated)
		{
			// Runs once, when a sprite is assigned. Aspect 2 gives frame 6.
			mSprite.SetStaticFrame(2 + (Aspect * 2), 6);
			mInitiated = true;
		} // End of if
	} // End of Update
	
	void OnTriggerStay(Collider collision)
	{
		if(collision.tag == "Player")
		{
			// Reapplied on every physics step while the ball stays inside.
			collision.GetComponent<BallHandler>().SetAspect(Aspect, AspectTime);
		} // End of if
	} // End of OnTriggerStay
	
	void OnTriggerEnter(Collider collision)
	{
		if(collision.tag == "Player")
		{
			if(GlobalData.SFXEnabled)
			GetComponent<AudioSource>().PlayOneShot(mSFX[Aspect - 1], (Aspect == 1) ? 1.0f : 0.5f);
			AchievementSystem.AddAspectTake();
		} // End of if
	} // End of OnTriggerEnter
} // End of ModifierZone
