using UnityEngine;

/// <summary>
/// Music switch.
/// </summary>
[RequireComponent (typeof (AudioSource))]
public class MusicSwitch : MonoBehaviour {
	
	public AudioClip mp; 
	
	/// <summary>
	/// The volume.
	/// </summary>
	private float Music_volume;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		// Defaults to half volume until the key is saved.
		if(!PlayerPrefs.HasKey ("Music_VOL")) {
			Music_volume = 0.5f;
		} else {
			Music_volume = PlayerPrefs.GetFloat ("Music_VOL");
		}
	}
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () {
		audio.loop = true;
		audio.clip = mp;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// Zero volume or the music switched off pauses the music, so it resumes where it left off.
		if(Music_volume != 0.0f && SoundsManager.Musics) {
			if(!audio.isPlaying) {
				audio.Play ();	
			}
		} else {
			if(audio.isPlaying) {
				audio.Pause ();
			}
		}
		
		// Reread every frame so changes to the volume setting apply at once.
		Music_volume = PlayerPrefs.GetFloat ("Music_VOL", Music_volume);
		audio.volume = Music_volume;
	}
}
