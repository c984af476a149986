/*
 * Fills this collider's width with floor prefab copies spaced 0.25 apart, set 0.05 below its
 * center. It links each neighbor pair through their StoneManager fields.
 */
using UnityEngine;

public class FloorManager : MonoBehaviour {
	private const float F_W = 0.25f;
	private const float Y_D = -0.05f;

	public Transform floor;
	private Transform lastFloor;

	// Use this for initialization
	void Start () {
		Bounds w = transform.collider.bounds;
		float floors = w.size.x/F_W;
		float startX = (w.center.x - w.size.x*0.5f) + F_W/2;
		// The count is not rounded, so a 1.1-wide collider gives 4.4 and five pieces.
		for (int i = 0; i < floors; i++ ) {
			Transform t = Instantiate(floor, new Vector3 (startX + i*F_W, w.center.y + Y_D, w.center.z), Quaternion.identity) as Transform;
			if (lastFloor != null ){
				lastFloor.GetComponent<StoneManager>().rightFloor = t;	
				t.GetComponent<StoneManager>().leftFloor = lastFloor;	
			}
			lastFloor = t;
		}

	}
	
	void OnDrawGizmos () {
		Gizmos.color = new Color(1,0,0,0.5F);
		Gizmos.DrawCube(transform.position, transform.collider.bounds.size);
	}
}
