/*
 * Refreshes the chapter map through MapBoard.setChapters, then moves the main camera onto the
 * board tagged "mapboard" at the standard depth.
 */
using UnityEngine;

public class ButtonPlay : EchoButton 
{	public override void buttonFunction()
	{
		//NEW BUTTON VARIANT---
		GameObject chs = GameObject.FindWithTag("mapboard");
		GameObject mc = GameObject.FindWithTag("MainCamera");
		MapBoard.Instance.setChapters();
		mc.transform.position = new Vector3 (chs.transform.position.x,chs.transform.position.y,GamePreferences.CAMERA_Z_NORMAL_POSITION);
		
	}
}
