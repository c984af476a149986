/*
 * Writes default settings to PlayerPrefs for each key not yet stored, keeps stored values, sets
 * the cursor, and applies frame rate and vsync. Only VSync is read back; the other fields just
 * hold the defaults they write.
 */
using UnityEngine;

public class Initializer : MonoBehaviour {
	
	private float SFX_volume;
	private float Music_volume;
	private string language;
	private float DialogueSpeed;
	private int VSync;
	private int EdgeCamera;
	private int SmoothCamera;
	private int Tutorials_switch;
	
	public Texture2D cursorTex;
	
	private static KeyCode[] PowerDefaultKeys = {KeyCode.Q, KeyCode.W, KeyCode.E, KeyCode.R};
	private static KeyCode[] ItemDefaultKeys = {KeyCode.Alpha1, KeyCode.Alpha2};  
	
	private void Awake () {
		
		// The hotspot is the texture's top-left corner.
		Cursor.SetCursor(cursorTex, Vector2.zero, CursorMode.Auto);
		if(!PlayerPrefs.HasKey("SFX_VOL"))
		{
			SFX_volume = .5f;
			PlayerPrefs.SetFloat("SFX_VOL", SFX_volume);
		}
		if(!PlayerPrefs.HasKey("Music_VOL"))
		{
			Music_volume = .5f;
			PlayerPrefs.SetFloat("Music_VOL", Music_volume);
		}
		
		// Stores the system language's enum name, such as English.
		if(language==string.Empty || !PlayerPrefs.HasKey("language"))
		{
			language = Application.systemLanguage.ToString();
			PlayerPrefs.SetString("language", language);
		}
		
		if(!PlayerPrefs.HasKey("DIAL_SPEED"))
		{
			DialogueSpeed = .2f;
			PlayerPrefs.SetFloat("DIAL_SPEED", DialogueSpeed);
		}
		
		
		if(!PlayerPrefs.HasKey("Edge_Camera"))
		{
			EdgeCamera = 1;
			PlayerPrefs.SetInt("Edge_Camera", EdgeCamera);
		}
		
		if(!PlayerPrefs.HasKey("Tutorials_Switch"))
		{
			Tutorials_switch = 1;
			PlayerPrefs.SetInt("Tutorials_Switch", Tutorials_switch);
		}
		
		if(!PlayerPrefs.HasKey("VSync"))
		{
			VSync = 60;	
			PlayerPrefs.SetInt("VSync", VSync);	
		}
		else
		{
			VSync = PlayerPrefs.GetInt("VSync");	
		}
		
		
		if(!PlayerPrefs.HasKey("Smooth_Camera"))
		{
			SmoothCamera = 1;
			PlayerPrefs.SetInt("Smooth_Camera", SmoothCamera);
		}
		 // Power0 to Power3 default to Q, W, E and R, and Item0 and Item1 to Alpha1 and Alpha2,
		 // stored as key names; the loop bounds match the array lengths.
		 for(int i = 0; i <= 3 ; i++)
		{
			  if(!PlayerPrefs.HasKey("Power" + i))
			  PlayerPrefs.SetString("Power" + i, PowerDefaultKeys[i].ToString() );
		}
		for(int i = 0; i <= 1 ; i++)
		{
			  if(!PlayerPrefs.HasKey("Item" + i))
			  PlayerPrefs.SetString("Item" + i, ItemDefaultKeys[i].ToString() );
		}
		
		
		// A stored 60 turns vsync on at one sync per vertical blank; any other value turns it off.
		Application.targetFrameRate = VSync ;
		
		if(VSync == 60)
		{
			
			QualitySettings.vSyncCount = 1 ;
		}
		else
		{
			QualitySettings.vSyncCount = 0 ;
		}
	}

	
	
	
		

	
	
}
