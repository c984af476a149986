/*
 * While isUp is set, holds the cage with gravity off and raises it at CAGE_SPEED units per second
 * until it sits CAGE_POS below its parent. Otherwise it lets the cage fall under gravity. Every
 * collision plays a sound at the stored effects volume.
 */
using UnityEngine;

public class Cage : MonoBehaviour {
	
	private float SFX_volume;
	
	private const float CAGE_SPEED = 0.5f;
	
	private const float CAGE_POS = 0.6f;
	
	public bool isUp = true;
	
	private void Awake() {
		if (!PlayerPrefs.HasKey("SFX_VOL")) {
			SFX_volume = 0.5f;
		} else {
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}
	}
	
	private void Update() {
		
		if(isUp)
		{
			rigidbody.useGravity = false;
			rigidbody.velocity = Vector3.zero;
			if(transform.position.y < transform.parent.position.y - CAGE_POS)
			{
				transform.position = new Vector3(transform.position.x, 
				                                 transform.position.y + CAGE_SPEED*Time.deltaTime, 
				                                 transform.position.z);
				// Clamps any overshoot so the cage stops exactly at the rest height.
				if(transform.position.y > transform.parent.position.y - CAGE_POS)
				{
					transform.position = new Vector3(transform.position.x, transform.parent.position.y - CAGE_POS, transform.position.z);
				}
			}
		}
		else{
			rigidbody.useGravity = true;
		}
	}
	
	private void OnCollisionEnter(Collision col){
		SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
		GetComponent<Audio>().play(0, SFX_volume);
	}
}
