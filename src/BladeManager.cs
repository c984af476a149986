/*
 * When the player or an enemy enters, plays a sound and starts every sibling Blade swinging. It
 * then drags the victim along x toward this object at 1 unit per second until the two line up.
 */
using UnityEngine;

public class BladeManager : MonoBehaviour
{
	// Use this for initialization
	private const float PSPD = 1f;
	private Transform victim;
	private float SFX_volume;
	void Awake()
	{
		//Get audio
		if(!PlayerPrefs.HasKey("SFX_VOL"))
			SFX_volume = 0.5f;
		else
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
	}
	// Update is called once per frame
	void Update ()
	{
		pullVictim();
	}
	//Pressed IT!!
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player" || other.tag == "enemy")
		{
			//audio
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
			gameObject.GetComponent<Audio>().play(0, SFX_volume);
			foreach(Transform ch in transform.parent)
			{
				if(ch.GetComponent<Blade>() != null)
				{
					victim = other.transform;
					ch.GetComponent<Blade>().inTrap = true;
					if(other.tag == "enemy")
						ch.GetComponent<Blade>().isEnemy = true;
				}
			}
		}
	}
	//PULL !!
	protected void pullVictim()
	{
		if(victim == null)
			return;

		Vector3 pos = victim.position;
		float targX = this.transform.position.x;
		if(pos.x == targX)
		{
			victim = null;
			return;
		}
		// The clamp keeps a step from passing targX. At x 3.05 with target 3 and a 0.1 s frame,
		// 2.95 clamps to 3, and the next frame's equality clears victim.
		pos = new Vector3(Mathf.Clamp(pos.x+((pos.x > targX) ? -PSPD : PSPD) * Time.deltaTime, (pos.x > targX ? targX : pos.x) , (pos.x < targX ? targX : pos.x)), pos.y, pos.z);
		victim.position = pos;
	}

}
