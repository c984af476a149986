/*
 * Pins this object near the bottom-left, at 5% width and 10% height, scaled with camera zoom.
 */
using UnityEngine;


public class GUIStartBlocker : MonoBehaviour {

	private Vector3 vect;

	private const float START_S = 1.25f;

	private const float POS_X = 0.05f;
	
	private const float POS_Y = 0.1f;

	void Awake()
	{
		// Awake deactivates the object, so it stays hidden until switched on again.
		active = false;
		vect = transform.localScale;
	}

	void Update ()
	{
		transform.localScale = vect * (Camera.main.orthographicSize / START_S);

		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3 (Screen.width * POS_X, Screen.height * POS_Y));
		pos.z = transform.parent.position.z + 1;
		transform.position = pos;
	}
}
