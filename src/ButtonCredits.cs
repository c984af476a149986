/*
 * Moves the main camera onto the board tagged "creditboard", at the standard camera depth from
 * GamePreferences.
 */
using UnityEngine;

public class ButtonCredits : EchoButton 
{
	public override void buttonFunction() 
	{
		GameObject newMapBoard = GameObject.FindWithTag("creditboard");
		GameObject mc = GameObject.FindWithTag("MainCamera");
		mc.transform.position = new Vector3 (newMapBoard.transform.position.x,newMapBoard.transform.position.y,GamePreferences.CAMERA_Z_NORMAL_POSITION);
	}
}
