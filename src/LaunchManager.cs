/*
 * Drives grenade aiming and throwing once onSelect freezes the player. While she stands still, a
 * held or dragged pointer sets the target tP, clamped around her position sP. drawTrajectory then
 * places dot markers along the ballistic arc and a ring where it first meets ground, leaving pB
 * and dT for createGrenade. A short tap without movement throws. Checkpoint, completion and
 * failure events cancel aiming.
 */
using UnityEngine;

public class LaunchManager : MonoBehaviour {

	/// <summary>
	/// Only every RJ-th trajectory point is sphere-cast against the ground, starting from the
	/// previous checked point pB.
	/// </summary>
	private const int RJ = 2;

	private const float V_MULTI = 4f;
	private const float R_MAX = 0.8f; // from center
	/// <summary>
	/// Time step between trajectory points; 50 points span 1.5 s of flight.
	/// </summary>
	private const float D_T = 0.03f;

	private const float Z_BALLS_POS = -5f;
	private const float GRAN_RAD = 0.07f;
	private const float RING_RAD = 0.05f;

	private const float TAB_DELAY = 0.3f;
	private const float TAB_DIS = 0.07f;

	private const int P_MAX = 50; // amount trajectory points

	public Transform gb; // for ray cast
	public Transform ball; // trajectory
	public Transform aimRing;

	public bool isFirst = true;

	private VampGirl     vpScript;
	private bool         isStart;
	private bool         isPhone = true;

	public  Transform    grenade; 
	private Transform[]	 balls;

	private bool isPress;
	private int  mask;
	private Vector3 safePos;
	private float   tabBuf;

	private Vector3 firstPos;
	private bool    isHit;
	private Vector3 pB; // pass point
	private Vector2 tP; // touch
	private Vector2 sP; // start

	private float dT;

	private void Start () {
		isPhone = false;

		safePos = new Vector3 (0, 0, -20f);

		vpScript  = GameObject.FindGameObjectWithTag("Player").GetComponent<VampGirl>();
		balls     = new Transform[P_MAX];	
		// The prefab reference is replaced by its own instance, which is parked at safePos (z =
		// -20) when not in use.
		aimRing   = Instantiate (aimRing, safePos, Quaternion.identity) as Transform;
		mask      = 1 << LayerConts.LEVEL_GROUND;

		LevelEventManager.OnCheckpoint += onCheckpoint;
		LevelEventManager.OnLevelFinish += onFinish;
		LevelEventManager.OnLevelComplete += onCheckpoint;
		LevelEventManager.OnLevelFail += onCheckpoint;
		}

	public void onHover() {
	}

	public void onUnHover() {
	}

	/// <summary>
	/// Stops the player and sets the shared grenadeBlock flag until endAim clears it.
	/// </summary>
	public void onSelect() {
		vpScript.stopFlag = true;
		isStart       = true;

		GameVariables.Instance.grenadeBlock = true;
	}

	private void Update() {
		if(!isStart) {
			return;
		}
		
		if (Input.GetMouseButtonDown(0)) {
			isPress = true;
			firstPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}

		// Aim updates only at zero horizontal speed; the release check below runs regardless.
		if(vpScript.getCurrentMovementSpeed().x == 0) {

			sP = vpScript.transform.position;

			if (isPress) {
			// tabBuf counts press time up to TAB_DELAY. Moving more than TAB_DIS from firstPos
			// adds a whole TAB_DELAY at once, marking the press as a drag.
			if(tabBuf <= TAB_DELAY) {
				tabBuf += Time.deltaTime;
				Vector3 tMP = Camera.main.ScreenToWorldPoint (isPhone ? Input.touches [0].position : (Vector2)Input.mousePosition);
				if (Mathf.Sqrt (Mathf.Pow (tMP.x - firstPos.x, 2f) + Mathf.Pow (tMP.y - firstPos.y, 2f)) > TAB_DIS) {
					tabBuf += TAB_DELAY;
				}
			}

			if (tabBuf > TAB_DELAY) {
				tP = Camera.main.ScreenToWorldPoint (isPhone ? Input.touches [0].position : (Vector2)Input.mousePosition);

				// Each axis is clamped separately to R_MAX; for example, player x 2 and pointer x
				// 3.5 give tP.x 2.8.
				if (Mathf.Abs (tP.x - sP.x) > R_MAX) {
					tP.x = (tP.x - sP.x > 0 ? sP.x + R_MAX : sP.x + -R_MAX);
				}
				if (Mathf.Abs (tP.y - sP.y) > R_MAX) {
					tP.y = (tP.y - sP.y > 0 ? sP.y + R_MAX : sP.y + -R_MAX);
				}
			}
			} else {
				// Without a press, the first frame aims 0.5 ahead in the facing direction and 0.3
				// up.
				if(isFirst) {
					tP = new Vector2(sP.x + 0.5f * (vpScript.ForwardMove ? 1 : -1) , sP.y + TAB_DELAY);
					isFirst = false;
				}
			}

			drawTrajectory();
		}

		if(isPhone ? Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled : Input.GetMouseButtonUp(0)) {
			if(isPress) {
			// Only a short tap that never became a drag throws. Velocity is the clamped offset
			// times V_MULTI, so at most 3.2 per axis.
			if(tabBuf < TAB_DELAY) {
				createGrenade((tP.x - sP.x) * V_MULTI, (tP.y - sP.y) * V_MULTI, pB);

				endAim ();
				Camera.main.GetComponent<LevelGUIManager>().GUIStatus = GUIStatus.HUD;

				vpScript.animateThrow(0.6f);
			}
			}

			isPress = false;
			tabBuf = 0;
		}
	}

	private void onCheckpoint() {
		endAim ();
		isPress = false;
		tabBuf   = 0;
	}

	private void endAim() {
		clearTrajectory();
		isStart = false;
		GameVariables.Instance.grenadeBlock = false;

		isFirst = true;
	}

	private void onFinish() {
		// Removes all four handlers added in Start.
		LevelEventManager.OnCheckpoint -= onCheckpoint;
		LevelEventManager.OnLevelComplete -= onCheckpoint;
		LevelEventManager.OnLevelFail -= onCheckpoint;
		LevelEventManager.OnLevelFinish -= onFinish;
	}

	protected void drawTrajectory() {
		isHit = false;
		for(int i=0; i < P_MAX; i ++) {
		if(!isHit) {
			// Position at time D_T*i under gravity, with launch velocity (tP - sP)*V_MULTI; for
			// example, i = 10 is t = 0.3 s.
			Vector2 ballPos = new Vector2(sP.x + (tP.x - sP.x) * V_MULTI * D_T * i, sP.y + ((tP.y - sP.y) * V_MULTI * D_T * i + Mathf.Pow(D_T * i, 2) * Physics.gravity.y * 0.5f));

			if(balls[i] == null) {
				balls[i] = Instantiate(ball, safePos, Quaternion.identity) as Transform;
			}
			balls[i].position = new Vector3(ballPos.x, ballPos.y, Z_BALLS_POS);

			if(i % RJ == 0) {
				Vector3 currPos = new Vector3(ballPos.x, ballPos.y, 0);
				RaycastHit hit;

				// Casts from the last checked point to this one over their distance; point 0 only
				// seeds pB.
				if(i != 0 && Physics.SphereCast(pB, GRAN_RAD, currPos - pB, out hit,  Mathf.Sqrt(Mathf.Pow(currPos.x - pB.x, 2) + Mathf.Pow(currPos.y - pB.y, 2)), mask)) {
					Vector3 targetPos = hit.point;
					targetPos.z = Z_BALLS_POS;
					// The ring is nudged above or below the hit, depending on which side of the
					// collider's center it landed.
					targetPos.y = targetPos.y > hit.collider.bounds.center.y ? targetPos.y + RING_RAD : targetPos.y - RING_RAD;

					aimRing.position = targetPos;
					isHit = true;

					// Hit time is handed to the grenade as its fuse; with no hit the fuse is the
					// whole arc's time.
					dT = D_T * i;
				}
				// After a hit, pB stays at this sample, which becomes the grenade's detonation
				// point.
				pB = currPos;
			}
			}

			// Dots from the hit onward are parked at safePos, hiding the arc past impact.
			if(isHit && balls[i] != null) {
				balls[i].position = safePos;
			}
		}

		// With no ground hit within 50 points, the ring is hidden and the fuse is the full 1.5 s.
		if(!isHit) {
			aimRing.position = safePos;
			dT = D_T * P_MAX;
		}
	}
	
	/// <summary>
	/// Reads dT from the latest drawTrajectory call, so aiming must have drawn at least once.
	/// </summary>
	protected void createGrenade(float xv, float yv, Vector3 point) {
		Transform gr = Instantiate (grenade, transform.position, Quaternion.identity) as Transform;

		gr.rigidbody.velocity = new Vector3(xv, yv, 0);
		gr.GetComponent<LaunchGrenade>().point = point;
		gr.GetComponent<LaunchGrenade>().dT = dT;
	}

	public void clearTrajectory() {
		aimRing.position = safePos;
		for(int i = 0; i < P_MAX; i ++) {
			if(balls[i] != null) {
				balls[i].position = safePos;
			}
		}
	}
}
