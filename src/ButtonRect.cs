/*
 * Wraps a Rect struct in a class so a button's rectangle can be shared by reference:
 * ButtonConfirmer resizes the same ButtonRect the caller draws with. The static Pulse starts a
 * 0.25-second grow-and-shrink on one rectangle. Update, on a ButtonConfirmer in the scene,
 * animates it and restores the stored start values at the end.
 */
using UnityEngine;

public class ButtonRect 
{
	private Rect mRect;
	
	public ButtonRect()
	{
		mRect = new Rect();
	}
	
	public ButtonRect(float x, float y, float width, float height)
	{
		mRect = new Rect(x, y, width, height);
	}
	
	public Rect Rect
	{
		get { return mRect; }
		set { mRect = value; }
	}
	
	public float x
	{
		get { return mRect.x; }
		set { mRect.x = value;}
	}
	
	public float y
	{
		get { return mRect.y; }
		set { mRect.y = value;}
	}
	
	public float width
	{
		get { return mRect.width; }
		set { mRect.width = value;}
	}
	
	public float height
	{
		get { return mRect.height; }
		set { mRect.height = value;}
	}
}
internal class ButtonConfirmer : MonoBehaviour
{
    private static ButtonRect mCurrentRect;
    private static Rect mStartRect;

    private static float mPulseTime = 0.25f;
    private static float mSizeGrowth = 1.3f;

    private static float mTimer;

    public static void Pulse(ButtonRect Rect)
    {
        // A pulse still running is cut short and its rectangle restored before the new one starts.
        if (mTimer > 0)
        {
            mCurrentRect.x = mStartRect.x;
            mCurrentRect.y = mStartRect.y;
            mCurrentRect.width = mStartRect.width;
            mCurrentRect.height = mStartRect.height;
        }

        mCurrentRect = Rect;
        mStartRect = new Rect(mCurrentRect.x, mCurrentRect.y, mCurrentRect.width, mCurrentRect.height);
        mTimer = mPulseTime;
    }

    void Update()
    {
        if (mTimer > 0 && mCurrentRect != null)
        {
            mTimer -= GlobalData.mDeltaTime;

            if (mTimer <= 0)
            {
                mCurrentRect.x = mStartRect.x;
                mCurrentRect.y = mStartRect.y;
                mCurrentRect.width = mStartRect.width;
                mCurrentRect.height = mStartRect.height;

                mCurrentRect = null;
                return;
            }

            float pulse;

            // The scale climbs from 1 to 1.15 over the first half and falls back to 1 over the
            // second, so the peak is 1.15 at mid-pulse rather than mSizeGrowth.
            if (mTimer > mPulseTime / 2)
                pulse = Mathf.Lerp(mSizeGrowth, 1, mTimer / mPulseTime);
            else
                pulse = Mathf.Lerp(1, mSizeGrowth, mTimer / mPulseTime);

            mCurrentRect.width = mStartRect.width * pulse;
            mCurrentRect.height = mStartRect.height * pulse;

            // Shifting by half the growth keeps the centre fixed: a 100-wide rect at 1.15 becomes
            // 115 wide and moves 7.5 to the left.
            mCurrentRect.x = mStartRect.x - mStartRect.width * (pulse - 1) / 2;
            mCurrentRect.y = mStartRect.y - mStartRect.height * (pulse - 1) / 2;

        }
    }
}
