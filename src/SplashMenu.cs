/*
 * Holds the splash view until a three-second wait ends or any key is pressed, then jumps the
 * camera to the PC title board. Music is switched on at that moment, or at once whenever the
 * camera is elsewhere.
 */
using UnityEngine;

public class SplashMenu : MonoBehaviour {
    private float waitTime = 3f;

	// Update is called once per frame
	void Update () {

        GameObject titleBoard = GameObject.FindWithTag("titleboard");
        GameObject pcTitleBoard = GameObject.FindWithTag("pctitleboard");
        GameObject music = GameObject.Find("Music");
        // The splash spot is matched by exact float equality at x -30, y 0 and the normal camera
        // Z.
        if (Camera.main.transform.position.x == -30f)
        {
            if (Camera.main.transform.position.y == 0f)
            {
                if (Camera.main.transform.position.z == GamePreferences.CAMERA_Z_NORMAL_POSITION)
                {
                    // Counts down only while the camera sits on that spot; any key forces the
                    // count to zero so the jump happens this frame.
                    waitTime -= Time.deltaTime;
                    if (Input.anyKey)
                    {
                        waitTime = 0;

                    }
                    if (waitTime < 0)
                    {
                        Camera.main.transform.position = new Vector3(pcTitleBoard.transform.position.x, pcTitleBoard.transform.position.y, GamePreferences.CAMERA_Z_NORMAL_POSITION);
                        music.GetComponent<AudioSource>().enabled = true;
                        music.GetComponent<MusicSwitch>().enabled = true;

                    }

                }
                else
                {
                    music.GetComponent<AudioSource>().enabled = true;
                    music.GetComponent<MusicSwitch>().enabled = true;
                }
            }
            else
            {
                music.GetComponent<AudioSource>().enabled = true;
                music.GetComponent<MusicSwitch>().enabled = true;
            }
        }
        else
        {
            music.GetComponent<AudioSource>().enabled = true;
            music.GetComponent<MusicSwitch>().enabled = true;
        }
	
	}
}
