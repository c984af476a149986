using UnityEngine;

public class AnimateLoading : MonoBehaviour {
	private const float START_S = 1.25f;

	private const float POS_X = 0.85f;
	private const float POS_Y = 0.2f;

	private Vector3 normalSize;
	private AnimationHelper ah;

	void Start() {
		// Must be captured before setSizePos overwrites localScale, since every rescale multiplies
		// this original value.
		normalSize = transform.localScale;
		setSizePos();
		ah = GetComponent<AnimationHelper>();
	}

	void Update () {
		setSizePos();
		ah.AnimateSprite(2, 1, 0, 0, 2, 2);
	}

	private void setSizePos() {
		// Keeps on-screen size constant as the camera zooms: an orthographic size of 2.5 doubles
		// the scale.
		transform.localScale = normalSize * (Camera.main.orthographicSize / START_S);

		Vector3 tmp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * POS_X, Screen.height * POS_Y));
		// Sits 0.1 below the parent's z depth.
		tmp.z = transform.parent.position.z - 0.1f;
		transform.position = tmp;
	}
}
