/*
 * Sets up level audio and frame-rate settings and drives the music loop from level events. Awake
 * moves children tagged camerabackground under the main camera at the background depth and loads
 * volumes and the frame-rate value from PlayerPrefs, using defaults when keys are absent. Start
 * subscribes to the level events, and Update plays the looping clip only while the status is
 * NextLevel or Checkpoint, re-reading the music volume every frame. Completion and failure stop
 * the loop and play a sound through the Audio component; OnFinish removes all four subscriptions.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PackManager : MonoBehaviour
{
	public AudioClip mp;
	public static PackManager Instance;
	public bool blockMusic = true;
	public Texture defTex;
	
	private float SFX_volume;
	private float Music_volume;
	private int VSync;
	
	// Awake is called when the script instance is being loaded.
	private void Awake()
	{
		Instance = this;
		
		// Walks backwards because reparenting removes a child from this transform and shifts the
		// later indices.
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			Transform child = transform.GetChild(i);
			if(child.tag == "camerabackground")
			{
				child.parent = Camera.main.transform;
				Vector3 pos = child.parent.position;
				pos.z = GamePreferences.BACKGROUND_Z_POS;
				child.transform.position = pos;
			}
		}

		if(!PlayerPrefs.HasKey("SFX_VOL"))
		{
			SFX_volume = 0.5f;
		}else
		{
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}
		
		
		if(!PlayerPrefs.HasKey("Music_VOL"))
		{
			Music_volume = 0.5f;
		}else
		{
			Music_volume = PlayerPrefs.GetFloat("Music_VOL");
		}
		
		if(!PlayerPrefs.HasKey("VSync"))
		{
			VSync = 60;
			PlayerPrefs.SetInt("VSync", VSync);
		}else
		{
			VSync = PlayerPrefs.GetInt("VSync");
		}
		
		Application.targetFrameRate = VSync;
		
		// Only a stored value of exactly 60 turns vSync on; any other value, such as 30, leaves it
		// off so targetFrameRate alone caps the rate.
		if(VSync == 60)
		{
			QualitySettings.vSyncCount = 1;
		}else
		{
			QualitySettings.vSyncCount = 0;
		}				
	}
	
	// Start is called just before any of the Update methods is called the first time.
	private void Start()
	{
		LevelEventManager.OnLevelComplete += OnComplete;
		LevelEventManager.OnLevelFail += OnFail;
		LevelEventManager.OnLevelFinish += OnFinish;
		LevelEventManager.OnCheckpoint += OnCheckpoint;
		
		audio.loop = true;
		audio.clip = mp;
		
		GameObject leaves = GameObject.Find("ForestLeaves");
		
		// Devices reporting under 300 MB of system memory get ForestLeaves and its children
		// deactivated.
		if(SystemInfo.systemMemorySize<300)
		{
			leaves.SetActiveRecursively(false);
		}
	}
	
	private void Update()
	{
		// Music resumes only in play states; a zero volume or the music switched off pauses rather
		// than stops, keeping the clip position.
		if(Music_volume!=0 && SoundsManager.Musics)
		{
			if(!audio.isPlaying)
			{
				if(LevelEventManager.LevelStatus==LevelStatus.NextLevel || LevelEventManager.LevelStatus==LevelStatus.Checkpoint)
				{
					audio.Play();
				}
			}
		}
		else if(audio.isPlaying)
		{
			audio.Pause();
		}
	
	
		Music_volume = PlayerPrefs.GetFloat("Music_VOL", Music_volume);
		
		if(LevelEventManager.LevelStatus==LevelStatus.NextLevel || LevelEventManager.LevelStatus==LevelStatus.Checkpoint)
		{
			audio.volume = blockMusic ? 0 : Music_volume;
		}else
		{
			audio.volume = SFX_volume;
		}
	}
	
	protected void OnComplete()
	{
		playEnd(true);
		
		SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
		
		// Clip index 0 plays on completion and 1 on failure; with SFX at 0.5 the volume passed is
		// 2.5.
		GetComponent<Audio>().play(0, SFX_volume * 5.0f) ;
	}
		
	protected void OnFail()
	{
		playEnd(false);
		
		SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
		
		GetComponent<Audio>().play(1, SFX_volume * 5.0f);
	}
	
	protected void OnCheckpoint()
	{
		audio.loop = true;
		audio.clip = mp;
	}
	
	protected void playEnd(bool pass)
	{
		if(audio.isPlaying)
		{
			audio.Stop();
		}
		audio.loop = false;
	}
	
	protected void OnFinish()
	{
		LevelEventManager.OnLevelComplete -= OnComplete;
		LevelEventManager.OnLevelFail -= OnFail;
		LevelEventManager.OnCheckpoint -= OnCheckpoint;
		LevelEventManager.OnLevelFinish -= OnFinish;
	}
}
