/*
 * Opens the AskMenu confirmation window on the main camera in erase mode.
 */
using UnityEngine;

public class EraseButton : EchoButton
{
    public override void buttonFunction()
    {
        AskMenu m = Camera.main.GetComponent<AskMenu>();
        m.onAskWindow = true;
        m.askStatus = AskStatus.Erase;
    }

}
