/*
 * Builds a set of background quads at fixed depths behind this object, all drawn by one
 * SpriteManager made from a prefab. Awake sorts the depth indices from nearest to farthest, then
 * adds the backgrounds farthest first. AddBackground places each one and cuts its image from a
 * shared texture atlas. When high quality is off, only the nearest background is built, with the
 * low-quality material and slightly larger sizes.
 */
using UnityEngine;

public class Backgrounds : MonoBehaviour {
	
	public int mNumOfBackgrounds = 4;
	protected SpriteManager mManager;
	public Material mLQ;
	
	public SpriteManager mSpriteManagerPrefab;
	public GameObject mEmptyObject;
	
	public float[] mDistances;
	public Vector2[] mSizes;
	
	protected GameObject[] mGameObjects;
	
	// Use this for initialization
	void Awake () 
	{
		mManager = (Instantiate(mSpriteManagerPrefab.gameObject) as GameObject).GetComponent<SpriteManager>();
		
		if(!GlobalData.HQEnabled)
		{
			// In low quality the manager is pushed 3 units further along z, and its material is
			// replaced in both the manager and its renderer.
			mManager.transform.position += Vector3.forward * 3;
			mManager.material = mLQ;
			mManager.GetComponent<MeshRenderer>().material = mLQ;
		}

		mGameObjects = new GameObject[mNumOfBackgrounds];
	
		float[] distances = new float[mDistances.Length];
		for(int i = 0; i < mDistances.Length; i++)
		{
			distances[i] = mDistances[i];
		}
		
		// Selection sort into order, nearest first: the chosen entry is set to 9001 so it is not
		// picked again, and then every entry is copied back from distances. For {5, 2, 8} this
		// gives {1, 0, 2}.
		int[] order = new int[mDistances.Length];
		for(int i = 0; i < mDistances.Length; i++)
		{
			int shortest = 0;
			for(int j = 0; j < mDistances.Length; j++)
			{
				if(mDistances[j] < mDistances[shortest])
					shortest = j;
			}
			order[i] = shortest;
			mDistances[shortest] = 9001;
		}
		for(int i = 0; i < mDistances.Length; i++)
		{
			mDistances[i] = distances[i];
		}
		
		for(int i = (GlobalData.HQEnabled ? mNumOfBackgrounds : 1) - 1; i >= 0; i--)
		{
			AddBackground(order[i]);
		}
	}
	
	private void AddBackground(int i)
	{
		// The atlas holds 512-pixel tiles in two columns, inset by 2 pixels on each side. For i =
		// 3: x = 514, y = 1022, and the size is 508 by 508.
		mGameObjects[i] = Instantiate(mEmptyObject, 
			transform.position + Vector3.forward * mDistances[i], 
			Quaternion.identity) as GameObject;

			
		int textureSize = 512;
		mManager.AddSprite(mGameObjects[i], 
			mSizes[i].x + (GlobalData.HQEnabled ? 0 : 2), 
			mSizes[i].y + (GlobalData.HQEnabled ? 0 : 3), 
			(i % 2)*textureSize + 2, (i/2 + 1)*textureSize - 2, textureSize - 4, textureSize - 4);
	}
}
