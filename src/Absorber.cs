/*
 * Plays a crush effect when a Player-tagged collider enters this trigger while falling faster than
 * 0.05 units per second. The effect plays sound 0 at the stored SFX volume, starts each child
 * particle system, and opens a crush window that Update closes later. The volume comes from the
 * PlayerPrefs key SFX_VOL and defaults to 0.5.
 */
using UnityEngine;

public class Absorber : MonoBehaviour
{
	private const float MAX_SIZE = 0.4f;
	private const float INI_V = 0.05f;

	private float time = 0.15f;
	private float pow = 2;

	private bool isCrushing = false;
	private float bufTime = 0;

	private Vector3 sPos;
	private float SFX_volume;
	// Use this for initialization
	void Start ()
	{
		sPos = transform.parent.position;
		pow = Mathf.Log (MAX_SIZE, time);
		if(!PlayerPrefs.HasKey("SFX_VOL") ){
			SFX_volume = 0.5f;
		}else{
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isCrushing) {
			bufTime += Time.deltaTime;
			// With time at 0.15, the window closes 0.3 s after iniCrash resets bufTime, and a new
			// landing inside the window restarts that count.
			if (bufTime > time * 2) {
				stopCrash ();
			}

		} 
	}

	protected void iniCrash () {
		// Re-reads the setting on each crush so a changed volume takes effect; the stored value is
		// used if the key is absent.
		SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
		gameObject.GetComponent<Audio >().play(0, SFX_volume);
		foreach (Transform t in this.transform) {
			Debug.Log("check");
			if (t.particleSystem != null) {
				Debug.Log ("emit");
				t.particleSystem.Play ();
			}
		}
		isCrushing = true;
		bufTime = 0;
	}

	protected void stopCrash () {
		isCrushing = false;
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.transform.tag == "Player") {
			if (other.rigidbody.velocity.y < -0.05f) {
				iniCrash ();
			}
		}
	}
}
