/*
 * Camera follow for an orthographic camera: it smooth-damps toward the target in XY, clamped so
 * the view stays inside the min/max bounds, and keeps z at -10. The static Shake lets other code
 * jolt whichever camera runs this. OnDrawGizmos can derive the bounds from Wall positions in the
 * editor.
 */
using UnityEngine;

public class CappedFollow2D : MonoBehaviour 
{
	public Transform target;
	public float smoothTime = 0.3f;
	
	public float minX, maxX, minY, maxY;
	
	public bool AutomaticlySetEdges;
	
	private Vector2 velocity;
	
	private bool mInitiated;
	
	private Transform mTransform;
	
	void Start() 
	{
		mTransform = transform;
		// Bounds are given for the view's edges, and moving each inward by half the view size
		// turns them into limits for the camera centre. With orthographicSize 5 and aspect 1.6,
		// minX grows by 8.
		minX += GetComponent<Camera>().orthographicSize * GetComponent<Camera>().aspect;
		maxX -= GetComponent<Camera>().orthographicSize * GetComponent<Camera>().aspect;
		minY += GetComponent<Camera>().orthographicSize;
		maxY -= GetComponent<Camera>().orthographicSize;
		
		mShakeTime = 0;
	}
	
	private static float mShakeTime, mForce;
	
	private Vector3 mPreShake = Vector3.zero;
	
	void Update() 
	{
		// The first Update snaps to the player, even when paused, so the level does not open with
		// a slide.
		if(!mInitiated)
		{
			Vector3 tmp = BallHandler.PlayerPos;
			tmp.z = -10;
			
			tmp.x = Mathf.Clamp(tmp.x, minX, maxX);
			tmp.y = Mathf.Clamp(tmp.y, minY, maxY);
			
			mTransform.position = tmp;
			
			mInitiated = true;
		}
		
		if(GlobalData.IsPaused)
			return;
		
		// Undoes last frame's shake offset first, so SmoothDamp works from the unshaken position.
		if(mPreShake != Vector3.zero)
		{
			mTransform.position = mPreShake;
			
			mPreShake = Vector3.zero;
		}
			
		Vector3 position = Vector3.zero;
		position.x = Mathf.SmoothDamp(mTransform.position.x, Mathf.Clamp(target.position.x, minX, maxX), ref velocity.x, smoothTime);
		position.y = Mathf.SmoothDamp(mTransform.position.y, Mathf.Clamp(target.position.y, minY, maxY), ref velocity.y, smoothTime);
		position.z = -10;
		mTransform.position = position;
		
		if(mShakeTime > 0)
		{
			mShakeTime -= Time.deltaTime;
			
			mPreShake = mTransform.position;
			
			mTransform.position += new Vector3(Random.Range(-1f,1f), Random.Range(-1f,1f), 0) * mForce;
		}
	}
	
	public static void Shake(float force)
	{
		mShakeTime = 0.5f;
		
		// An impact of 3 gives up to 0.1 units of offset per axis for half a second.
		force /= 30f;
		
		mForce = force;
	}
	
	void OnDrawGizmos()
	{
		if(!AutomaticlySetEdges)
			return;
		
		// Starting from 0 means the derived bounds always include the origin, and each bound is
		// then inset by 0.5.
		minX = minY = maxX = maxY = 0;
		
		GameObject[] gs = GameObject.FindGameObjectsWithTag("Wall");
		
		for(int i = gs.Length - 1; i >= 0; i--)
		{
			Vector3 tmp = gs[i].transform.position;
			
			if(tmp.x < minX)
				minX = tmp.x;
			
			else if(tmp.x > maxX)
				maxX = tmp.x;
			
			if(tmp.y < minY)
				minY = tmp.y;
			
			else if(tmp.y > maxY)
				maxY = tmp.y;
		}
		
		minX += 0.5f;
		maxX -= 0.5f;
		minY += 0.5f;
		maxY -= 0.5f;
		AutomaticlySetEdges = false;
	}
}
