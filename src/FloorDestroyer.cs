/*
 * A floor piece that breaks when the ButtonColapser switch fires and is restored at checkpoints.
 * OnSwitch starts a short random delay. When the delay runs out, Update plays sound 0 and sets the
 * hinge's break force to zero, then disables the collider after a further equal wait.
 * OnDynamicStart records pose and broken state, and OnCheckpoint restores only pieces broken after
 * that snapshot.
 */
using UnityEngine;

public class FloorDestroyer : MonoBehaviour {
	private float BRAK_TIME = 0.1f;	


	private Vector3 startPos;
	private Quaternion startRot;
	private bool isDestrOnStart;
	private bool isDestroyed = false;
	private float bufTime = 0;
	private float SFX_volume;

	// Use this for initialization
	void Start () {
		LevelEventManager.OnCheckpoint += OnCheckpoint;	
		LevelEventManager.OnGameDynamicStart += OnDynamicStart;
		LevelEventManager.OnLevelFinish += OnFinish;
		ButtonColapser.Instance.OnSwitch += OnSwitch;

		// Each piece gets its own delay between 0 and 0.1 s, so a collapsing row does not break
		// all at once.
		BRAK_TIME = Random.value * BRAK_TIME;
		if(!PlayerPrefs.HasKey("SFX_VOL") ){
			SFX_volume = 0.5f;
		}else{
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}
	}

	protected void OnDynamicStart (){
		startPos = transform.position;
		startRot = transform.rotation;
		isDestrOnStart = isDestroyed;
	}

	protected void OnCheckpoint ()
	{
		if (isDestroyed && !isDestrOnStart) {
			isDestroyed = false;
			collider.enabled = true;
			transform.position = startPos;
			transform.rotation = startRot;
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			// A new joint has the default nonzero break force, so the break in Update can happen
			// again after the next switch.
			gameObject.AddComponent<HingeJoint> ();
		}
	}

	protected void OnFinish(){
		LevelEventManager.OnCheckpoint -= OnCheckpoint;	
		LevelEventManager.OnGameDynamicStart -= OnDynamicStart;
		LevelEventManager.OnLevelFinish -= OnFinish;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isDestroyed) {
			return;
		}
		bufTime -= Time.deltaTime;
		if (bufTime < 0) {
			// The sound plays and the hinge breaks once the delay runs out; the zero break force
			// keeps them from repeating until the physics step removes the hinge.
			if(transform.hingeJoint != null && transform.hingeJoint.breakForce != 0){
				gameObject.GetComponent<Audio >().play(0, SFX_volume);
				transform.hingeJoint.breakForce = 0;
			}
			// The collider turns off once bufTime passes -BRAK_TIME, that is, twice the piece's
			// delay after the switch.
			if (bufTime < -BRAK_TIME && collider.enabled) {
				collider.enabled = false;
			}
		}
		SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
	}

	public void OnSwitch () {
		if (isDestroyed)
						return;
		isDestroyed = true;
		bufTime = BRAK_TIME;
			}
		}
