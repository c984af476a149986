/*
 * While touching another manipulable object, this object is parented to a tagged object whose
 * bounds contain a point just below its centre. It switches only to such an object nearer than its
 * current parent, and it is unparented once contact ends.
 */
using UnityEngine;

public class SetParent : ManipulableObject {

	// Update is called once per frame
	override public void Update () {
		base.Update();
		if(this.isInCollisionWithAnotherManipulableObject)
		{
			foreach (GameObject go in GameObject.FindGameObjectsWithTag("manipulableObject"))
			{
				Vector3 colliderTop = this.transform.position;
				colliderTop.y = colliderTop.y - this.collider.bounds.size.x/2; // y is half of x because all are 1 and collider is rotated
				colliderTop.y = colliderTop.y - float.Epsilon;
				Debug.Log(colliderTop);
				if(go.collider.bounds.Contains(colliderTop))
				{
					if(this.transform.parent != null)
					{
						// Switching only to a closer object keeps the parent steady when several
						// objects contain the point.
						if(Vector3.Distance(this.transform.position, this.transform.parent.position) > Vector3.Distance(this.transform.position, go.transform.position))
						{
							this.transform.parent = go.transform;
						}
					}
					else
					{
						this.transform.parent = go.transform;
					}
				}
			}
		}
		else
		{
			this.transform.parent = null;
		}
	}
}
