/*
 * Converts inspector frame cell values into pixel coordinates, registers a sprite with a
 * SpriteManager, and hides or shows that sprite as this object is disabled or enabled.
 */
using UnityEngine;

public class StaticSprite : MonoBehaviour 
{
	public int mFrameX, mFrameY, mFrameWidth, mFrameHeight, mDepth;
	private Sprite mSprite;
	public float mScaleX = 1f, mScaleY = 1f;
	
	void Start () 
	{
		SpriteAdder.Add(this);
	}
	
	public void SetSprite(SpriteManager manager)
	{
		// The frame fields are rewritten in place as pixel values. For example, cell 0,0 at 64 by
		// 64 gives x 0, y 65 and width 63, which are passed to AddSprite as x 1 and width 62.
		mFrameWidth -= (mFrameX != 0 && mFrameX != 10) ? 0 : (mFrameWidth != 128 && mFrameWidth != 256) ? 1 : 2;
		mFrameY++;
		mFrameY *= 64;
		mFrameY = Mathf.Min(mFrameY + 1, 2048);
		mFrameX *= 64;
		mFrameX = Mathf.Max(mFrameX - ((mFrameWidth != 128) ? 1 : 2), 0);
		mScaleX *= 64f / mFrameWidth;
		mScaleY *= 64f / mFrameHeight;
		mSprite = manager.AddSprite(gameObject, (Mathf.Ceil(mFrameWidth/64f) * mScaleX), (mFrameHeight/64f * mScaleY), mFrameX + 1, mFrameY, mFrameWidth - 1, mFrameHeight, true);
		// OnEnable runs before Start, while mSprite is still null, so visibility is synced here
		// once the sprite exists.
		if(gameObject.active)
			OnEnable();
		else
			OnDisable();
	}
	
	void OnDisable()
	{
		if(mSprite != null)
		{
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
	
	void OnDrawGizmos()
	{
	}
}
