/*
 * Runs one guard of a pair, which can be disabled by bat or smoke triggers, by a level object
 * landing on it, by killEnemy, or by becoming a sheep. Disabling moves it along z to Z_DIS_POS,
 * and if its partner is already disabled it releases the OrcBoss. Enabling moves it back unless it
 * was destroyed.
 */
using UnityEngine;

public class GuardBoss : MonoBehaviour, IInteractiveObject {
	
	private const float Z_DIS_POS = 0.3f;
	private Vector3 startPos;
	private float startPnt;
	
	private GameVariables gv;
	public bool isTurned = false;
	public Transform partner;
	private GuardBoss gb;
	public Transform boss;
	
	private AnimationHelper ah;
	private EmoteManager em;
	
	private float SFX_volume;
	
	private bool isSheep = false;
	private bool isDestroyed = false;
	public bool isDisable = false;
	private bool isDead = false;

	/// <summary>
	/// Matched exactly against the entering collider's name.
	/// </summary>
	private string[] disableItems = {"Bat", "Smoke(Clone)"};
	
	void Start () {
		
		em = Functions.findInChilds(transform, typeof(EmoteManager)).GetComponent<EmoteManager>();
		
		ah = GetComponent<AnimationHelper>();
		gb = partner.GetComponent<GuardBoss>();
		// Flips the sprite once at startup for guards placed facing the other way.
		if (isTurned) {
			Vector3 k = transform.localScale;
			k.x = -k.x;
			transform.localScale = k;	
		}
		LevelEventManager.OnCheckpoint += OnCheckpoint;
		LevelEventManager.OnGameDynamicStart += OnDynamicStart;
		LevelEventManager.OnLevelFinish += OnFinish;
		
		gv = GameObject.Find("GameVariables").GetComponent<GameVariables>();
		
		if (!PlayerPrefs.HasKey("SFX_VOL")) {
			SFX_volume = 0.5f;
		} else {
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");	
		}
	}
	
	void Update () {
		// The sheep animation wins over the disabled one.
		if (isSheep) {
			ah.AnimateSprite(8, 16, 0, 12, 10);
		} else if (isDisable)
			ah.AnimateSprite(8, 16, 0, 9, 7);
		else
			ah.AnimateSprite(8, 16, 0, 14, 1);
	}
	
	protected void tranInSheep() {
		// gv.isSheeped is shared through the GameVariables object, so after one transformation
		// later attempts only show anger and play sound 1.
		if (!gv.isSheeped) {
			transform.Find("MagicSmoke").GetComponent<MagicSmoke>().turnSmoke = true;
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
			GetComponent<Audio>().play(0, SFX_volume);
			gv.isSheeped = true;
			disableEnemy();
			isSheep = true;
		} else {
			em.resetEmote();
			em.setEmote(EmoteStatus.ANGER, 3f);
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
			GetComponent<Audio>().play(1, SFX_volume);
		}
	}
	
	public void OnContact(Event e) {
		switch (VampGirl.selectedStaticPower) {
			case BatPowerStatic.BAT_POWER:
				GameObject bg = GameObject.Find("Bat");
				// A bat is sent only if none is active and this guard is still enabled.
				if (!bg.GetComponent<BatGenerator>().isBatActive)
					if (!isDisable)
					{
						bg.GetComponent<BatGenerator>().setBatOnEnemy(transform.collider);
						em.setEmote(EmoteStatus.FEAR, 3f);
					}
				break;
				
			case BatPowerStatic.TRANSFORMATION_POWER:
				em.setEmote(EmoteStatus.EMBARRASSMENT, 3f);
				tranInSheep();
				break;		
		}
	}
	
	protected void OnDynamicStart() {
		startPos = transform.position;
	}
	
	/// <summary>
	/// Restores only the position recorded at dynamic start and leaves the disabled and sheep flags
	/// set.
	/// </summary>
	protected void OnCheckpoint() {
		em.resetEmote();
		transform.position = startPos;
	}
	
	protected void OnFinish() {
		LevelEventManager.OnCheckpoint -= OnCheckpoint;
		LevelEventManager.OnGameDynamicStart -= OnDynamicStart;
		LevelEventManager.OnLevelFinish -= OnFinish;
	}

	void OnCollisionEnter(Collision collision) {
		Bounce(collision);	
	}
	
	void OnCollisionStay(Collision collision) {
		Bounce(collision);	
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			Debug.Log("LOL!");
		}
		foreach (string it in disableItems)
			if (it == other.name) {
				disableEnemy();
				break;
			}
	}
	
	void OnTriggerExit(Collider other) {
		foreach (string it in disableItems)
			if (it == other.name) {
				enableEnemy();
				break;
			}
	}
	
	private void Bounce(Collision collision) {
		foreach (ContactPoint point in collision.contacts) {
			if (point.otherCollider.gameObject.layer == LayerConts.LEVEL_MAIN) {
				// A level collider positioned above the guard marks it destroyed for good, and
				// enableEnemy then returns early.
				if (point.otherCollider.transform.position.y > transform.position.y) {
					isDestroyed = true;
					disableEnemy();
				}
			}
		}
	}
	
	public void killEnemy() {
		em.setEmote(EmoteStatus.EMBARRASSMENT, 3f);
		gameObject.layer = LayerConts.DEAD;
		isDead = true;
		disableEnemy();
	}
	
	public void disableEnemy() {
		// The partner is checked before this guard's own flag is set, so the boss is released when
		// the second guard of the pair is disabled. Later calls release it again.
		if (gb.isDisable)
		{
			boss.GetComponent<OrcBoss>().releaseBoss();
			boss.GetComponent<OrcBoss>().isKilled = true;
		}
		isDisable = true;
		transform.position = new Vector3(transform.position.x, transform.position.y, Z_DIS_POS);
	}
	
	public void enableEnemy() {
		if (isDestroyed)
			return;
		isDisable = false;
		transform.position = new Vector3(transform.position.x, transform.position.y, 0.01f);
	}
}
