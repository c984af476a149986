/*
 * Counts down three seconds, one frame at a time, then loads the next scene by build index.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
    float waitBufTime = 3f;

    void Start()
    {
        
    }

    void Derp()
    {
        waitBufTime -= Time.deltaTime;
        if (waitBufTime < 0)
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
    }

    void Update()
    {
        Derp();
    }
}
