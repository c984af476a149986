using UnityEngine;

/// <summary>
/// Drifts a cloud left with the background scroll and removes it once its x passes b, the left
/// edge of the cloud band.
/// </summary>
public class CloudManager : MonoBehaviour {
	public float b;
	private float speed = .05f; //same as the background scroll coefficient

	void Update () {
		transform.localPosition = new Vector3(transform.localPosition.x - speed * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
		if(transform.localPosition.x < b) Destroy(gameObject);
	}
}
