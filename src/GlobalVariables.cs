/*
 * Static fields keep their values across scene loads while the app runs.
 */
using UnityEngine;

public class GlobalVariables {

    public static int lastSelectedCh = 0;

    public static bool wasRestart;
}
