/*
 * Animates one sprite held by a LinkedSpriteManager, which is found by tag in Awake. The atlas is
 * laid out in 64-pixel cells, and frames step along a row, or down a column when mAnimationInY is
 * set. Every Update first applies pulse, growth and shrink sizes, then moves to the next frame
 * every mAnimationSpeed seconds. One-shot animations either hand over to a queued animation or
 * deactivate the object. SetSprite must run before any method that touches mSprite.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour 
{	
	LinkedSpriteManager mManager;
	float mTimer = 0;
	protected int mCurrentFrame = 0;
	public bool mOneShot = false;	
	
	public float mAnimationSpeed = 1;
	public bool mAnimationInY = false;
	public int mFrameX, mFrameY;
	public int mFrameWidth, mFrameHeight;
	public int mAnimationLength;
	public float mScaleX = 1f, mScaleY = 1f;
	
	public bool mIsShlubb = false, mAutomaticAdd = true;
	
	protected Sprite mSprite;
	protected float mStartFrameX;
	
	int mNextFrameY = 0,
		mNextFrameX = 0,
		mNextAnimLength = 0;
	float mNextAnimSpeed = 0;
	
	public static bool mAllIgnorePause;
	float mScaleGrowth = 0, mCurScaleX = 0, mCurScaleY = 0;

	float mCurScale = 0, mMinSize = 0, mMaxSize = 0, mPulseSpeed = 0, mPulseTime = 0;
	bool mUp = true;
	
	bool mDisableAfterGrow = false;

	float mShrinkTime = 0, mFullShrinkTime = 0, mStartScale = 0;
	
	public void Awake()
	{
		// Awake may be called again by hand, so a manager that is already found is kept.
		if(mManager != null)
			return;
					
		if(mIsShlubb)
			mManager = GameObject.FindGameObjectWithTag("ShlubbGFX").GetComponent<LinkedSpriteManager>();
		else
			mManager = GameObject.FindGameObjectWithTag("WispGFX").GetComponent<LinkedSpriteManager>();
			
		if(mManager == null)
		{
			Debug.Log("Could not find the relevante sprite manager! " + name);
		}
	}
	
	// Use this for initialization
	public void Start()
	{
		if(mAutomaticAdd)
			SetSprite();					
	}
	
	public void SetSprite()
	{
		// Cell indices are turned into pixels in place. Y moves up 1 and is capped at 1024, and X
		// moves left 1 with a floor of 0. Cell (2, 3) becomes (127, 193).
		mFrameY *= 64;
		mFrameY = Mathf.Min(mFrameY + 1, 1024);
		mFrameX *= 64;
		mFrameX = Mathf.Max(mFrameX - 1, 0);
		mSprite = mManager.AddSprite(gameObject, mScaleX, mScaleY, 
			mFrameX, mFrameY, mFrameWidth, mFrameHeight);
		// This is the UV of frame 0 along the animation axis, and SetFrame offsets from it.
		mStartFrameX = mAnimationInY ? mSprite.lowerLeftUV.y : mSprite.lowerLeftUV.x;
		// Hides or shows the new sprite to match whether the object is active.
		if(gameObject.active)
			OnEnable();
		else
			OnDisable();
	}
	
	public void SetGrowth(float time, float scale, bool disableAfterPulse)
	{
		// Starts at 1/scale of full size and grows (shrinks, for scale below 1) linearly to full in
		// |time| seconds. With mScaleX 2, scale 4 and time 0.5, it starts at 0.5 and grows 3 per
		// second.
		mCurScaleX = mScaleX / scale;
		mCurScaleY = mScaleY / scale;
		mScaleGrowth = (mScaleX - mCurScaleX) / Mathf.Abs(time);
		// When set, SizeUpdate drops the size to 0 as soon as the growth finishes.
		mDisableAfterGrow = disableAfterPulse;
	}
	
	public void SetShrink(float time)
	{
		mShrinkTime = time;
		mFullShrinkTime = mShrinkTime;
		// Both axes are later set from the width, both by the shrink and by UndoShrink.
		mStartScale = mSprite.width;
	}
	
	public void UndoShrink()
	{
		mSprite.SetSizeXY(mStartScale, mStartScale);
	}
	
			
	void Update()
	{
		SizeUpdate();
		
		// Shrink runs after pulse and growth, so its size wins within the same frame.
		ShrinkUpdate();

		// mAnimationSpeed is seconds per frame. A speed of zero or less, or a length below 2,
		// stops frame stepping.
		if(mAnimationSpeed == 0 || mAnimationLength <= 1 || mAnimationSpeed <= 0)
			return;
		
		mTimer += Time.deltaTime;
		if(mTimer < mAnimationSpeed)
			return;
		
		// The timer is reset rather than reduced, so at most one frame advances per Update.
		mTimer = 0;
		NextFrame();
	}
	
	public void SetPulse(float pulseSpeed, float minSize, float maxSize)
	{
		mCurScale = 1;
		mMinSize = minSize;
		mMaxSize = maxSize;
		mPulseSpeed = pulseSpeed;
		mPulseTime = 1;
		mUp = true;
	}
	
	private void SizeChange()
	{
		if(mPulseSpeed == 0)
			return;
				
		// mPulseTime moves between 0 and 1 and turns round once it passes either end. Lerp clamps
		// it, so any overshoot holds the min or max size. With min 0.5 and max 1.5, t = 0.5 gives
		// size 1.
		mPulseTime += Time.deltaTime * mPulseSpeed * (mUp ? 1 : -1);
		if(mPulseTime > 1)
			mUp = false;
		else if (mPulseTime < 0)
			mUp = true;
		
		mCurScale = Mathf.Lerp(mMinSize, mMaxSize, mPulseTime);
		
		mSprite.SetSizeXY(mCurScale, mCurScale);
	}
	
	void SizeUpdate()
	{
		SizeChange();
		
		if(mScaleGrowth == 0)
			return;
			
		
		// Records which side of the target the size starts on. Growth ends once it reaches or
		// crosses mScaleX, which works for both growing and shrinking. Y ends at the same moment,
		// at mScaleY.
		bool before = mCurScaleX < mScaleX;
		mCurScaleX += mScaleGrowth * Time.deltaTime;
		mCurScaleY += mScaleGrowth * Time.deltaTime;
		
		if((mCurScaleX >= mScaleX) == before)
		{
			mCurScaleX = mScaleX;
			mCurScaleY = mScaleY;
			mScaleGrowth = 0;
			
			if(mDisableAfterGrow)
			{
				mCurScaleX = 0;
				mCurScaleY = 0;
			}
		}
			
		mSprite.SetSizeXY(mCurScaleX, mCurScaleY);
	}
	
	void ShrinkUpdate()
	{
		if(mShrinkTime <= 0)
			return;
		
		mShrinkTime -= Time.deltaTime;
		// The size falls linearly from mStartScale to 0 as mShrinkTime runs out.
		mSprite.SetSizeXY(mShrinkTime/mFullShrinkTime * mStartScale, 
						mShrinkTime/mFullShrinkTime * mStartScale);				
	}

	void NextFrame()
	{
		if(mSprite == null)
			return;
		
		mCurrentFrame++;
		
		if(mOneShot && mCurrentFrame >= mAnimationLength)
		{
			mOneShot = false;
			// A queued row of -1, set by RunAnimationOnce, ends the one-shot by deactivating the
			// object.
			if(mNextFrameY == -1)
			{
				Deactivate();
				return;
			}
			
			SetAnimation(mNextFrameY, mNextAnimLength, mNextAnimSpeed);
			SetFrame(mNextFrameX);				
		}
		// Wraps the frame index, using the new animation's length after a handover.
		mCurrentFrame %= mAnimationLength;
		
		SetFrame(mCurrentFrame);
	}
	
	public void RunAnimation(int y, int x, int length, float animSpeed, int nextY, int nextX, int nextLength, float nextAnimSpeed)
	{
		SetAnimation(y, length, animSpeed);
		// No frame is drawn here: the sprite shows the row start until the next step, which shows
		// frame x + 1.
		mCurrentFrame = x;
		mOneShot = true;
		
		mNextFrameY = nextY;
		mNextFrameX = nextX;
		mNextAnimLength = nextLength;
		mNextAnimSpeed = nextAnimSpeed;
	}
	
	public void RunAnimationOnce()
	{
		mCurrentFrame = 0;
		mOneShot = true;
		mNextFrameY = -1;
	}
	
	public void SetAnimation(int y, int length, float animSpeed)
	{			
		mAnimationSpeed = animSpeed;
		mAnimationLength = length;
		mCurrentFrame = 0;
		mFrameY = y;
		mFrameY *= 64;
		// mFrameX is reused as it stands, already in pixels. Note that the Y cap here is 2048, not
		// 1024.
		mFrameY = Mathf.Min(mFrameY + 1, 2048);
		mSprite.lowerLeftUV = mSprite.manager.PixelCoordToUVCoord(mFrameX, mFrameY);
		mStartFrameX = mAnimationInY ? mSprite.lowerLeftUV.y : mSprite.lowerLeftUV.x;
		mSprite.Transform();
	}
	
	public void SetStaticFrame(int x, int y)
	{
		// A speed of 0 and a length of 1 make Update skip frame stepping.
		mAnimationSpeed = 0;
		mAnimationLength = 1;
		mCurrentFrame = 0;
		mFrameY = y;
		mFrameY *= 64;
		mFrameY = Mathf.Min(mFrameY + 1, 1024);
		mFrameX = x;
		mFrameX *= 64;
		mFrameX = Mathf.Max(mFrameX - 1, 0);
		
		if(mSprite == null)
			Debug.Log(Time.frameCount + ": Sprite is null: " + name);
		mSprite.lowerLeftUV = mSprite.manager.PixelCoordToUVCoord(mFrameX, mFrameY);
		mSprite.Transform();
	}
	
	public void SetFrame(int frame)
	{
		mCurrentFrame = frame;
		// Horizontal frames step right by one UV width. Vertical frames step down, with frame 0
		// one height below the start: with start 0.25 and height 0.0625, frame 2 sits at 0.0625.
		if(!mAnimationInY)
			mSprite.lowerLeftUV = new Vector2(mStartFrameX + (mSprite.uvDimensions.x)*mCurrentFrame, mSprite.lowerLeftUV.y);
		else	
			mSprite.lowerLeftUV = new Vector2(mSprite.lowerLeftUV.x, mStartFrameX - (mSprite.uvDimensions.y)*(mCurrentFrame+1));
	}
	
	public void SetAlpha(float alpha)
	{
		mSprite.SetColor(new Color(1,1,1,alpha));
	}
	
	public void Activate()
	{
		gameObject.SetActiveRecursively(true);
		// Only the counter is reset. The UV changes at the next frame step.
		mCurrentFrame = 0;
	}
	
	public void Deactivate()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	void OnDisable()
	{
		if(mSprite != null)
		{
			// Transform is called before hiding or showing, so the manager holds the current
			// position.
			mSprite.Transform();
			mSprite.hidden = true;
		}
	}
	
	void OnEnable()
	{
		if(mSprite != null)
		{
			mSprite.Transform();
			mSprite.hidden = false;
		}
	}
	
}
