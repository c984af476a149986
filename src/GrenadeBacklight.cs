/*
 * Shows a pulsing aim marker ahead of the Player while isActive is set, and on request spawns
 * smoke at the marker after a delay. Update either tracks the Player with alpha swinging between
 * about 0.1 and 0.6, or parks the marker at z -16 with minimum alpha. Setting wantCreate records
 * the explosion point; Update then holds the VampGirl stop flag for one second and creates smoke
 * after 1.5 s. Checkpoints cancel both states.
 */
using UnityEngine;

public class GrenadeBacklight : MonoBehaviour {

	public float X_OFFSET = 2.5f;
	private const float Z_B_POS = 0.0f;
	private const float Z_S_POS = 0.5f;
	private const float Y_OFFSET = 0.3f;
	private const float VG_STOP_TIME = 1f;
	private const float EXPLOS_DELAY = 1.5f;
	private const float MAX_ALFA = 0.6f;
	private const float MIN_ALFA = 0.1f;
	private const float TIME_SCALE = 1.0f;
	private const float SAFE_POS = -16f;

	private Transform vg;
	private Vector3 explosionPos = Vector3.zero;
	public Transform smoke;
	private float throwBuf = 0;
	public bool isactive = false;
	private bool wantcreate = false;

	private bool isIncrease;

	// Use this for initialization
	void Start () {
		LevelEventManager.OnCheckpoint += OnCheckpoint;	
		LevelEventManager.OnLevelFinish += OnFinish;
		
		// Detaching means the marker's position comes only from the Player tracking in Update, not
		// from a parent.
		transform.parent = null;
		vg = GameObject.FindGameObjectWithTag ("Player").transform;
		renderer.material.color = new Color (renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, MIN_ALFA);
	}

	protected void OnCheckpoint (){
		isActive = false;
		wantCreate = false;
	}

	protected void OnFinish (){
		LevelEventManager.OnCheckpoint -= OnCheckpoint;	
		LevelEventManager.OnLevelFinish -= OnFinish;
	}

	public bool isActive { get {
			return isactive;
		} 
		set {
			isactive = value;
		}}

	public bool wantCreate { get {
			return wantcreate;
		} set {
			wantcreate = value;
			if (wantcreate) {
				// The point is captured at the moment of the request, so smoke appears where the
				// marker was then even if it moves during the wait.
				explosionPos = transform.position;
			}
		}}
		
	
	// Update is called once per frame
	void Update () {
		if (isActive) {
			activeBL();	
		}else{
			unactiveBL();	
		}
		
		if (wantCreate) {
			throwBuf += Time.deltaTime;
			// The Player is stopped for the first second of the 1.5 s wait and released for the
			// remainder.
			if (throwBuf < VG_STOP_TIME ){
				vg.GetComponent<VampGirl>().stopFlag = true;
			}else {
				vg.GetComponent<VampGirl>().stopFlag = false;
			}
			if (throwBuf > EXPLOS_DELAY) {
				createSmoke ();
				vg.GetComponent<VampGirl>().stopFlag = false;
				throwBuf = 0;
				wantCreate = false;
			}
		}
		
	}
	
	protected void activeBL (){
		// The marker is placed X_OFFSET times the Player's getDir value along x and 0.3 above the
		// Player, at z 0.
		transform.position = new Vector3 (vg.position.x + vg.GetComponent<VampGirl>().getDir() * X_OFFSET, vg.position.y + Y_OFFSET, Z_B_POS);
		// Alpha bounces at 1 per second: past 0.6 it starts falling and below 0.1 it starts
		// rising, so one full cycle takes about a second.
		if (renderer.material.color.a > MAX_ALFA) {
			isIncrease = false;
		}
		if (renderer.material.color.a < MIN_ALFA) {
			isIncrease = true;
		}
		if (isIncrease){
			renderer.material.color = new Color (renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a + Time.deltaTime*TIME_SCALE);
		}else{

			renderer.material.color = new Color (renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a - Time.deltaTime*TIME_SCALE);
		}

	}
	
	public void createSmoke (){
		Transform newSmoke = Instantiate(smoke, explosionPos, Quaternion.identity) as Transform;
		newSmoke.name = "Smoke(Clone)";
	}
	
	protected void unactiveBL () {
		renderer.material.color = new Color (renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, MIN_ALFA);
		transform.position = new Vector3 (transform.position.x, transform.position.y, SAFE_POS);
	}
}
