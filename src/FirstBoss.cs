/*
 * Drives a boss that walks after a bag that enters its area and catches itself under a cage.
 * OnBagEnter and OnBagExit set the target, and each Update runs moveBoss, which nudges the bag
 * toward the cage x and steers the boss there. The catch fires when the bag is near the cage x and
 * the cage is under CATCH_HEIGHT above the boss. A player staying in the trigger starts a timed
 * push and then a level fail. goForward, goBackward and wait change only speed; Update applies it
 * to the position last, after every override.
 */
using UnityEngine;

public class FirstBoss : MonoBehaviour, IBagHarvester, IInteractiveObject {

	/// <summary>
	/// Times in seconds, compared against pushBuf, which grows by Time.deltaTime while wantPush is
	/// set.
	/// </summary>
	private const float PUSH_DELAY = 0.1f;
	private const float PUSH_TIME = 0.2f;
	private const float FLY_TIME = 1f;
	private const float DEFEAT_TIME = 3f;
	/// <summary>
	/// Horizontal distances in world units, all measured along x.
	/// </summary>
	private const float BAG_TOL = 0.3f;
	private const float PUT_DIS = 0.15f;
	private const float ACCEL = 8f;
	private const float MAX_SPEED = 0.6f;
	private const float TOL_POS = 0.2f;
	private const float LIE_POS = 0.01f;
	private const float AVOID_DIS = 0.5f;
	private const float CATCH_HEIGHT = 0.3f;
	private const float DISABLE_Z_POS = 0.9f;
	private bool isDefeat = false;
	private float pushBuf = 0f;
	private bool isPushed = false;
	public Transform Level;
	
	private Transform bagTarget = null;
	private bool haveBag = false;
	private float startXPos;
	private bool isCatched = false;
	private float speed = 0f;
	
	private Vector3 forwScale;
	private Vector3 backScale;
	private AnimationHelper ah;
	public EmoteManager em;
	private Vector3 startPos;
	private float SFX_volume;
	
	//Push animation
	private bool animPush = false;
	
	//Pushing
	private bool wantPush = false;
	public Transform Cage;

	void Start () 
	{
		em = Functions.findInChilds(transform, typeof(EmoteManager)).GetComponent<EmoteManager>();
		startPos = Cage.position;
		
		ah = GetComponent<AnimationHelper>();
		
		backScale = transform.localScale;
		// Mirrors x, so goForward shows the sprite flipped from its starting facing.
		forwScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		 
		startXPos = transform.position.x;
		
		// Both handlers are removed again in OnFinish.
		LevelEventManager.OnCheckpoint += OnCheckpoint;
		LevelEventManager.OnLevelFinish += OnFinish;
		
		if (!PlayerPrefs.HasKey("SFX_VOL")) {
			SFX_volume = 0.5f;
		} else {
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");	
		}
	}
	
	/// <summary>
	/// After a catch nothing is reset, so the captured state survives checkpoints.
	/// </summary>
	private void OnCheckpoint() {
		if (!isCatched) {
			Cage.position = startPos;
			Level.GetComponent<Level>().isRightUp = true;
			wantPush = false;
			isPushed = false;
			isDefeat = false;
			pushBuf = 0f;
		}
	}
	
	public void OnContact(Event e) {
		if (e.type == EventType.MouseDown)
			GetComponent<Audio>().play(0, SFX_volume);
	}	

	void Update () 
	{
		if (bagTarget != null) {
			em.setEmote(EmoteStatus.LOVE, 0.5f);
			if (!isCatched && haveBag)
				if (Mathf.Abs(bagTarget.position.x - Cage.position.x) < BAG_TOL) {
					// Example: a cage at y 1.2 over a boss at y 1.0 gives 0.2 < 0.3, so the catch
					// fires.
					if (Cage.position.y - transform.position.y < CATCH_HEIGHT) {
						isCatched = true;
						// Shifting both objects by +0.9 on z moves them back together.
						transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + DISABLE_Z_POS);
						Cage.position = new Vector3(Cage.position.x, Cage.position.y, Cage.position.z + DISABLE_Z_POS);
					}
				}
		}
		
		if (wantPush) {
			pushBuf += Time.deltaTime;
			// The push and its sound fire once PUSH_DELAY (0.1 s) has passed, and isPushed limits
			// them to once until a checkpoint.
			if (pushBuf > PUSH_DELAY && !isPushed) {
				pushGirl();
				GetComponent<Audio>().play(1, SFX_volume);
			}
			// From 0.8 s on, the push animation stops and the Level flag is cleared each frame.
			if (pushBuf > 0.8f) {
				Level.GetComponent<Level>().isRightUp = false;
				animPush = false;
			}
			// isDefeat makes the level fail fire only once per push, at pushBuf past 3 s.
			if (pushBuf > DEFEAT_TIME && !isDefeat) {
				isDefeat = true;
				LevelEventManager.TriggerLevelFail();
			}
		}
		// moveBoss picks a direction first, and the checks below can override it before the move.
		moveBoss();
		
		//Закрывает случай от спрыгивания с ящика
		if (!Cage.GetComponent<Cage>().isUp) {
			if (Cage.collider.bounds.center.y > transform.position.y && !haveBag) {
				// This predicts next frame's x. If it would leave AVOID_DIS, two wait calls slow
				// the boss at twice ACCEL (16 per s²).
				if (Mathf.Abs(transform.position.x + speed * Time.deltaTime - Cage.position.x) > AVOID_DIS) {
					wait();
					wait();
				}
			}
		}
		
		// A caught boss ignores moveBoss and brakes to zero each frame.
		if (isCatched) {
			em.setEmote(EmoteStatus.EMBARRASSMENT, 0.5f);
			speed = 0;
			Level.GetComponent<Level>().isRightUp = false;
			wait();
		}
		
		//Move 
		transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, transform.position.y, transform.position.z);
		if (animPush)
			ah.AnimateSprite(8, 8, 0, 5, 7, pushBuf / PUSH_TIME);
		
		// Reread every frame, so volume changes take effect at once.
		SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
	}	
	
	/// <summary>
	/// Order of priority: stay clear of a lowered cage that is above the boss and not yet carrying,
	/// then chase or carry the bag, else walk back to startXPos. return ends the frame after
	/// avoiding.
	/// </summary>
	public void moveBoss () {
		if (!Cage.GetComponent<Cage>().isUp) {
			if (Cage.collider.bounds.center.y > transform.position.y && !haveBag) {
				if (Mathf.Abs(transform.position.x - Cage.position.x) < AVOID_DIS) {
					if (transform.position.x - Cage.position.x > 0) {
						goForward();
						// When the boss is right of the cage it moves away at double acceleration,
						// capped at MAX_SPEED.
						goForward();
					} else {
						goBackward();
					}
					return;
				}
			}
		}
		
		if (bagTarget != null) {
			if (Mathf.Abs(bagTarget.position.x - Cage.position.x) < BAG_TOL)
				if (Mathf.Abs(bagTarget.position.x - Cage.position.x) > PUT_DIS) {
					if (bagTarget.position.x > Cage.position.x)
						bagTarget.position = new Vector3(Cage.position.x + PUT_DIS, bagTarget.position.y, bagTarget.position.z);
					if (bagTarget.position.x < Cage.position.x)
						bagTarget.position = new Vector3(Cage.position.x - PUT_DIS, bagTarget.position.y, bagTarget.position.z);
				}
			
			// The boss counts as holding the bag whenever it stands within 0.2 of the bag's x.
			if (Mathf.Abs(bagTarget.position.x - transform.position.x) < TOL_POS)
				haveBag = true;
			else
				haveBag = false;
			
			if (haveBag) {
				if (Mathf.Abs(bagTarget.position.x - Cage.position.x) < BAG_TOL) {
					// LIE_POS lets the boss stop once it is within 0.01 of the cage x.
					if (Mathf.Abs(transform.position.x - Cage.position.x) < LIE_POS) {
						wait();	
					}
					else if (transform.position.x - Cage.position.x > 0)
						goBackward();
					else
						goForward();
				} else {
					wait();	
				}
			}
			else if (bagTarget.position.x > transform.position.x)
				goForward();
			else
				goBackward();
			
		} else {
			// Within 0.2 of the start, the boss faces back and brakes.
			if (Mathf.Abs(startXPos - transform.position.x) < TOL_POS) {
				transform.localScale = backScale;
				wait();	
			}
			else if (startXPos < transform.position.x) {
				goBackward();
			}
			else {
				goForward();
			}
		}
	}
	
	/// <summary>
	/// Brakes toward zero without passing it. At speed 0.6 and deltaTime 0.02, one call leaves
	/// 0.44.
	/// </summary>
	public void wait() {
		ah.AnimateSprite(8, 8, 0, 0, 24);
		if (speed < 0) {
			speed += Time.deltaTime * ACCEL;
			if (speed > 0) speed = 0f;
		} else if (speed > 0) {
			speed -= Time.deltaTime * ACCEL;
			if (speed < 0) speed = 0f;
		}
	}
	
	public void goForward() {
		ah.AnimateSprite(8, 8, 0, 3, 16);
		transform.localScale = forwScale;
		// From rest, MAX_SPEED 0.6 is reached after 0.075 s at ACCEL 8.
		speed += Time.deltaTime * ACCEL;
		if (speed > MAX_SPEED)
			speed = MAX_SPEED;
	}
	
	public void goBackward() {
		ah.AnimateSprite(8, 8, 0, 3, 16);
		transform.localScale = backScale;
		speed -= Time.deltaTime * ACCEL;
		if (speed < -MAX_SPEED)
			speed = -MAX_SPEED;
	}
	
	/// <summary>
	/// Sets the push flags every frame of contact. Only OnCheckpoint clears wantPush.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if (other.tag == "Player") {
			em.setEmote(EmoteStatus.EXCLAMATION, 3f);
			wantPush = true;
			animPush = true;
		}
	}
	
	protected void pushGirl()
	{
		if (!isPushed)
		{
			// Pushes the player relative to the cage's x position.
			GameObject.FindGameObjectWithTag("Player").GetComponent<VampGirl>().pushMe(Cage.position.x, 1);
			isPushed = true;
		}
	}
	public void OnBagEnter(Transform bag) {
		bagTarget = bag;
	}
	/// <summary>
	/// Clears the target whichever bag left.
	/// </summary>
	public void OnBagExit(Transform bag) {
		bagTarget = null;
	}
	
	private void OnFinish() {
		LevelEventManager.OnCheckpoint -= OnCheckpoint;
		LevelEventManager.OnLevelFinish -= OnFinish;	
	}
}
