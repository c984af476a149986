using UnityEngine;
using System.Collections;

public class Gray : MonoBehaviour {
	public Shader GrayShader;

	// Use this for initialization
	void Start () {
		// The "Queue" tag replaces only shaders that define that tag.
		Camera.main.SetReplacementShader (GrayShader, "Queue");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
