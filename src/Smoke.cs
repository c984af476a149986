/*
 * Loops the smoke sound starting 0.2 seconds after Start. Destroys the object after 8 seconds, or
 * earlier on dynamic start or level finish.
 */
using UnityEngine;
using System.Collections;
// Class Smoke
public class Smoke : MonoBehaviour
{
	private const int LIFE_TIME = 8;
	private float buftime;

	private float SFX_volume;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(waitSome());
		LevelEventManager.OnGameDynamicStart += this.OnDynamicStart;
		LevelEventManager.OnLevelFinish += this.OnFinish;
		//Get and play audio
		if(!PlayerPrefs.HasKey("SFX_VOL"))
			SFX_volume = 0.5f;
		else
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
	}

	IEnumerator waitSome()
	{
		yield return new WaitForSeconds(0.2f);
		// SFX_volume is read when the coroutine resumes, so Update's refresh during the first 0.2
		// seconds reaches the loop.
		GetComponent<Audio>().loop(0, SFX_volume);
	}
	
	// Update is called once per frame
	void Update ()
	{
		buftime += Time.deltaTime;
		if(buftime > LIFE_TIME)
		{
			OnFinish();
		}
		SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
	}

    public void OnDynamicStart()
    {
		OnFinish();
    }

	public void OnFinish()
	{
		LevelEventManager.OnGameDynamicStart -= this.OnDynamicStart;
		LevelEventManager.OnLevelFinish -= this.OnFinish;
		// Unsubscribing first stops the static events from calling a destroyed object.
		finishMe();
	}

	public void finishMe()
	{
		gameObject.GetComponent<Audio>().stopLoop();
		Destroy(gameObject);
	}
}
