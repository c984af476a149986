/*
 * Toggles music. Start copies SoundsManager.Musics into isOn before the base setup runs, and each
 * press flips isOn and writes it back.
 */
using UnityEngine;

public class ButtonMusic : EchoMarkButton
{

    float posX = .3f;
    float posY = .18f;
    float butDim = .13f;

    public override void Start()
    {
        isOn = SoundsManager.Musics;
        base.Start();
    }

    public override void buttonFunction()
    {
        if (isOn)
        {
            isOn = false;
        }
        else
        {
            isOn = true;
        }

        SoundsManager.Musics = isOn;
    }
}
