using UnityEngine;

public class MiniBat : MonoBehaviour
{
	// Use this for initialization
	private float shift;
	private AnimationHelper ah;
	void Start()
	{
		// A random offset of up to 2 keeps the bats flapping out of step with each other.
		shift = Random.value * 2f;
		ah = GetComponent<AnimationHelper>();
	}
	
	// Update is called once per frame
	void Update()
	{
		ah.AnimateSprite(4,1,0,0,4,16, shift);
	}
}
