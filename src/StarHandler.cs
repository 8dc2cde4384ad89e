/*
 * Tracks the stars collected in the current level through static state, so Star can report without
 * holding a reference. Initiate builds three GUI star icons under the main camera and replays
 * stars recorded at a checkpoint. ReportStar fills the next icon, SaveStars keeps the best count
 * per level in PlayerPrefs, and ReachCheckpoint records which stars are gone. Because mTakenStars
 * is static, it persists across scene loads until SaveStars or LevelCleared empties it.
 */
using UnityEngine;

public class StarHandler : MonoBehaviour 
{
	public Star[] mStars;
	public GameObject mGUIStarPrefab;
	public Material mTakenStar;
	public AudioClip[] mTakenSFX;
	private static AudioClip[] TakenSFX;
	public static int mStarsTaken = 0;
	private static Material mTakenStarMaterial;
	private static GameObject[] mGUIStars;
	private static StarHandler mLocal;
	public static int[] mTakenStars = new int[0];
	private static AudioSource mAudio;
	
	void Start () 
	{
		Initiate();
	}
	
	private bool mInitiated = false;
	void Update () 
	{
		// Start already calls Initiate, so this runs only if that call did not reach its end.
		if(!mInitiated)
			Initiate();
	}
	
	void Initiate()
	{
		mLocal = this;
		mStarsTaken = 0;
		mAudio = audio;
		TakenSFX = mTakenSFX;
		mGUIStars = new GameObject[3];
		for(int i = 0; i < mGUIStars.Length; i++)
		{
			mGUIStars[i] = Instantiate(mGUIStarPrefab) as GameObject;
			// Icons sit at x 0.4, 0.5 and 0.6, with the middle one raised from 0.05 to 0.075.
			mGUIStars[i].GetComponent<InGameGUITexture>().mScreenPos = new Vector3(0.4f + 0.1f * i, 0.05f + ((i!=1) ? 0 : 0.025f), 8);
			mGUIStars[i].transform.parent = Camera.main.transform;
		}
		mTakenStarMaterial = mTakenStar;
		LoadLevelStats(mStars.Length);
		mInitiated = true;
	}
	
	private static void LoadLevelStats(int total)
	{
		PlayerPrefs.SetInt(Application.loadedLevelName + "_stars_total", total);
		if(!PlayerPrefs.HasKey(Application.loadedLevelName + "_stars_taken"))
			PlayerPrefs.SetInt(Application.loadedLevelName + "_stars_taken", 0);
		mStarsTaken = 0;
		if(mTakenStars.Length > 0)
		{
			for(int i = 0; i < mTakenStars.Length; i++)
			{
				// Each stored index hides that star and fills the next icon, so mStarsTaken ends
				// equal to the checkpoint count.
				mLocal.mStars[mTakenStars[i]].gameObject.SetActiveRecursively(false);
				mGUIStars[mStarsTaken].renderer.material = mTakenStarMaterial;
				mStarsTaken++;
			}
		}
	}
	
	public static void ReportStar()
	{
		mGUIStars[mStarsTaken].renderer.material = mTakenStarMaterial;
		mGUIStars[mStarsTaken].transform.GetChild(0).gameObject.particleEmitter.Emit();
		if(GlobalData.SFXEnabled)
			mAudio.PlayOneShot(TakenSFX[mStarsTaken], 0.35f);
		mStarsTaken++;
	}
	
	public static void SaveStars()
	{
		if(mStarsTaken > PlayerPrefs.GetInt(Application.loadedLevelName + "_stars_taken"))
			PlayerPrefs.SetInt(Application.loadedLevelName + "_stars_taken", mStarsTaken);
		AchievementSystem.CheckCrystals();
		mTakenStars = new int[0];
	}
	
	public static int ReachCheckpoint()
	{
		// Example: with three stars where stars 0 and 2 are inactive, mTakenStars becomes {0, 2};
		// indices follow array order, not pickup order.
		mTakenStars = new int[mStarsTaken];
		int index = 0;
		for(int i = 0; i < mLocal.mStars.Length; i++)
		{
			if(!mLocal.mStars[i].gameObject.active)
			{
				mTakenStars[index] = i;
				index++;
			}
		}
		return mStarsTaken;
	}
	
	public static void LevelCleared()
	{
		mTakenStars = new int[0];
		mStarsTaken = 0;
	}
}
