/*
 * Collects StaticSprite objects in a static slot array. On the first Update, it makes three
 * SpriteManagers and attaches each collected sprite to the manager given by its mDepth. Manager 0
 * sits 0.51 nearer to the camera on layer 8, and managers 1 and 2 sit 0.51 and 1.02 further away.
 * Sprites must call Add before that first Update to be attached.
 */
using UnityEngine;

public class SpriteAdder : MonoBehaviour 
{
	public GameObject mSpriteManagerPrefab;
	
	public int mNumberOfSprites = 1000;
	
	static SpriteManager[] mSpriteManager;
	static StaticSprite[] mSprites;
	static int mNextSlot;
	static float mDepthOffset = 0.51f;

	bool mInitiated = false;
	
	// Use this for initialization
	void Awake () 
	{
		// When the array from an earlier scene is the same size, it is emptied and its sprites
		// destroyed. Otherwise a new array is made.
		if(mSprites == null)
			mSprites = new StaticSprite[mNumberOfSprites];
		else if(mSprites.Length == mNumberOfSprites)
		{
			for(int i = 0; i < mSprites.Length; i++)
			{
				Object.Destroy(mSprites[i]);
				mSprites[i] = null;
			}
		}
		else
			mSprites = new StaticSprite[mNumberOfSprites];
	}
	
	void Update()
	{
		if(mInitiated)
			return;
					
		mSpriteManager = new SpriteManager[3];
		
		mSpriteManager[2] = (Instantiate(mSpriteManagerPrefab) as GameObject).GetComponent<SpriteManager>();
		
		mSpriteManager[1] = (Instantiate(mSpriteManagerPrefab) as GameObject).GetComponent<SpriteManager>();
		
		mSpriteManager[0] = (Instantiate(mSpriteManagerPrefab) as GameObject).GetComponent<SpriteManager>();
		
		
		mSpriteManager[0].transform.position += Vector3.back * mDepthOffset;
		mSpriteManager[1].transform.position += Vector3.forward * mDepthOffset;
		mSpriteManager[2].transform.position += Vector3.forward * 2 * mDepthOffset;
		mSpriteManager[0].gameObject.layer = 8;

		CreateAll();
		
		mNextSlot = 0;
		// After attaching, the array is replaced with an empty one of 512 slots, and any later Add
		// writes into it.
		mSprites = new StaticSprite[512];
		mInitiated = true;
	}
	
	public static void Add(StaticSprite boes)
	{
		// The array works as a ring: once it is full, mNextSlot wraps to 0 and the oldest entries
		// are overwritten.
		mSprites[mNextSlot] = boes;
		mNextSlot++;
		if(mNextSlot >= mSprites.Length)
			mNextSlot = 0;
	}
	
	public void CreateAll()
	{
		mNextSlot = 0;
		// mNumberOfSprites is reused as a count of the sprites attached.
		mNumberOfSprites = 0;
		for(int i = 0; i < mSprites.Length; i++)
		{
			if(mSprites[i] == null)
				continue;
				
			mSprites[i].SetSprite(mSpriteManager[mSprites[i].mDepth]);
			mNumberOfSprites++;
		}
	}
}
