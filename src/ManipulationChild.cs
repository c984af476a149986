/*
 * Forwards BatMove events to the parent's IBatManipulableStatic component, so a child collider
 * moves its parent. Start requires a parent that has such a component.
 */
using UnityEngine;

public class ManipulationChild : MonoBehaviour, IManipulableObject , IBatManipulableStatic
{
//-----------NEED FOR SEPARATELY____NEEDED ONLY FOR IManipulableObject_________
	IBatManipulableStatic ibms;
	
	void Start () 
	{
		ibms = transform.parent.GetComponent(typeof(IBatManipulableStatic)) as IBatManipulableStatic;

	}
	
	public void BatMove(Event e)
	{
		ibms.BatMove(e);
	}
}
