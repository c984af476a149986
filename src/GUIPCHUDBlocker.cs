/*
 * Pins this object at mid-width, 10% up from the bottom, resizing with camera zoom each frame.
 */
using UnityEngine;


public class GUIPCHUDBlocker : MonoBehaviour {
	
	private Vector3 vect;

	private const float START_S = 1.25f;
	
	private const float POS_X = 0.5f;
	
	private const float POS_Y = 0.1f;
	
	void Awake()
	{
		vect = transform.localScale;
	}
	
	void Update ()
	{
		transform.localScale = vect * (Camera.main.orthographicSize / START_S);
		
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3 (Screen.width * POS_X, Screen.height * POS_Y));
		// Placed one unit beyond its parent's z so the two keep separate depths.
		pos.z = transform.parent.position.z + 1;
		transform.position = pos;
	}
}
