using UnityEngine;

public class ItemTrigger : WindowTrig {

	// These tags will be ignored by the ItemTrigger, so that it does not exist in a level
	// that it cannot be completed because holding an item within the same window glitches its ability
	// to be picked up (possibly permenantly).

	private string[] ignoreItem = new string[] {"ignoreitem", "enemyPunch" };

	/// <summary>
	/// A point counts as inside only when it falls in a collider's bounds and that collider's tag
	/// is not in the ignore list; null slots up to maxCol are skipped.
	/// </summary>
	override public bool pointInBound(Vector3 v) {
		for(int i = 0; i < maxCol; i++) {
			if(colliders[i] != null) {

				bool isIgnored = false;

				foreach(string tag in ignoreItem) {
					// Tags are compared with exact, case-sensitive string equality, so
					// "IgnoreItem" would still block.
					if(tag == colliders[i].transform.tag) {
						isIgnored = true;
					}
				}

				if(colliders[i].bounds.Contains(v) && !isIgnored) {
					return true;
				}
			}
		}

		return false;
	}
}
