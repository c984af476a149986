/*
 * On start, shifts named menu elements sideways by amounts chosen from the screen's
 * width-to-height ratio, so narrower screens get larger shifts. Three tiers are tested in order,
 * narrowest first, and only the first match applies; screens wider than 1.7 are left as they are.
 * Each element's position is copied, its x is changed, then it is written back.
 */
using UnityEngine;

public class iOSMoveButtons : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Ratio at most 1.4, e.g. 1024×768 (1.33): the three check and garlic planes move 1.2
        // left, the Twitter and Facebook buttons 0.6 right and the exit button 0.8 left.
        if (Screen.width <= Screen.height * 1.4f)
        {
            GameObject checkBg = GameObject.Find("garCheckBg");
            GameObject check = GameObject.Find("CheckPlane");
            GameObject garlicPlane = GameObject.Find("GarlicPlane");
            GameObject twitter = GameObject.Find("ButtonTwitter");
            GameObject fb = GameObject.Find("ButtonFacebook");
            GameObject buttonExit = GameObject.Find("ButtonExit");

            // Transform.position returns a copy, so x is edited on a local vector and assigned
            // back below.
            Vector3 checkBgPos = checkBg.transform.position;
            Vector3 checkPos = check.transform.position;
            Vector3 garlicPos = garlicPlane.transform.position;
            Vector3 twitterPos = twitter.transform.position;
            Vector3 fbPos = fb.transform.position;
            Vector3 buttonExitPos = buttonExit.transform.position;


            checkBgPos.x = checkBg.transform.position.x - 1.2f;
            checkPos.x = check.transform.position.x - 1.2f;
            garlicPos.x = garlicPlane.transform.position.x - 1.2f;

            twitterPos.x = twitter.transform.position.x + 0.6f;
            fbPos.x = fb.transform.position.x + 0.6f;
            buttonExitPos.x = buttonExit.transform.position.x - 0.8f;

            checkBg.transform.position = checkBgPos;
            check.transform.position = checkPos;
            garlicPlane.transform.position = garlicPos;

            twitter.transform.position = twitterPos;
            fb.transform.position = fbPos;
            buttonExit.transform.position = buttonExitPos;


            // Disabling the component stops its per-frame Update; the placement has already
            // happened once.
            this.enabled = false;

        }
        else if (Screen.width <= Screen.height * 1.55f)
        {
            // Ratio above 1.4 up to 1.55, e.g. 960×640 (1.5): the check and garlic planes move 1
            // left and the exit button 0.6 left, while the social buttons stay.
            GameObject checkBg = GameObject.Find("garCheckBg");
            GameObject check = GameObject.Find("CheckPlane");
            GameObject garlicPlane = GameObject.Find("GarlicPlane");
            GameObject buttonExit = GameObject.Find("ButtonExit");

            Vector3 checkBgPos = checkBg.transform.position;
            Vector3 checkPos = check.transform.position;
            Vector3 garlicPos = garlicPlane.transform.position;
            Vector3 buttonExitPos = buttonExit.transform.position;

            checkBgPos.x = checkBg.transform.position.x - 1;
            checkPos.x = check.transform.position.x - 1;
            garlicPos.x = garlicPlane.transform.position.x - 1;
            buttonExitPos.x = buttonExit.transform.position.x - 0.6f;

            checkBg.transform.position = checkBgPos;
            check.transform.position = checkPos;
            garlicPlane.transform.position = garlicPos;
            buttonExit.transform.position = buttonExitPos;


            this.enabled = false;
        }
        else if (Screen.width <= Screen.height * 1.7f)
        {
            // Ratio above 1.55 up to 1.7, e.g. 1280×800 (1.6): only the check and garlic planes
            // move, 0.5 left.
            GameObject checkBg = GameObject.Find("garCheckBg");
            GameObject check = GameObject.Find("CheckPlane");
            GameObject garlicPlane = GameObject.Find("GarlicPlane");

            Vector3 checkBgPos = checkBg.transform.position;
            Vector3 checkPos = check.transform.position;
            Vector3 garlicPos = garlicPlane.transform.position;

            checkBgPos.x = checkBg.transform.position.x- 0.5f;
            checkPos.x = check.transform.position.x- 0.5f ;
            garlicPos.x = garlicPlane.transform.position.x- 0.5f ;

            checkBg.transform.position = checkBgPos;
            check.transform.position = checkPos;
            garlicPlane.transform.position = garlicPos;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
