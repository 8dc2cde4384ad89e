/*
 * Editor-time decorator: ticking Boesinate makes OnDrawGizmos find the colliders inside this
 * object's sphere. It keeps only Wall-tagged ones wider than mIgnoreLessThanX, other than its own,
 * and scatters random mTop prefabs along each wall's top edge and mBot prefabs along its bottom.
 * All spawned pieces go under one new instance of mHolder, and the flag clears itself so the tool
 * runs once.
 */
using UnityEngine;

public class Boeser : MonoBehaviour
{
	public GameObject mHolder;

	public GameObject[] mTop, mBot;

	public float mBoesFrequency = 1, mRandomOffset = 0.15f, mIgnoreLessThanX = 1.5f;

	public bool Boesinate;

	private GameObject mCurHolder;

	private Collider[] mHits;
	
	void OnDrawGizmos()
	{
		if(!Boesinate)
			return;
		
		// The sphere radius is half this object's x scale.
		mHits = Physics.OverlapSphere(transform.position, transform.localScale.x / 2);
		
		ValidateCols();
		
		mCurHolder = Instantiate(mHolder, Vector3.zero, Quaternion.identity) as GameObject;
		
		// Walks from the end so that RemoveCol shrinking the array leaves the indices still to
		// visit unchanged.
		for(int i = mHits.Length - 1; i >= 0; i--)
		{
			PlaceBoes(i);
			RemoveCol(i);
		}
		
		Boesinate = false;
	}
	
	
	
	void RemoveCol(int index)
	{
		Collider[] tmp = new Collider[mHits.Length - 1];
		
		int ti = 0;
		
		for(int i = 0; i < index; i++)
		{
			tmp[ti] = mHits[i];
			ti++;
		}
		
		for(int i = index + 1; i < mHits.Length; i++)
		{
			tmp[ti] = mHits[i];
			ti++;
		}
		
		mHits = tmp;
	}
	
	void ValidateCols()
	{
		for(int i = mHits.Length - 1; i >= 0; i--)
		{
			if(mHits[i].transform.localScale.x <= mIgnoreLessThanX ||
				mHits[i] == collider || mHits[i].tag != "Wall")
				RemoveCol(i);
		}
	}
	
	void PlaceBoes(int index)
	{
		Collider col = mHits[index];
		
		Vector3 offset = Vector3.left * (col.transform.localScale.x / 2);
		Vector3 yOffset = Vector3.up * (col.transform.localScale.y / 2);
		
		// s is the width divided by mBoesFrequency, rounded down, and positions are one unit apart
		// from the left edge. A 4-wide wall with frequency 1 gets 4 pieces behind the top edge, 3
		// in front between them and 4 behind the bottom edge, each jittered by up to mRandomOffset
		// along x.
		int s = (int)(col.transform.localScale.x / mBoesFrequency);
		
		for(int i = 0; i < s; i++)
		{
			Vector3 pos = col.transform.position + offset + yOffset + Vector3.right * (i + 0.5f) + Vector3.back * 0.5f
				+ Vector3.right * Random.Range(-mRandomOffset, mRandomOffset);
			Place(col, pos, true);
		}

		for(int i = 0; i < s - 1; i++)
		{
			Vector3 pos = col.transform.position + offset + yOffset + Vector3.right * (i + 1f) + Vector3.forward * 0.5f
				+ Vector3.right * Random.Range(-mRandomOffset, mRandomOffset);
			Place(col, pos, true);
		}
		
		for(int i = 0; i < s; i++)
		{
			Vector3 pos = col.transform.position + offset - yOffset + Vector3.right * (i + 0.5f) + Vector3.back * 0.5f
				+ Vector3.right * Random.Range(-mRandomOffset, mRandomOffset);
			Place(col, pos, false);
		}
		
	
	}
	
	/// <summary>
	/// A position is skipped when another Wall collider lies within 0.5 of it, so no decoration is
	/// placed where walls meet.
	/// </summary>
	void Place(Collider par, Vector3 pos, bool top)
	{
		Collider[] tg = Physics.OverlapSphere(pos, 0.5f);
		
		bool flag = false;
		
		for(int i = 0; i < tg.Length; i++)
		{
			if(tg[i] != par && tg[i].tag == "Wall")
			{
				flag = true;
				break;
			}
		}
		
		if(flag)
			return;
		
		GameObject tmp = Instantiate(!top ? mBot[Random.Range(0, mBot.Length)] : mTop[Random.Range(0, mTop.Length)], pos, Quaternion.identity) as GameObject;
		tmp.transform.parent = mCurHolder.transform;
	}
}
