/*
 * Moves the main camera to the x and y of the object tagged settingboard when pressed, keeping the
 * standard camera depth.
 */
using UnityEngine;

public class ButtonSettings : EchoButton
{
    public override void buttonFunction()
    {
        GameObject sb = GameObject.FindWithTag("settingboard");
        GameObject mainCamera = GameObject.FindWithTag("MainCamera");
        mainCamera.transform.position = new Vector3(sb.transform.position.x, sb.transform.position.y, GamePreferences.CAMERA_Z_NORMAL_POSITION);
    }
}
