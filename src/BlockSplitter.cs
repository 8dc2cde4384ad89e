/*
 * Editor-time tool: ticking Split makes OnDrawGizmos cut every Wall-tagged object into short
 * random-length pieces once, then clear the flag. All walls are moved under a deactivated "Old
 * Walls" holder. Walls at most 4 by 4 are copied unchanged into a "Split Walls" holder, and larger
 * ones are cut by SplitWall into pieces parented there. Clones lose their "(Clone)" suffix so
 * their names match the sources.
 */
using UnityEngine;

public class BlockSplitter : MonoBehaviour
{
	public GameObject mOldWallHolder;
	public bool Split;
	
	private GameObject mCurOldHold;
	private GameObject mCurNewHold;
	
	private GameObject[] mWalls;
	
	void OnDrawGizmos()
	{
		if(!Split)
			return;
		
		mWalls  = GameObject.FindGameObjectsWithTag("Wall");
		
		mCurNewHold = Instantiate(mOldWallHolder, Vector3.zero, Quaternion.identity) as GameObject;
		mCurNewHold.name = "Split Walls";
		
		// mCurNewHold must exist before this call, since small walls are copied straight into it.
		ValidateWalls();
		
		// After ValidateWalls, only the walls too large to copy remain in mWalls.
		for(int i = mWalls.Length - 1; i >= 0; i--)
			SplitWall(i);
		
		// Hides the originals by disabling the holder they were moved into.
		mCurOldHold.active = false;
		
		Transform[] trs = mCurNewHold.transform.GetComponentsInChildren<Transform>();
		
		for(int i = trs.Length - 1; i >= 0; i--)
		{
			trs[i].gameObject.name = trs[i].gameObject.name.Replace("(Clone)", string.Empty);
		}
			
		
		Split = false;
	}
	
	/// <summary>
	/// Rebuilds the array without the entry at index, shrinking it by one. Callers walk from the
	/// end, so the indices still to visit are not shifted.
	/// </summary>
	void RemoveWall(int index)
	{
		GameObject[] tmp = new GameObject[mWalls.Length - 1];
		
		int ti = 0;
		
		for(int i = 0; i < index; i++)
		{
			tmp[ti] = mWalls[i];
			ti++;
		}
		
		for(int i = index + 1; i < mWalls.Length; i++)
		{
			tmp[ti] = mWalls[i];
			ti++;
		}
		
		mWalls = tmp;
	}
	
	void ValidateWalls()
	{
		mCurOldHold = Instantiate(mOldWallHolder, Vector3.zero, Quaternion.identity) as GameObject;
		mCurOldHold.name = "Old Walls";
		
		// Walking backwards lets RemoveWall drop entry i without skipping the next one.
		for(int i = mWalls.Length - 1; i >= 0; i--)
		{
			mWalls[i].transform.parent = mCurOldHold.transform;
			
			if(mWalls[i].transform.localScale.x <= 4 && mWalls[i].transform.localScale.y <= 4)
			{
				GameObject tg = Instantiate(mWalls[i], mWalls[i].transform.position, mWalls[i].transform.rotation) as GameObject;
				tg.transform.parent = mCurNewHold.transform;
				tg.name = tg.name.Replace("(Clone)", string.Empty);
				mWalls[i].active = false;
				
				RemoveWall(i);
			}else
				mWalls[i].active = false;
		}
	}
	
	/// <summary>
	/// Cuts along the wall's own x when it is over 4, otherwise along its y; pieces keep its rotation.
	/// Pieces have random whole lengths of 1..4, and the last is trimmed to fit: a length of 10 might
	/// give 4, 3, 3.
	/// </summary>
	void SplitWall(int index)
	{
		bool splitOnX = mWalls[index].transform.localScale.x > 4;
		
		bool Reached = false;
		
		float curv = 0;
		
		Vector3 dir = mWalls[index].transform.rotation * (splitOnX ? Vector3.right * mWalls[index].transform.localScale.x : Vector3.up * mWalls[index].transform.localScale.y);
		
		// start is one end of the wall along the cut axis, and each piece is centred at curv +
		// due/2 along dir from there.
		Vector3 start = mWalls[index].transform.position - dir / 2;
		float target = dir.magnitude;
		
		while(!Reached)
		{
			GameObject g = Instantiate(mWalls[index], mWalls[index].transform.position, mWalls[index].transform.rotation) as GameObject;
			g.active = true;
			
			float due = Random.Range(1, 5);
			
			if(curv + due > target)
			{
				due = target - curv;
				Reached = true;
			}
			
			g.transform.localScale = new Vector3(splitOnX ? due : g.transform.localScale.x,
					splitOnX ? g.transform.localScale.y : due,
					g.transform.localScale.z);
			
			g.transform.position = start + 
						dir.normalized * curv + 
						dir.normalized * due / 2;
			
			curv += due;
			
			g.name = g.name.Replace("(Clone)", string.Empty);
			
			g.transform.parent = mCurNewHold.transform;
			
			// Ends the loop when the pieces exactly fill the length, not only when the last piece
			// is trimmed.
			if(curv >= target) Reached = true;
		}
	}
}
