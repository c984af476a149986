using UnityEngine;

public class AnimateFlame : MonoBehaviour {

	private AnimationHelper ah;
	// Use this for initialization
	void Start () {
		ah = GetComponent<AnimationHelper>();
	}
	
	// Update is called once per frame
	void Update () {
		// Arguments pass straight to AnimationHelper, which defines their meaning.
		ah.AnimateSprite(4, 2, 0, 0, 6, 16);
	}
}
