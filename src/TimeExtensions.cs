/*
 * Each read returns real seconds since the previous read; the first read counts from startup.
 */
using UnityEngine;

public static class TimeExtensions
{

    static float lastRealtime = 0;

    public static float RealtimeDeltaTime
    {
        get
        {
            var previous = lastRealtime;
            lastRealtime = Time.realtimeSinceStartup;
            return lastRealtime - previous;
        }
    }
}
