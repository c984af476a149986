/*
 * Bursts 20 particles from the child named CornParticle when this body enters an absorber-tagged
 * trigger while falling faster than 0.3 units per second, and stops emission when it leaves.
 */
using UnityEngine;

public class CornManager : MonoBehaviour
{
	private const float YSPEED_ENABLE = 0.3f;
	ParticleSystem ps;

	// Use this for initialization
	void Start ()
	{
		foreach (Transform ot in transform) {
			if (ot.name == "CornParticle") {
				ps = ot.particleSystem;
			}
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.transform.tag == "absorber") {
			if (rigidbody.velocity.y < -YSPEED_ENABLE) {
				ps.enableEmission = true;
				ps.Emit(20);
			}
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.transform.tag == "absorber") {
			ps.enableEmission = false;
		}
	}
}
