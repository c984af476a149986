/*
 * After the base bat move, a mouse release turns gravity back on.
 */
using UnityEngine;

public class CastleCupboard : ManipulationBox, IBatManipulableStatic {
	public void BatMove(Event e){
		base.BatMove(e);
		if (e.type == EventType.mouseUp && rigidbody != null)
			if (!rigidbody.useGravity) {
				rigidbody.useGravity =  true;
			}
	}
}
