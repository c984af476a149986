using UnityEngine;

public class LaunchGrenade : MonoBehaviour {

	private const float ROT_SPEED = 380;
	private const float PASS_DIS = 0.5f;

	public Vector3 point;
	public Transform smoke;
	public float dT;

	private float sT;
	private float SFX_volume;

	void Start () {
		sT = Time.timeSinceLevelLoad;

		if (!PlayerPrefs.HasKey("SFX_VOL")) {
			SFX_volume = 0.5f;
		}
		else {
			SFX_volume = PlayerPrefs.GetFloat ("SFX_VOL");
		}
	}

	void Update () {
		transform.Rotate(0, 0, ROT_SPEED * Time.deltaTime);

		// The fuse time dT is set by LaunchManager to the trajectory time at which the aim ray
		// first hit, so detonation happens about when the arc reaches that point.
		if(Time.timeSinceLevelLoad - sT > dT) {
			detonate();
		}
		// Re-read every frame so a volume saved while the grenade is in flight is used; a deleted
		// key keeps the last volume.
		SFX_volume = PlayerPrefs.GetFloat ("SFX_VOL", SFX_volume);
	}

	protected void detonate() {
		gameObject.GetComponent<Audio> ().play (0, SFX_volume);

		// The smoke is raised by PASS_DIS above the hit point passed from the trajectory.
		point.y += PASS_DIS;

		Instantiate(smoke, point, Quaternion.identity);
		Destroy(gameObject);

		// Releases the player movement lock that onSelect set when aiming began.
		GameObject.FindGameObjectWithTag("Player").GetComponent<VampGirl>().stopFlag = false;
	}
}
