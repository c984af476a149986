/*
 * Opens a fixed external social page through Application.OpenURL when pressed.
 */
using UnityEngine;

public class ButtonFacebook : EchoButton 
{
	public override void buttonFunction() 
	{
	Application.OpenURL ("https://social.example/pages/studio");
		
	}
}
