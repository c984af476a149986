/*
 * Keeps a loading sprite centered on screen and scaled with the main orthographic camera, and
 * advances its animation each frame.
 */
using UnityEngine;

public class AnimateLoadingText : MonoBehaviour
{
	private const float START_S = 1f;

	private Vector3 normalSize;

	private AnimationHelper ah;
	// Use this for initialization
	
	void Start ()
	{
		normalSize = transform.localScale;
		setSizePos ();
		ah = GetComponent<AnimationHelper> ();
	}

	// Update is called once per frame
	void Update ()
	{
		setSizePos ();
		ah.AnimateSprite (1, 2, 0, 0, 2, 2);

	}

	private void setSizePos () {
		// With START_S at 1, an orthographic size of 2 doubles the scale captured in Start.
		transform.localScale = normalSize * (Camera.main.orthographicSize / START_S);
		Vector3 nPos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f ) );
		// Sets z to 0.1 less than the parent's z.
		nPos.z = transform.parent.position.z - 0.1f;
		transform.position = nPos;
	}
	
}
