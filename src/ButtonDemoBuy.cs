/*
 * Opens a store page chosen by platform: the iOS link on an iPhone player or in the macOS editor,
 * and otherwise the Android link.
 */
using UnityEngine;

public class ButtonDemoBuy : EchoButton 
{
	public override void buttonFunction()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			Application.OpenURL("https://store.example/ios/app-0000000000");
		}
		else
		{
			Application.OpenURL("https://store.example/android/com.example.game");
		}
	}
}
