using UnityEngine;

public class DemonManager : MonoBehaviour {

	private AnimationHelper ah;
	// Use this for initialization
	void Start () {
		ah = GetComponent<AnimationHelper>();
	}
	
	// Update is called once per frame
	void Update () {
		// Called every frame so the sprite animation keeps advancing.
		ah.AnimateSprite( 8, 1, 0, 0, 6);
	}
}
