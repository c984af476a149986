/*
 * On screens 480 pixels tall or less, enlarges the objects named GarlicRibbon1 to GarlicRibbon3
 * and nudges them right, with the second also moved down. Taller screens leave them as placed.
 */
using UnityEngine;

public class GarlicRibbonZoom : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        if (Screen.height <= 480)
        {
            GameObject g1 = GameObject.Find("GarlicRibbon1");
            GameObject g2 = GameObject.Find("GarlicRibbon2");
            GameObject g3 = GameObject.Find("GarlicRibbon3");
            // Adds to the existing scale, so y grows by twice as much as x.
            g1.transform.localScale +=new Vector3(0.06f, 0.12f, 0);
            g2.transform.localScale +=new Vector3(0.06f, 0.12f, 0);
            g3.transform.localScale +=new Vector3(0.06f, 0.12f, 0);

            g1.transform.position += new Vector3(.6f, 0, 0);
            g2.transform.position += new Vector3(.5f, -.2f, 0);
            g3.transform.position += new Vector3(.5f, 0, 0);
        }
        
    }

    void Update()
    {

    }


}
