/*
 * Opens an external social profile page in the system browser when the button fires.
 */
using UnityEngine;

public class ButtonTwitter :EchoButton
{
    public override void buttonFunction()
    {
        Application.OpenURL("http://twitter.com/SampleStudio"); 
    }

}
