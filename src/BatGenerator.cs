/*
 * Shows a bat particle effect around a collider, either fixed at that collider or following an
 * enemy, and reports cooldown progress. formBat starts the LevelGUIManager cooldown, resets
 * buftime, resizes the box collider to the target's bounds plus a margin, and moves the four named
 * child bats to its sides. Update keeps the effect on while particles play or the cooldown runs,
 * then hides it at z -14. Checkpoints clear the effect, and the level-finish event unsubscribes
 * both handlers.
 */
using UnityEngine;

public class BatGenerator : MonoBehaviour {

	private const float BAT_MARGIN = 0.05f;
	private const float START_VOL = 0.5f;
	


	private float buftime = 0;
	private bool batActive = false;

	private LevelGUIManager gm;

	/// <summary>
	/// The cooldown length is read from LevelGUIManager's table at the bat power index when the
	/// component is created.
	/// </summary>
	private float BAT_COOLDOWN = LevelGUIManager.COOLTIME[(int)BatPowerDynamic.BAT_POWER];
	private float batMargin = BAT_MARGIN;

	private float SFX_volume;

	private Transform target = null;

	/// <summary>
	/// Setting false hides the bats and drops any followed target; setting true plays sound 0 at
	/// the current volume.
	/// </summary>
	public bool isBatActive { 
		get{
			return batActive;
		}
		set{
			batActive = value;
			if (!batActive) {
				hideBats ();
			}else{
				gameObject.GetComponent<Audio>().play(0, SFX_volume);
			}
		}
	}


	// Use this for initialization
	void Start () {
		gm = Camera.main.GetComponent<LevelGUIManager> ();
		transform.particleSystem.enableEmission = false;
		LevelEventManager.OnCheckpoint += OnCheckpoint;
		LevelEventManager.OnLevelFinish += OnFinish;

		if(!PlayerPrefs.HasKey("SFX_VOL") ){
			SFX_volume = START_VOL;
		}else{
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (buftime < BAT_COOLDOWN) {
			buftime += Time.deltaTime;

		}
		if (isBatActive) {
			// The effect ends only once the particles have stopped and the cooldown has also run
			// out.
			if (!transform.particleSystem.isPlaying && buftime > BAT_COOLDOWN) {
				isBatActive = false;
			}
		}

		if (target != null) {
			keepOnEnemy();
		}
		SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);

	}

	protected void OnCheckpoint(){
		isBatActive = false;
	}
	
	protected void OnFinish(){

		LevelEventManager.OnCheckpoint -= OnCheckpoint;
		LevelEventManager.OnLevelFinish -= OnFinish;
	}

	public void formBat (Collider w) {
		gm.setCooldown (BatPowerDynamic.BAT_POWER);
		buftime = 0;
		isBatActive = true;
		transform.particleSystem.Play ();
		transform.particleSystem.enableEmission = true;
			((BoxCollider)collider).size = new Vector3 (w.bounds.size.x + batMargin, w.bounds.size.y + batMargin, collider.bounds.size.z);
			// Each named child sits half the target's width or height plus the margin from this
			// object's center. For example, a 1-wide target with margin 0.05 puts LeftBat 0.55
			// left of center.
			foreach (Transform t in transform) {
				
			
			if (t.name == "LeftBat") {
					t.position = new Vector3 (transform.position.x - (w.bounds.size.x/2 + batMargin), t.position.y, t.position.z);
			} else if (t.name == "RightBat") {
					t.position = new Vector3 (transform.position.x + (w.bounds.size.x/2 + batMargin), t.position.y, t.position.z);
			} else if (t.name == "TopBat") {
					t.position = new Vector3 (t.position.x, transform.position.y + (w.bounds.size.y/2 + batMargin), t.position.z);
			} else if (t.name == "BottomBat") {
					t.position = new Vector3 (t.position.x, transform.position.y - (w.bounds.size.y/2 + batMargin), t.position.z);
			}
		}
	}

	private void keepOnEnemy () {
		transform.position = new Vector3 (target.collider.bounds.center.x, target.collider.bounds.center.y, 0.01f);
	}

	public void setBatOnEnemy (Collider w) {
		target = w.transform;
		// Enemies get the wider 0.09 margin, and setBatPosition restores the 0.05 default.
		batMargin = 0.09f;
		// formBat runs before the move; the child offsets are relative to this object, so they
		// carry over when it is repositioned.
		formBat(w);
		transform.position = new Vector3( w.bounds.center.x, w.bounds.center.y, 0.01f);
		
	}

	
	public void setBatPosition (Collider w) {
		batMargin = BAT_MARGIN;
		formBat(w);
		transform.position = new Vector3( w.bounds.center.x, w.bounds.center.y, 1.05f);
	}


	
	private void hideBats () {
		target = null;
		transform.particleSystem.enableEmission = false;
		transform.position = new Vector3 (transform.position.x, transform.position.y, -14 );
	}

	public float getBatRatio () {
		// Starts at 0 after formBat and grows toward 1. The last frame's step can carry it
		// slightly past 1 before buftime stops growing.
		return buftime/BAT_COOLDOWN;
	}
}
