using UnityEngine;

/// <summary>
/// Evil illusion, to scare people to death!
/// </summary>
public class EvilIllusion : MonoBehaviour {

	private const float EVIL_Z_POS = 0.001f;
	
	public				Transform     evil;
	private				float 	      bufTime;
	/// <summary>
	/// Taken from the cooldown table entry 2 when the component is created.
	/// </summary>
	private 			float		  SCARE_TIME = LevelGUIManager.COOLTIME[LevelGUIManager.ILLUSION_CODE];
	
	private				bool		  isActive = false;
	
	private				Vector3		  safePos;
	
	// Use this for initialization
	void Start () {
		safePos = evil.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isActive)
		{
			bufTime -= Time.deltaTime;
			if (bufTime < 0)
			{
				//scared!
				isActive = false;
				// Returns the illusion to the position it had in Start.
				evil.position = safePos;
			}
		}
	}
	
	/// <summary>
	/// trigger skill!
	/// </summary>
	public void trigIllusion(Event e)
	{
		// Ignores clicks while the illusion is active, and any event that is not a mouse down.
		if (isActive || e.type != EventType.MouseDown)
			return;
			
		isActive = true; 
		bufTime = SCARE_TIME;
		// Restarts the GUI cooldown for slot 2 when the skill fires.
		Camera.main.transform.GetComponent<LevelGUIManager>().coolTime[LevelGUIManager.ILLUSION_CODE] = LevelGUIManager.COOLTIME[LevelGUIManager.ILLUSION_CODE];
		
		Vector3 clickPlace = Camera.main.ScreenToWorldPoint(e.mousePosition);
		clickPlace.z = EVIL_Z_POS;
		evil.position = clickPlace;
	}
}
