/*
 * Replaces the chapter button in builds with fewer than 30 scenes. Start, run on the object named
 * ButtonChapter, disables the component that does not apply; with 30 or more scenes ButtonDemo is
 * the one disabled. A press is a mouse release while a collider is inside the trigger, and it
 * moves the main camera to the object named DemoScreen at z −10.
 */
using UnityEngine;

public class ButtonDemo : MonoBehaviour 
{

	//---

	public bool isPressed = false;

	// Use this for initialization
	void Start () 
	{
		GameObject b1 = GameObject.Find("ButtonChapter");
		if(Application.levelCount < 30)
		{
			b1.GetComponent<ButtonChapter>().enabled = false;
		}
		else
		{
			b1.GetComponent<ButtonDemo>().enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonUp(0) && isPressed)
		{
			buttonFunction();
		}
	}
	
	void OnTriggerEnter (Collider col) 
	{
		isPressed = true;
	}
	
	void OnTriggerExit (Collider col) 
	{
		isPressed = false;
	}
	public virtual void buttonFunction()
	{
		//NEW BUTTON VARIANT---
		GameObject chs = GameObject.Find("DemoScreen");
		GameObject mc = GameObject.FindWithTag("MainCamera");
		mc.transform.position = new Vector3 (chs.transform.position.x,chs.transform.position.y,-10.0f);
		
	}
}
