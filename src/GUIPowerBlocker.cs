/*
 * Keeps this object at a fixed viewport spot, scaled with camera zoom, once something activates
 * it.
 */
using UnityEngine;


public class GUIPowerBlocker : MonoBehaviour {
	
	private Vector3 vect;

	private const float START_S = 1.25f;
	
	private const float POS_X = 0.08f;
	
	private const float POS_Y = 0.5f;
	
	void Awake()
	{
		// Awake hides the object by deactivating it, so Update only runs after it is switched on
		// again.
		active = false;
		vect = transform.localScale;
	}
	
	void Update ()
	{
		transform.localScale = vect * (Camera.main.orthographicSize / START_S);
		
		// Pinned at 8% width and mid-height.
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3 (Screen.width * POS_X, Screen.height * POS_Y));
		pos.z = transform.parent.position.z + 1;
		transform.position = pos;
	}
}
