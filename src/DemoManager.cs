/*
 * At startup, enables the AdvertisementManager component when the build has fewer than 30 scenes.
 */
using UnityEngine;

public class DemoManager : MonoBehaviour
{

	void Start ()
	{
        if(	Application.levelCount < 30)
            GameObject.Find("AdvertisementManager").GetComponent<AdvertisementManager>().enabled=true;
	}

	void Update ()
	{
	
	}
}
