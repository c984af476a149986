using UnityEngine;
using WpfModels;

public class Quit : MonoBehaviour {
	/// <summary>
	/// Not read by any code in this class.
	/// </summary>
	public int quitCount = 3;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
