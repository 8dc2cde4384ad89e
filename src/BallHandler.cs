/*
 * Drives the player ball. FixedUpdate reads keyboard, tilt or touch input and turns it into
 * rigidbody forces, while Update handles the spawn hover, the timed elemental aspect and its
 * visuals. The aspect (0 normal, 1 fire, 2 ice, 3 earth) and the player position are kept in
 * static fields, so other code reads them through PlayerAspect, PlayerPos and InSoundRange without
 * a reference. SetAspect switches colours, particles, orbiting balls and mass. Collisions with
 * Wall-tagged colliders can shatter an ice ball or shake the camera for an earth ball, and Die
 * starts a one-second countdown that DeathUpdate ends by reloading the level.
 */
using UnityEngine;

public enum PhoneMovement
{
	Tilt,Touch
}

public class BallHandler : MonoBehaviour 
{
	public PhoneMovement mPhoneMovement = PhoneMovement.Touch;
	public float mSideSpeed = 0.02f, mUpSpeed = 0.05f, mEarthFactor = 2, mIceShatterForce = 2;
	public AudioClip mDeathSFX,mShatterSFX;

	private float mAlphaPulseIncrease = 1, mUnshatterableTimer;
	
	private int mDeath = -1;

	private float mStartMass, mAspectTimer,mAspectStartTime;
	
	public GameObject mPlane;
	
	/// <summary>
	/// Copied from the transform at the end of each unpaused, non-hovering Update, so readers see
	/// the position from the last such frame.
	/// </summary>
	private static Vector3 mPlayerPos;
	
	private static int mAspect = 0;
	
	private Transform mAspectBar;
	
	private Transform mAspectBarBorder;
	
	private Vector3 mAspectBarStartScale;
	
	private float mAlphaPulseTimer;
	private int mAlphaPulse;
	public MeshRenderer mMesh;
	public GameObject mShlubbDeathPrefab, mShatterEffectPrefab;
	
	private float mDeathTimer;
	
	public ParticleEmitter mNormalPaticles;

	public GameObject mFireParticles, mSnowParticles,
						mEarthBalls, mFireBalls, mIceBalls;
	public float mBallSpeed  = 180;
	
	private const float ListenDistance = 3;

	/// <summary>
	/// Holds the squared listening distance (3 × 3 = 9) once Start runs, so InSoundRange can
	/// compare it with sqrMagnitude and skip a square root.
	/// </summary>
	private static float mListenRange = 3;

	private static GameObject mLocalPlane;

	public static int PlayerAspect
	{
		get { return mAspect; }
	}

	public static Vector3 PlayerPos
	{ 
		get { return mPlayerPos; }
	}

	/// <summary>
	/// Being static, this keeps its value for later instances. A non-zero value places the ball
	/// there in Start; zero makes Start record the current position instead.
	/// </summary>
	public static Vector3 mStartPoint = Vector3.zero;
	private bool mSpawnHover;
	
	void Start()
	{
		mTransform = transform;
		Local = this;
		mLocalPlane = mPlane;
		mSpawnHover = true;
		if(mStartPoint != Vector3.zero)
		{
			mTransform.position = mStartPoint;
		}
		else
		{
			mStartPoint = mTransform.position;
		}
		Physics.gravity = GravityZone.NormalGravity;
		mStartMass = rigidbody.mass;
		mPlayerPos = mTransform.position;
		mAspect = 0;
		mAspectStartTime = 0;
		// This runs before mAspectBar is looked up below. That is only sound because mAspect is 0
		// here, and case 0 of SetAspectColor never touches the bar.
		SetAspectColor();
		mListenRange = ListenDistance * ListenDistance;
		
		mAspectBar = GameObject.Find("ElementalBar").transform;
		mAspectBarBorder = GameObject.Find("ElementalBorder").transform;
		mAspectBarStartScale = mAspectBar.localScale;
		mEmitter = mNormalPaticles.gameObject.particleEmitter;
	}

	private static BallHandler Local;
	
	void FixedUpdate()
	{
		// The end-portal freeze is applied ahead of the pause check, so the ball stops even while
		// paused.
		if(EndPortal.Activated)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.Sleep();
		}

		if(GlobalData.IsPaused)
			return;

		if(mUnshatterableTimer > 0)
			mUnshatterableTimer -= Time.fixedDeltaTime;

		// While a death is in progress the ball is held still and hidden, and no input is read.
		if(DeathUpdate())
		{
			rigidbody.useGravity = false;
			rigidbody.velocity = Vector3.zero;
			mMesh.renderer.enabled = false;
			return;
		}

		if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
			SideMove(-1);

		if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
			SideMove(1);

		if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
			UpMove();

		PhoneMove();
	}
	
	private Transform mTransform;

	private ParticleEmitter mEmitter;

	void Update()
	{
		if(GlobalData.IsPaused)
			return;

		AspectBarUpdate();
		// The particle rate follows squared speed clamped to 5..20. A velocity of (3, 0, 0) gives
		// 9, and a resting ball still gives 5.
		mEmitter.minEmission = Mathf.Clamp(rigidbody.velocity.sqrMagnitude, 5, 20);
		mEmitter.maxEmission = mEmitter.minEmission;

		// Until the first touch or W press, the ball bobs above the start point instead of
		// simulating. The offset 0.25 + 0.25·sin(2t) ranges over 0..0.5 with a period of π
		// seconds. Returning here also freezes the aspect countdown and PlayerPos.
		if(mSpawnHover)
		{
			if(Input.touchCount > 0 || Input.GetKeyDown(KeyCode.W))
			{
				mSpawnHover = false;
				rigidbody.WakeUp();
				rigidbody.velocity = Vector3.zero;
			}
			mTransform.position = mStartPoint + new Vector3(0, 0.25f, 0) + new Vector3(0, 0.25f, 0) * Mathf.Sin(Time.time * 2);
			return;
		}

		rigidbody.WakeUp();
		
		// The aspect lasts mAspectTimer seconds. When it runs out, the ball reverts to normal
		// through SetAspect so that colours and mass are reset.
		if(mAspectTimer > 0)
		{
			mAspectTimer -= Time.deltaTime;
			
			if(mAspectTimer <= 0)
			{
				SetAspect(0, 0);
				mAspect = 0;
				mAspectTimer = 0;
			}
		}
		
		mPlayerPos = mTransform.position;
		
		GFXUpdate();
	}

	public AudioClip mEarthShake;

	/// <summary>
	/// side is -1 for left and 1 for right, and the force acts along the ball's local x.
	/// </summary>
	void SideMove(int side)
	{
		rigidbody.AddRelativeForce(mSideSpeed * side, 0, 0);
	}
	
	void PhoneMove()
	{ 
		switch(mPhoneMovement)
		{
		case PhoneMovement.Tilt:
			TiltMovePhone();

			// In tilt mode, a touch anywhere pushes the ball up.
			if(Input.touchCount > 0)
				UpMove();
			break;
			
		case PhoneMovement.Touch:
			TouchMovePhone();
			break;
		}
	}
	
	void TiltMovePhone()
	{
		float tilt = Input.acceleration.x;
		
		if(Application.platform == RuntimePlatform.Android)
			//No idea why the fuck it has to be like this...
			tilt = Input.acceleration.y;
		else 
			tilt = -Input.acceleration.x;
		
		// Tilt is tripled and clamped, so about a third of full acceleration on that axis already
		// gives full side force.
		tilt = Mathf.Clamp(tilt * 3, -1, 1);
		
		rigidbody.AddRelativeForce(mSideSpeed * Vector3.left * tilt);
	}
	
	/// <summary>
	/// Pushes along GravityZone.CurrentUp rather than world up.
	/// </summary>
	void UpMove()
	{
		rigidbody.AddRelativeForce(mUpSpeed * GravityZone.CurrentUp);
	}

	void TouchMovePhone()
	{
		if(Input.touchCount == 0)
			return;
		
		// The push points from the ball toward the first touch in the XY plane. After normalising,
		// y is clamped at 0, so a touch below never pulls down. A touch straight above gives (0,
		// mUpSpeed); one straight to the left gives (-mSideSpeed, 0).
		Vector3 dif = GetTouchPoint(0) - mTransform.position;
		dif.z = 0;
		dif.Normalize();
		dif.x = Mathf.Clamp(dif.x, -1, 1) * mSideSpeed;
		dif.y = Mathf.Clamp(dif.y, 0, 1) * mUpSpeed;
		
		rigidbody.AddRelativeForce(dif);
	}
	
	/// <summary>
	/// Maps a touch in pixels to world XY for an orthographic camera. The position becomes a
	/// fraction of the screen, is scaled to the view's width and height, is shifted so the centre
	/// is 0, and is then offset by the camera position. With orthographicSize 5, aspect 1.5 and a
	/// touch at mid-screen, x becomes 0.5 × 15 − 7.5 = 0, plus the camera's x.
	/// </summary>
	private Vector3 GetTouchPoint(int index)
	{
		Vector3 ret;
		
		ret = new Vector2(Input.touches[index].position.x, Input.touches[index].position.y);
		
		//Get the percentage of the screen resolution separatly
		ret.x /= GlobalData.ScreenWidth;
		ret.y /= Screen.height;
		
		//Set cam sample
		ret.x *= (2*Camera.main.orthographicSize) * Camera.main.aspect;
		ret.y *= 2*Camera.main.orthographicSize;
		
		//Set minus offset
		ret.x -= Camera.main.orthographicSize * Camera.main.aspect;
		ret.y -= Camera.main.orthographicSize;
		
		//Apply by the cam's position
		ret.x += Camera.main.transform.position.x;
		ret.y += Camera.main.transform.position.y;
		
		return ret;
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.tag != "Wall")
			return;
		
		// An ice ball shatters (death 1) on a hard enough wall hit. The exception is the
		// 1.5-second grace that SetAspect grants when the same aspect is picked up again.
		if(mAspect == 2 && mUnshatterableTimer <= 0){
			if(collision.impactForceSum.magnitude > mIceShatterForce)
				Die(1);
		}else if(mAspect == 3)
		{
			float f = collision.impactForceSum.magnitude;
			
			if(f > 1)
			{
				// An earth ball shakes the camera in proportion to the impact, and CappedFollow2D
				// scales that force down by 30.
				CappedFollow2D.Shake(f);
				
				if(GlobalData.SFXEnabled)
					audio.PlayOneShot(mEarthShake);
			}
		}
	}

	private void GFXUpdate()
	{
		Color c = mMesh.renderer.material.GetColor("_TintColor");
		
		// mAlphaPulseTimer swings between about -0.1 and 0.5 at one unit per second. While it is
		// below 0 (about 0.2 s of each 1.2 s cycle), the tint alpha flickers between 0.45 and 0.6;
		// otherwise it stays at 0.5.
		mAlphaPulseTimer += mAlphaPulseIncrease * Time.deltaTime;
		
		if(mAlphaPulseTimer > 0.5f)
		{
			mAlphaPulse = 0;
			mAlphaPulseIncrease = -Mathf.Abs(mAlphaPulseIncrease);
		}
		
		if(mAlphaPulseTimer < -0.1f)
			mAlphaPulseIncrease = Mathf.Abs(mAlphaPulseIncrease);
		
		if(mAlphaPulseTimer < 0)
		{
			mAlphaPulse++;
			c.a = UnityEngine.Random.Range(0.45f, 0.6f);
		}
		else
		{
			c.a = 0.5f;
		}

		mMesh.renderer.material.SetColor("_TintColor", c);

		// Rotate takes degrees, so the default mBallSpeed of 180 turns each orbit ring half a
		// revolution per second.
		mEarthBalls.transform.Rotate(Vector3.forward, Time.deltaTime * mBallSpeed);
		mFireBalls.transform.Rotate(Vector3.forward, Time.deltaTime * mBallSpeed);
		mIceBalls.transform.Rotate(Vector3.forward, Time.deltaTime * mBallSpeed);


	}
	
	/// <summary>
	/// Returns true for as long as a death is in progress, which FixedUpdate uses to freeze the
	/// ball. Once mDeathTimer has counted down from 1, it asks GlobalData to reload the level.
	/// </summary>
	bool DeathUpdate()
	{
		if(mDeath == -1)
			return false;
		
		mDeathTimer -= GlobalData.mDeltaTime;
		
		if(mDeathTimer <= 0)
			GlobalData.ReloadLevel();
		
		return true;
	}
	
	/// <summary>
	/// Only the first call takes effect and returns true; later calls return false. death 0 spawns
	/// mShlubbDeathPrefab, 1 spawns the shatter effect and records a shatter death, and any other
	/// value only plays the death sound.
	/// </summary>
	public bool Die(int death)
	{
		if(mDeath >= 0)
			return false;
		
		mDeath = death;
		mDeathTimer = 1;
		
		mEarthBalls.active = false;
		mFireBalls.active = false;
		mIceBalls.active = false;
		switch(mDeath)
		{
		case 0:
			if(mShlubbDeathPrefab != null)
				Instantiate(mShlubbDeathPrefab, mTransform.position, Quaternion.identity);
			
			if(GlobalData.SFXEnabled)
				audio.PlayOneShot(mDeathSFX, 0.5f);
			break;
			
		case 1:
			if(mShatterEffectPrefab != null)
				Instantiate(mShatterEffectPrefab, mTransform.position, Quaternion.identity);
			
			if(GlobalData.SFXEnabled)
				audio.PlayOneShot(mShatterSFX, 0.5f);
			AchievementSystem.AddShatterDeath();
			break;
		default:
			if(GlobalData.SFXEnabled)
				audio.PlayOneShot(mDeathSFX, 0.5f);
			break;
		}

		return true;
	}
	
	/// <summary>
	/// time is the duration in seconds. Picking up the current aspect again only restarts its timer
	/// and grants 1.5 seconds in which an ice ball cannot shatter. A new aspect also changes
	/// visuals and mass.
	/// </summary>
	public void SetAspect(int aspect, float time)
	{
		if(mAspect == aspect)
		{
			mAspectTimer = time;
			mAspectStartTime = mAspectTimer;
			mUnshatterableTimer = 1.5f;
			return;
		}
		
		mAspect = aspect;
		mAspectTimer = time;
		mAspectStartTime = mAspectTimer;
		
		SetAspectColor();
		SetAspectProperties();
	}

	void SetAspectColor()
	{
		switch(mAspect)
		{
		case 0: //Normal
			mPlane.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
			mNormalPaticles.gameObject.active = true;
			mFireParticles.active = false;
			mSnowParticles.active = false;
			mPlane.active = true;
			mEarthBalls.active = false;
			mFireBalls.active = false;
			mIceBalls.active = false;
			break;
			
		case 1: //Fire
			mPlane.renderer.material.SetColor("_TintColor", new Color(1, 0.15f, 0.05f, 1));
			mAspectBar.renderer.material.SetColor("_TintColor", new Color(1, 0.37f, 0, 1));
			mNormalPaticles.gameObject.active = false;
			mFireParticles.active = true;
			mSnowParticles.active = false;
			mPlane.active = false;
			mEarthBalls.active = false;
			mFireBalls.active = true;
			mIceBalls.active = false;
			break;
			
		case 2: //Ice
			mPlane.renderer.material.SetColor("_TintColor", new Color(0.3f, 0.7f, 0.7f, 0.5f));
			mAspectBar.renderer.material.SetColor("_TintColor", new Color(0.55f, 0.64f, 0.94f, 1));
			mNormalPaticles.gameObject.active = false;
			mFireParticles.active = false;
			mSnowParticles.active = true;
			mPlane.active = false;	
			mEarthBalls.active = false;
			mFireBalls.active = false;
			mIceBalls.active = true;
			break;
			
		case 3: //Earth
			mPlane.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.9f, 0.2f, 0.5f));
			mAspectBar.renderer.material.SetColor("_TintColor",new Color(0.96f, 0.89f, 0.52f, 1));
			mNormalPaticles.gameObject.active = false;
			mFireParticles.active = false;
			mSnowParticles.active = false;
			mPlane.active = false;
			mEarthBalls.active = true;
			mFireBalls.active = false;
			mIceBalls.active = false;
			break;
			
		default:
			break;		
		}
	}
	
	/// <summary>
	/// Earth multiplies the start mass by mEarthFactor (2 by default, so double); every other
	/// aspect restores the start mass.
	/// </summary>
	void SetAspectProperties()
	{
		rigidbody.mass = mStartMass * (mAspect != 3 ? 1 : mEarthFactor);
	}
	
	public int GetAspect()
	{
		return mAspect;
	}
	
	/// <summary>
	/// The bar's scale is the fraction of aspect time left, so 2.5 of 5 seconds shows it at half
	/// its start size. In the normal aspect mAspectStartTime is zeroed, so the else branch
	/// collapses the bar.
	/// </summary>
	private void AspectBarUpdate()
	{
		if(mAspect == 0)
		{
			mAspectStartTime = 0;
			mAspectBar.renderer.enabled = false;
			mAspectBarBorder.renderer.enabled = false;
		}

		if(mAspectStartTime > 0)
		{
			Vector3 tmp = mAspectBar.localScale;

			tmp.x = (mAspectTimer/mAspectStartTime) * mAspectBarStartScale.x;
			tmp.y = (mAspectTimer/mAspectStartTime) * mAspectBarStartScale.y;

			mAspectBar.localScale = tmp;

			mAspectBar.renderer.enabled = true;
			mAspectBarBorder.renderer.enabled = true;
		}
		else if(mAspectBar.localScale.x != 0)
		{
			Vector3 tmp = mAspectBar.localScale;

			tmp.x = 0;
			tmp.y = 0;

			mAspectBar.localScale = tmp;
				
			mAspectBarBorder.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Compares squared distances, so with the range 9 a point 2 units away (4) counts and one
	/// exactly 3 away (9) does not.
	/// </summary>
	public static bool InSoundRange(Vector3 pos)
	{
		if((pos - PlayerPos).sqrMagnitude < mListenRange)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Works on the instance whose Start ran last, so at least one Start must have run. It hides
	/// the ball's plane, orbit rings and every particle set.
	/// </summary>
	public static void DisableDrawing()
	{
		mLocalPlane.renderer.enabled = false;
		mLocalPlane.active = false;
		Local.mEarthBalls.active = Local.mFireBalls.active = Local.mIceBalls.active = false;
		Local.mNormalPaticles.gameObject.active = false;
		Local.mFireParticles.active = false;
		Local.mSnowParticles.active = false;
	}
}
