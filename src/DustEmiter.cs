/*
 * Emits dust under a parent ManipulationBox at a rate proportional to its horizontal speed while
 * it is on the ground, and keeps the emitter at the box's lower edge as it tilts. The component
 * removes itself if the parent has no ManipulationBox.
 */
using UnityEngine;

public class DustEmiter : MonoBehaviour {
	private float height;
	private float width;
	private float emRate = 3f;
	private float closer = 0.05f;

	// Use this for initialization
	void Start () {
		height = transform.parent.transform.collider.bounds.size.y/2;
		width = transform.parent.transform.collider.bounds.size.x/2;
		if (transform.parent.GetComponent<ManipulationBox> () == null) {
			Destroy(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
		float vx = transform.parent.GetComponent<ManipulationBox> ().obXVelocity;
		if (transform.parent.GetComponent<ManipulationBox> ().downGround && transform.parent.GetComponent<ManipulationBox> ().touchDownGround) {
				// With emRate at 3, a box moving at 2 units per second emits 6 particles per
				// second.
				particleSystem.emissionRate = Mathf.Abs(vx * emRate);
		}
		else {
				particleSystem.emissionRate = Mathf.Abs(0);
		}
		setParticPos ();
	}

	protected void setParticPos (){
		// Rotates back by the difference in the z angles before placing the emitter along the
		// vertical axis.
		transform.RotateAround(transform.parent.transform.position, Vector3.forward, transform.parent.transform.rotation.eulerAngles.z - transform.rotation.eulerAngles.z );
		float cH = 0;
		// hz is the horizontal run of the half-height at the box's tilt. The emitter drops by the
		// half-height while hz stays inside the half-width and by the half-width otherwise, less
		// the closer inset.
		float hz = Mathf.Tan(transform.parent.transform.rotation.eulerAngles.z*Mathf.Deg2Rad)*height;
		if (width > Mathf.Abs(hz)) {
			cH = height;
		}else {
			cH = width;
		}
		cH -= closer;
		transform.position = new Vector3(transform.position.x, transform.parent.transform.position.y - cH, transform.position.z );
		// Turns the emitter around the parent by the parent's tilt so it ends up beside the tilted
		// lower side.
		transform.RotateAround(transform.parent.transform.position, Vector3.forward, - transform.parent.transform.rotation.eulerAngles.z );
	}
}
