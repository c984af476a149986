/*
 * Trigger-driven button: entering its collider plays a sound and arms it, and a left mouse release
 * while armed runs the overridable buttonFunction.
 */
using UnityEngine;

public class EchoMarkButton : MonoBehaviour {
	public Texture offTex, onTex;
	public bool isOn = true;

	public bool isPressed;
	float SFX_volume;

	public virtual void Start () {
		renderer.material.SetTexture("_MainTex", przycisk());

		if (!PlayerPrefs.HasKey ("SFX_VOL")) {
			SFX_volume = 0.5f;
		} else {
			SFX_volume = PlayerPrefs.GetFloat ("SFX_VOL");
		}
	}

	public void Update () {
		if (Input.GetMouseButtonUp (0) && isPressed) {
			buttonFunction();
		}

		// Re-reads the saved volume every frame, keeping the current value when the key is absent.
		SFX_volume = PlayerPrefs.GetFloat ("SFX_VOL", SFX_volume);
	}

	public void OnTriggerEnter (Collider col) {
		gameObject.GetComponent<Audio>().play(0, SFX_volume);
		isPressed = true;
	}

	public void OnTriggerExit (Collider col) {
		renderer.material.SetTexture("_MainTex", przycisk());
		isPressed = false;
	}

	public Texture przycisk () {
		if (isOn) {
			return onTex;
		}

		return offTex;
	}

	/// <summary>
	/// Does nothing here, so subclasses supply the action.
	/// </summary>
	public virtual void buttonFunction () {}
}
