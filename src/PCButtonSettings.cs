/*
 * When pressed, moves the main camera over the object named PCSettingsBoard, found by name rather
 * than tag, at the standard camera depth.
 */
using UnityEngine;

public class PCButtonSettings : EchoButton
{
    public override void buttonFunction()
    {
        GameObject sb = GameObject.Find("PCSettingsBoard");
        GameObject mainCamera = GameObject.FindWithTag("MainCamera");
        mainCamera.transform.position = new Vector3(sb.transform.position.x, sb.transform.position.y, GamePreferences.CAMERA_Z_NORMAL_POSITION);
    }
}
