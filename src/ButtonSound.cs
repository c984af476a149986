/*
 * Toggles sound. It starts from the stored SoundsManager.Sounds flag and writes each flipped value
 * back to that flag.
 */
using UnityEngine;

public class ButtonSound : EchoMarkButton {

    float posY =0f;
    float posX =0.3f;

    float butDim = 0.13f;


    public override void Start()
    {
        isOn = SoundsManager.Sounds;
        base.Start();
    }

    public override void buttonFunction()
    {
        if (isOn){
            isOn = false;
        }
        else{
            isOn = true;
        }

        SoundsManager.Sounds = isOn;
    }
}
