/*
 * The player within 1.5 units gets a love emote, and entering the trigger stops the player. Two
 * seconds later the boss is released every frame for 4 more seconds, and then the level fails.
 * When "Village_Boss" touches the bait, it disappears 1 second later. Checkpoints rewind the
 * timers, and level finish unsubscribes the handlers.
 */
using UnityEngine;

public class Bait : MonoBehaviour
{
	private const float RELEASE_TIME = 2;
	private const float END_TIME = 4;
	private const float DISABLE_TIME = 1;

	public Transform boss;
	private bool inTrap;
	private float releTime;
	private float endTime;
	private float disTime;
	private bool isCrushed;

	private Transform vamp;

	// Use this for initialization
	void Start ()
	{
		vamp = GameObject.FindGameObjectWithTag("Player").transform;
		setBuffors();
		LevelEventManager.OnGameDynamicStart += this.OnDynamicStart;
		LevelEventManager.OnCheckpoint += this.OnCheckpoint;
		LevelEventManager.OnLevelFinish += this.OnFinish;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Mathf.Abs(vamp.position.x - transform.position.x) < 1.5f && !isCrushed)
			vamp.GetComponent<VampGirl>().em.setEmote(EmoteStatus.LOVE, 1f);
		if(inTrap)
		{
			releTime -= Time.deltaTime;
			// Once endTime drops below 0 this test turns false, so TriggerLevelFail fires only
			// once until a checkpoint resets the timers.
			if(releTime < 0 && !(endTime < 0))
			{
				boss.GetComponent<OrcBoss>().releaseBoss();
				endTime -= Time.deltaTime;
				if(endTime < 0)
				{
					LevelEventManager.TriggerLevelFail();
				}
			}
		}
		if(isCrushed)
		{
			disTime -= Time.deltaTime;
			if(disTime < 0)
			{
				gameObject.active = false;
				GameObject.Find("HeartParticle").renderer.enabled = false;
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.transform.tag == "Player")
		{
			other.GetComponent<VampGirl>().stopFlag = true;
			inTrap = true;
		}
		if(other.transform.name == "Village_Boss")
			isCrushed = true;
	}

	protected void setBuffors()
	{
		releTime = RELEASE_TIME;
		endTime = END_TIME;
		disTime = DISABLE_TIME;
	}

	protected void OnDynamicStart(){	}

    protected void OnCheckpoint()
    {
		// isCrushed is not cleared here.
		setBuffors();
		inTrap = false;
    }

	protected void OnFinish()
	{
		LevelEventManager.OnGameDynamicStart -= this.OnDynamicStart;
		LevelEventManager.OnCheckpoint -= this.OnCheckpoint;
		LevelEventManager.OnLevelFinish -= this.OnFinish;
	}
}
