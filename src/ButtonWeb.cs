/*
 * Opens an external website in the system browser when the button fires.
 */
using UnityEngine;

public class ButtonWeb : EchoButton
{
    public override void buttonFunction()
    {
        Application.OpenURL("http://www.studio.example/");
        
    }

}
