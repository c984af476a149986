/*
 * A wooden piece held by a HingeJoint gives way when first hit by something not tagged
 * "manipulableObject". After 0.15 seconds the joint's break force is set to 0 with a sound, and
 * 0.3 seconds after the hit its collider is disabled. OnDynamicStart records position, rotation
 * and broken state for OnCheckpoint to restore.
 */
using UnityEngine;

public class WoodDestroyer : MonoBehaviour
{
	private const float BRAK_TIME = 0.15f;
	private float SFX_volume;
	private Vector3 startPos;
	private Quaternion startRot;
	private bool isDestrOnStart;

	private bool isDestroyed;
	private float bufTime;

	// Use this for initialization
	void Start ()
	{
		LevelEventManager.OnCheckpoint += this.OnCheckpoint;
		LevelEventManager.OnGameDynamicStart += this.OnDynamicStart;
		LevelEventManager.OnLevelFinish += this.OnFinish;

		//Get audio
		if(!PlayerPrefs.HasKey("SFX_VOL"))
			SFX_volume = 0.5f;
		else
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
	}

	protected void OnDynamicStart()
	{
		startPos = transform.position;
		startRot = transform.rotation;
		// Only pieces intact at this snapshot are rebuilt on a checkpoint.
		isDestrOnStart = isDestroyed;
	}

    protected void OnCheckpoint()
    {
		if(isDestroyed && !isDestrOnStart)
		{
    		isDestroyed = false;
			collider.enabled = true;
			transform.position = startPos;
			transform.rotation = startRot;
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			// The rebuilt piece gets a new HingeJoint with default settings.
			gameObject.AddComponent<HingeJoint>();
		}
    }

	protected void OnFinish()
	{
		LevelEventManager.OnCheckpoint -= this.OnCheckpoint;
		LevelEventManager.OnGameDynamicStart -= this.OnDynamicStart;
		LevelEventManager.OnLevelFinish -= this.OnFinish;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!isDestroyed)
			return;

		bufTime -= Time.deltaTime;

		if(bufTime < 0)
		{
			// A break force of zero snaps the joint at the next physics step, so the sound plays
			// once and later frames skip this block.
			if(transform.hingeJoint != null && transform.hingeJoint.breakForce != 0)
			{
				// Systems with 600 MB of memory or less skip only the sound.
				if(SystemInfo.systemMemorySize > 600)
				{
					SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
					gameObject.GetComponent<Audio>().play(0, SFX_volume);
				}
				transform.hingeJoint.breakForce = 0;
			}
			// With bufTime counting down from 0.15, the collider goes off below -0.15, which is
			// 0.3 seconds after the hit.
			if(bufTime < -BRAK_TIME)
			{
				if(collider.enabled)
					collider.enabled = false;
			}
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		// Repeated collisions cannot restart the break timer.
		if(isDestroyed || collision.transform.tag == "manipulableObject")
			return;

		isDestroyed = true;
		bufTime = BRAK_TIME;
	}
}
