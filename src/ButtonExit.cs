/*
 * Opens the AskMenu on the main camera as an exit prompt; assigning askStatus loads its localized
 * text.
 */
using UnityEngine;

public class ButtonExit : EchoButton 
{
	public override void buttonFunction()
	{
		AskMenu ask = Camera.main.GetComponent<AskMenu>();
		ask.onAskWindow = true;
		ask.askStatus = AskStatus.Escape;
	}
}
