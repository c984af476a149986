/*
 * A switch that raises OnSwitch when the Player enters its trigger. Its own handler swaps in
 * OnTex, sets the VampGirl stop flag and completes the level two seconds later. Other objects
 * subscribe through the static Instance, which is assigned in Awake so it is set before their
 * Start runs.
 */
using UnityEngine;
using System.Collections;

public class ButtonColapser : MonoBehaviour {
	public delegate void Container ();
	public event Container OnSwitch;

	public static ButtonColapser Instance;
	public Texture OnTex;
	private Texture OffTex;
	private bool isOn = false;

	void Awake () {
		Instance = this;

	}
	// Use this for initialization
	void Start () {
		LevelEventManager.OnCheckpoint += OnCheckpoint;
		LevelEventManager.OnLevelFinish += OnFinish;

		OnSwitch += switchMe;
		OffTex = renderer.material.mainTexture;
	}

	private void OnCheckpoint(){
		isOn = false;
		renderer.material.mainTexture = OffTex;
	}

	private void switchMe () {
		isOn = true;
		renderer.material.mainTexture = OnTex;
		VampGirl.Instance.stopFlag = true;
		StartCoroutine (delayWin());
	}

	void OnTriggerEnter (Collider other) {
		// Once the switch is on, further entries are ignored until a checkpoint resets isOn.
		if (isOn) {
			return;
		}
		if (other.tag == "Player") {
			triggerSwich();
		}
	}

	private void triggerSwich () {
		if (OnSwitch != null) {
			OnSwitch();
			// The loop on the object named Witch stops only when the event has subscribers.
			GameObject.Find ("Witch").GetComponent<Audio >().stopLoop();
		}
	}

	IEnumerator delayWin () {
		yield return new WaitForSeconds( 2 );
		LevelEventManager.TriggerLevelComplete ();
	}
	
	private void OnFinish(){
		LevelEventManager.OnCheckpoint -= OnCheckpoint;
		LevelEventManager.OnLevelFinish -= OnFinish;
	}
	
	
}
