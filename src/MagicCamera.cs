using UnityEngine;

public class MagicCamera : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		setMe();
	}
	
	// Update is called once per frame
	void Update ()
	{
		setMe();
	}

	private void setMe()
	{
		// The view is half the main camera's size, and y is a third of the main size, so a main
		// size of 6 gives a size of 3 and a y of 2.
		this.camera.orthographicSize = Camera.mainCamera.orthographicSize * 0.5f;
		Vector3 pos = transform.localPosition;
		pos.y = this.camera.orthographicSize / 1.5f;
		transform.localPosition = pos;
	}
}
