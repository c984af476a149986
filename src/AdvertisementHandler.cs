/*
 * Empty Unity component with only a no-argument constructor and no behaviour.
 */
using UnityEngine;

public class AdvertisementHandler : MonoBehaviour {


    public AdvertisementHandler()
    {

    }
	
}
