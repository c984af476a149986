using UnityEngine;

public class iOSDisableExitGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
}
