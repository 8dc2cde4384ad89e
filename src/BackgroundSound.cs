using UnityEngine;

/// <summary>
/// Plays randomly chosen music with pauses between tracks, and continuous ambience. One mood object
/// is kept across scene loads in mInstance.
/// </summary>
public class BackgroundSound : MonoBehaviour
{
	public AudioSource mMusicSource;
	public AudioSource mAmbSource;
	public AudioClip[] mMusic;
	public AudioClip[] mAmbience;
	public Vector2 mMusicRate;
	
	private float mTimeToMusic = 3f;
	private int mPrevMusic = -1;
	private int mPrevAmb = -1;
	private bool mLastPlayStatus;
	
	private static GameObject mInstance;
	
	void OnLevelWasLoaded(int level)
	{
        if (!GlobalData.MusicEnabled)
        {
            Destroy(this.gameObject);
            return;
        } // End of if
        
		// The main menu drops the persistent mood. Loading screens leave it running.
		if(Application.loadedLevelName.Contains("MainMenu"))
		{
			if(mInstance != null)
			{
				Destroy(mInstance);
			} // End of if
			return;
		} // End of if
		
		if(Application.loadedLevelName.Contains("LoadingScreen")) return;
		
		// These tags mark objects already handled. The carried-over instance must not process its
		// own load again.
		if(this.gameObject.tag == "LOL" || this.gameObject.tag == "CurrentMood") return;
		
		GameObject newMusic = GameObject.FindGameObjectWithTag("MoodSound");
		
		if(newMusic != null)
		{
			// Retag first so FindGameObjectWithTag won't return this object again.
			newMusic.tag = "LOL";
			
			if(mInstance == null)
			{
				mInstance = newMusic;
				DontDestroyOnLoad(mInstance);
				mInstance.tag = "CurrentMood";
				return;
			} // End of if
			
			// The same name as the current mood means the new copy is dropped and the playing
			// track continues.
			if(newMusic.name == mInstance.name)
			{
				Destroy(newMusic);
			}
			else
			{
				GameObject tempMusic2 = mInstance;
				mInstance = newMusic;
				DontDestroyOnLoad(mInstance);
				mInstance.tag = "CurrentMood";
				Destroy(tempMusic2);
			} // End of if
		}
		else
		{
			if(mInstance != null)
			{
				Destroy(mInstance);
			} // End of if
		} // End of if
	} // End of OnLevelWasLoaded
	
	void Start()
	{
        if (!GlobalData.MusicEnabled)
        {
            // Destroy takes effect at the end of the frame, so the rest of Start still runs.
            Destroy(this.gameObject);
        } // End of if
        
		mMusicSource.loop = false;
		mAmbSource.loop = false;
		
		PlayMusic();
		PlayAmbience();
	} // End of Start
	
	void FixedUpdate()
	{
		// With no music clips, ambience stops being updated too.
		if(mMusic.Length == 0) return;
        
        if (!GlobalData.MusicEnabled)
        {
            Destroy(this.gameObject);
        } // End of if
			  
		MusicUpdate();	
		AmbienceUpdate();
	}
	
	void MusicUpdate()
	{
		if(mMusicSource.isPlaying)
		{
			mLastPlayStatus = true;
			return;
		} // End of if
		
		// On the first update after playback stops, pick a pause between mMusicRate.x and y. (10,
		// 30) waits 10 to 30 seconds.
		if(mLastPlayStatus) mTimeToMusic = Random.Range(mMusicRate.x, mMusicRate.y);
		
		mLastPlayStatus = false;
		
		// A pause of zero or less never counts down, so music stays off.
		if(mTimeToMusic > 0f)
		{
			mTimeToMusic -= Time.deltaTime;
			
			if(mTimeToMusic <= 0f)
			{
				PlayMusic();
			} // End of if
		} // End of if
	} // End of MusicUpdate
	
	void AmbienceUpdate()
	{
		if(!mAmbSource.isPlaying)
		{
			PlayAmbience();
		} // End of if
	} // End of AmbienceUpdate
	
	
	void PlayMusic()
	{
		int i = -1;
		
		if(mMusic.Length == 1)
		{
			i = 0;
		}
		else if(mMusic.Length == 0)
		{
			i = -1;
		}
		else
		{
			// The integer Random.Range excludes its upper bound. Rerolling until the index differs
			// means two or more clips never repeat back to back.
			while(i < 0 || i == mPrevMusic)
			{
				i = Random.Range(0, mMusic.Length);
			} // End of while
		} // End of if
		
		if(i == -1) return;
		
		mPrevMusic = i;
		
		mMusicSource.clip = mMusic[i];
		mMusicSource.Play();
	} // End of PlayMusic
	
	void PlayAmbience()
	{
		int i = -1;
		
		if(mAmbience.Length == 1)
		{
			i = 0;
		}
		else if(mAmbience.Length == 0)
		{
			i = -1;
		}
		else
		{
			while(i < 0 || i == mPrevAmb)
			{
				i = Random.Range(0, mAmbience.Length);
			} // End of while
		} // End of if
		
		if(i == -1) return;
		
		mPrevAmb = i;
		
		mAmbSource.clip = mAmbience[i];
		mAmbSource.Play();
	} // End of PlayAmbience
} // End of Script
