using UnityEngine;

public class FireBallAnimation : MonoBehaviour {
	private AnimationHelper ah;

	// Use this for initialization
	void Start () {
		ah = GetComponent<AnimationHelper>();
	}
	
	// Update is called once per frame
	void Update () {
		ah.AnimateSprite (4, 2, 0, 0, 6);
	}
}
