/*
 * Loads the saved sound-effect volume and language from PlayerPrefs when the object wakes, lets
 * the player change both through immediate-mode GUI controls, and writes them back only when APPLY
 * is pressed. Awake fills the volume, language and LanguageArrayIndex fields, which OnGUI then
 * edits every frame; PlaySound sends a clip through the assigned AudioSource.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	public float volume;
	public AudioClip derp;
	public string language;
	int  LanguageArrayIndex;

	public AudioSource source;
	public AudioClip[] clipArray;
	public GUISkin HUD_Exit_Skin;

	string[] LanguageArray = {"English","Polish","Russian","German","French","Spanish","Japanese","Chinese"};



	void Awake () {
		volume = PlayerPrefs.GetFloat ("SFX_VOL");
		language = PlayerPrefs.GetString ("language");

		if (language == string.Empty)
		{
			// A missing key reads as an empty string, so the first launch falls back to the OS
			// language name and stores it.
			language = Application.systemLanguage.ToString();
			PlayerPrefs.SetString ("language",language);
		}

		// If the name matches no entry, LanguageArrayIndex keeps its default 0 while language
		// keeps the unmatched name, so the first NEXT press shows Polish.
		for (int i = 0; i < LanguageArray.Length; i++)
		{
			if (language == LanguageArray[i])
			{
				LanguageArrayIndex = i;
			}
		}
		

		// GetFloat returned 0 for the missing key, so a first run is raised to half volume here.
		if (!PlayerPrefs.HasKey ("SFX_VOL")) {
			volume = 0.5f;
		}
	}
	
		void Update () {
	
		}
	
		public void OnGUI()
	{


		// Picked anew on each OnGUI call; the int overload of Range excludes the upper bound.
		int sampleIndex = UnityEngine.Random.Range (0, clipArray.Length); 
		
		volume = GUI.HorizontalSlider (new Rect (25, 150, Screen.height*.3f, 10), volume, 0.0f, 1.0f);

		// PLAY SOUND
		if (GUI.Button (new Rect (200, 100, 100, 100), "Play random\nsound")) {
			PlaySound (clipArray [sampleIndex], source, volume, false);
			Debug.Log (PlayerPrefs.HasKey ("SFX_VOL"));
		}


		//LANGUAGE CHOOSER
		if (GUI.Button (new Rect (310, 100, 100, 100),"PREV")) {
			LanguageArrayIndex--;
			if (LanguageArrayIndex < 0)
			{
				// 7 is the last of the eight LanguageArray entries.
				LanguageArrayIndex = 7;
			}
			language = LanguageArray[LanguageArrayIndex];
		}
		
		GUI.Button (new Rect (420, 100, 100, 100), language);
		
		if (GUI.Button (new Rect (530, 100, 100, 100),"NEXT")) {
			LanguageArrayIndex++;
			if (LanguageArrayIndex >= LanguageArray.Length)
			{
				LanguageArrayIndex = 0;
			}
			language = LanguageArray[LanguageArrayIndex];		}



		//SAVING
		if (GUI.Button (new Rect (200, 210, 100, 100), "APPLY")) {
			SaveVolume (volume);
			SaveLanguage (language);
		}

		// DELETION SAVE
		if (GUI.Button (new Rect (310, 210, 100, 100), "DELETE")) {
			// Only the stored keys are removed; the fields in memory keep their values until the
			// next Awake.
			PlayerPrefs.DeleteKey ("language");
			PlayerPrefs.DeleteKey ("SFX_VOL");
		}
	}

	public void PlaySound(AudioClip theClip, AudioSource source, float volume, bool loop) {
		source.clip = theClip;
		source.volume = volume;
		source.loop = loop;
		source.Play();
	}

	public void SaveVolume(float volume) {
		PlayerPrefs.SetFloat ("SFX_VOL",volume);
	}

	public void SaveLanguage(string language) {
		PlayerPrefs.SetString ("language",language);
	}

}
