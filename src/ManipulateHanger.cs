/*
 * On the second click the object stops being a trigger and sets every child hinge joint's break
 * force to zero.
 */
using UnityEngine;

public class ManipulateHanger : MonoBehaviour {
	
	int clickCount = 0; //количество нажатий на шарик
	
	public void clicked(){
		clickCount++;
		
		if(clickCount == 2)
		{
			collider.isTrigger = false;
			foreach(Transform child in transform)
			{
				
				child.GetComponent<HingeJoint>().breakForce = 0;
			}
		}
	}
}
