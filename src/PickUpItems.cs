using UnityEngine;

public class PickUpItems : MonoBehaviour {

	Color shColor; 
	Color noColor;
	WindowTrig ItemTrig;

	float shadow = 0.4f;

	int visPoints = 2; // how many have to be visible through the trigger

	void Start () {
		shColor = new Color(shadow, shadow, shadow, 1);
		noColor = new Color(1, 1, 1, 1);

		foreach (Transform child in transform) {
			// If several children exist, only the last child's ItemTrigger is kept; a child
			// without one leaves this null.
			ItemTrig = child.GetComponent<ItemTrigger>();
		}
	}
	
	void Update () {
		if(checkVisible()) {
			renderer.material.color = noColor;
		}
		else {
			renderer.material.color = shColor;
		}
	}

	// Checks the object's four corners (90 degree steps) for at least <visPoints> visible points amongst them and the center being visible, returns true if condition is met.
	public bool checkVisible() {
		bool isVisible = false;
		int  visibles = 0;

		// Top-left corner direction; rotating it by 90 degree steps and scaling it by the half size
		// gives all four corners of an unrotated box.
		Vector3 corner = new Vector3(-1f, 1f, 0);

		for(int i=0; i<360; i+=90) {
			// A corner outside every window trigger counts as visible.
			Vector3 p = Vector3.Scale(Quaternion.Euler(0f, 0f, i) * corner, collider.bounds.extents) + transform.position;
			if(!ItemTrig.pointInBound(p)) {
				Debug.DrawRay(p, Vector3.forward);
				visibles ++;
			}
		}

		if (visibles >= visPoints) {
			// The center must also be uncovered, so an item with its center hidden is shaded
			// however many corners show.
			if(!ItemTrig.pointInBound(transform.position)) {
				isVisible = true;
			}
		}
		
		return isVisible;
	}
}
