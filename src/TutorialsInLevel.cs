using UnityEngine;

/** Lists the levels that show a tutorial. */
public class TutorialsInLevel : MonoBehaviour
{
    public static int[] levels = new int[] { 1, 2, 3, 7, 10, 12, 14, 16, 18, 21, 24, 34, 38, 41, 44, 49, 61, 62, 63, 70, 72 };

    /** Determines if the given level has a tutorial. */
    public static bool isTutorial(int lvl)
    {
        // A linear scan, so list order does not matter. Levels not listed return false.
        foreach (int level in levels)
        {
            if (level == lvl)
            {
                return true;
            }
        }
        return false;
    }
}
