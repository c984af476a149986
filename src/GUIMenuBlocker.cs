/*
 * Pins this object near the top-right, at 90% of screen width and height, every frame.
 */
using UnityEngine;


public class GUIMenuBlocker : MonoBehaviour {

	private Vector3 vect;

	private const float START_S = 1.25f;

	private const float POS_X = 0.9f;

	private const float POS_Y = 0.9f;

	void Awake()
	{
		vect = transform.localScale;
	}

	void Update ()
	{
		// Scale tracks zoom against a size of 1.25: at orthographic size 2.5 it doubles its Awake
		// scale.
		transform.localScale = vect * (Camera.main.orthographicSize / START_S);

		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3 (Screen.width * POS_X, Screen.height * POS_Y));
		pos.z = transform.parent.position.z + 1;
		transform.position = pos;
	}
}
