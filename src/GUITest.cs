/*
 * Draws two 50x25 buttons in the top-right corner of the screen that raise level events. FAIL
 * raises the dynamic-start event and then level fail; PASS raises only dynamic start.
 */
using UnityEngine;

public class GUITest : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
      
        if (GUI.Button(new Rect(Screen.width - 50, 0, 50, 25), "FAIL"))
        {
            LevelEventManager.TriggerGameDynamicStart();
            LevelEventManager.TriggerLevelFail();
        }
        if (GUI.Button(new Rect(Screen.width - 50, 25, 50, 25), "PASS"))
        {
            LevelEventManager.TriggerGameDynamicStart();
        }
    }
}
