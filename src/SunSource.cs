/*
 * Provides the sun slope that LightGen uses to skew shadows; here it is fixed at 0.4.
 */
using UnityEngine;

public class SunSource {

    public static float getCurrentDir()
    {
        return 0.4f;
    }
}
