using UnityEngine;
// Class of ERROR!!
public class PaintingError : MonoBehaviour
{
	private const float ERROR_CHANCE = 0.05f;
	private const float MIN_TIME = 5;
	private const float MAX_TIME = 10;
	public Texture errorTex;

	private bool isError;
	private float time;

	// Use this for initialization
	void Start ()
	{
		if(Random.value < ERROR_CHANCE)
		{
			isError = true;
			// In 5% of loads this painting swaps to errorTex at a random time 5 to 10 seconds
			// after the level loads.
			time = Random.value * MIN_TIME + MIN_TIME;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isError && Time.timeSinceLevelLoad > time)
			renderer.material.mainTexture = errorTex;
	}
}
