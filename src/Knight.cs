/**
 * Knight class
 * It just walks by X coordynate and looking for Player
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Guard state machine driven from Update: checkpoint reset, disable/shadow mode, death, ledge
/// turning and chase. Exactly one of isKnight, isTroll, isHunter or isGolem is expected to be set,
/// since every animation method branches on them and does nothing if none is set.
/// </summary>
public class Knight : MonoBehaviour, IInteractiveObject {
    // **** Constants ****
    // Animatation update interval
    const int WALK_FPS = 16;
    const int RUN_FPS = 25;
    // Delay betwen layer change and animation end
    const float STRIKE_TIME = 0.8f;
    // Z Position when we disabled enemy (shadow mode)
    const float Z_DIS_POS = 0.3f;
    // Critical vertical fall
    const float MAX_VFALL = -2.1f;
    // Time of animation
    const float DIE_TIME = 0.6f;
    /// <summary>
    /// Ledge probe settings used by checkGround: R_X is the forward offset from the centre, R_Y the
    /// downward offset of the ray start, R_D the cast length and R_R the sphere radius.
    /// </summary>
    const float R_X = 0.1f;
    const float R_Y = -0.1f;
    const float R_D = 0.2f;
    const float R_R = 0.05f;
    // Different kind of enemies
    public bool isKnight;
    public bool isTroll;
    public bool isHunter;
    public bool isGolem;
    // Direction of moving
    private bool curDirIsRight = false;

    // Flag of observing an enemy
    private bool isTraget = false;

    // This coordinate is rely X position by we running
    // When we trying to run enemy may stop by some mechanic reasons
    private float enemyPoint = 0f;

    // If enemy can't move handle wil change this variable
    private bool isStop = false;

    // Start position
    private Vector3 startPos;
    /// <summary>
    /// enemyPoint captured at dynamic start, so a checkpoint can restore it together with startPos.
    /// </summary>
    private float startPnt;

    // Walking speed of enemy
    private float walkspeed = 0.35f;
    private float runspeed = 1f;

    // Flag of roughly meeting between enemy and player
	// And wait for animation leyer index change
    public bool inStrike = false;

    // Knight killed div sword animation
    public bool hKilled = false;

    // Special target point for title screen
    public bool havePoint;
    public float commandX;

    // At this time we not moving along side 
	// Stopping between two objects (like elevators play)
    private float returnHight =  0.15f;

    // Don't stop if we just have stoped on other side
    private float moveTimeDelay = 2f;
    /// <summary>
    /// Starts below moveTimeDelay, so isStop clears only after bufTime has grown past
    /// moveTimeDelay.
    /// </summary>
    private float bufTime = 1f;

    private bool waitOnCrush = false;

    private bool isDead = false;
    public bool isDisable = false;
    /// <summary>
    /// Whether the enemy was enabled at dynamic start; a checkpoint only re-enables enemies that
    /// began enabled.
    /// </summary>
    private bool wasEnable = true;

    /// <summary>
    /// Set by OnTriggerStay and cleared at the end of each FixedUpdate, so it holds only while a
    /// punch trigger keeps reporting.
    /// </summary>
    private bool isPounch = false;

    // Reference to animation helper object
    AnimationHelper ah;

    Vector3 frontScale;
    Vector3 backScale;

    MagicSmoke ms;
    Sensor sensor;
    GameVariables gv;
    LevelGUIManager gm;
    [HideInInspector]public EmoteManager em;

    // Thegoor sound sorry my broken englesh :D

    float SFX_volume;

    // For mage girl we need "illusion" skill
    // For setting he need other texture
    // Simple enough
    public Texture illusionTex;
    // Personal buffer texture
    public Texture bufTex;
  
    Vector2 bufScale;
    Vector2 illScale;
	// Flag of "illusion mode"	
    public bool imIllusion = false;

    private float bufIllTime = 0;

    public bool fearGhost = false;

    private bool isSheep = false;

    private float deadBuf = 0;

    // Collision with "ground" objects
    // That's one of implemeted feature
    // We have a lot of diffirent objects that block enemy movement 
    // But ground collider objects can affect to movement as well
    List<Collider> groundsList = new List<Collider>();
    // Halping with feature 
    bool noGround = false;

    // Raycast masks
    int turnMask = 1<<LayerConts.LEVEL_GROUND;

    // Another features with Ground system (elevator collision work good?)
    // Flag of crash avioder in session
    private float cRad = 0.03f;
    private float cHgt = 0.35f;

    private void Awake() {
        gameObject.AddComponent<AnimationHelper>();
        ah = GetComponent<AnimationHelper>();

        sensor = GetComponentInChildren<Sensor>();

        // Keep sound volume
        if(!PlayerPrefs.HasKey("SFX_VOL")){
			SFX_volume = 0.5f;
		}else{
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}     
    }

    // Initialize objects/events
    private void Start(){
        // A random head start, e.g. 0.7 * 2 = 1.4 s, so guards placed together do not pause and
        // resume in step.
        bufTime = Random.value * moveTimeDelay;
        em = Functions.findInChilds(transform, typeof(EmoteManager)).GetComponent<EmoteManager>();

        frontScale = new Vector3(0.5f, 0.5f, 0.5f);
        backScale = new Vector3(-0.5f, 0.5f, 0.5f);
        illScale = new Vector2 (1,1);
        // Keeps the original texture and scale so inEnemyTran can undo the illusion swap.
        bufScale = renderer.material.mainTextureScale;
        bufTex = renderer.material.mainTexture;

        LevelEventManager.OnCheckpoint += OnCheckpoint;
        LevelEventManager.OnGameDynamicStart += OnDynamicStart;
        LevelEventManager.OnLevelFinish += OnFinish;

        enemyPoint = transform.position.x;

        gv = GameObject.Find("GameVariables").GetComponent<GameVariables>();
        Transform v = transform.Find("MagicSmoke");
        if(v!=null){
            ms = v.GetComponent<MagicSmoke>();
        }
        gm = Camera.main.GetComponent<LevelGUIManager>();        
    }

    // Sheep mechanic for mage
    protected void tranInSheep(){
        // gv.isSheeped is shared through GameVariables, so only one enemy can be a sheep at a
        // time; a second attempt only plays anger and a sound.
        if(gv.isSheeped == false){                        
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
			gameObject.GetComponent<Audio>().play(0, SFX_volume);

            gv.isSheeped = true;
            killEnemy();
            isSheep = true;
            if(ms!=null){
                ms.turnSmoke=true;
            }
        }else{
            em.resetEmote();
            em.setEmote(EmoteStatus.ANGER, 3f);
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
            GetComponent<Audio>().play(1, SFX_volume);
            return;
        }
    }

    // Illusion mechanic for mage
    protected void inIllusion(){
        // Only applies when the illusion cooldown has run out; it then restarts the shared
        // cooldown and the local timer with the same length.
        if(gm.coolTime[LevelGUIManager.ILLUSION_CODE] <= 0 && LevelEventManager.LevelStatus == LevelStatus.START){
            renderer.material.mainTexture = illusionTex;
            renderer.material.mainTextureScale = illScale;
            imIllusion = true;
            bufIllTime = LevelGUIManager.COOLTIME[LevelGUIManager.ILLUSION_CODE];
            gm.coolTime[LevelGUIManager.ILLUSION_CODE] = bufIllTime;
        }
    }

    // Retrun to default mode after illusion work
    // Illusion still can work up to 5 second
    // After timer handled will change regular texture
    protected void inEnemyTran(){
        renderer.material.mainTexture = bufTex;
        renderer.material.mainTextureScale = bufScale;
        imIllusion = false;
    }

    // Callback based on Event class for power interaction
    public void OnContact(Event e){
        // Golem is impossible to kill or mage
        if(isGolem){
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
            GetComponent<Audio>().play(0, SFX_volume);
            return;
        }

        switch(VampGirl.selectedStaticPower){
            case BatPowerStatic.BAT_POWER:
                GameObject Bat = GameObject.Find("Bat");
                // A bat is only sent when none is active and this enemy is not disabled.
                if(Bat.GetComponent<BatGenerator>().isBatActive == false && isDisable == false){
                    Bat.GetComponent<BatGenerator>().setBatOnEnemy(transform.collider);
                    em.setEmote(EmoteStatus.FEAR, 3f);
                }
                break;
            case BatPowerStatic.TRANSFORMATION_POWER:
            if(LevelEventManager.LevelStatus == LevelStatus.START){
                em.setEmote(EmoteStatus.EMBARRASSMENT, 3f);
                tranInSheep();            
            }
            break;
            case BatPowerStatic.ILLUSION_POWER:
            if(LevelEventManager.LevelStatus == LevelStatus.START){
                inIllusion();
            }
            break;
        }
    }

    protected void OnDynamicStart(){
        startPos = transform.position;
        startPnt = enemyPoint;
        // Taken at dynamic start, not in Start, so a checkpoint restores the state from when play
        // began.
        wasEnable = !isDisable;
    }

    protected void OnCheckpoint(){
        em.resetEmote();
        fearGhost = false;
        havePoint = false;
        // A dead or fear-ghost enemy is moved back, but enableEnemy refuses it, so it stays
        // shadowed.
        transform.position = startPos;
        enemyPoint = startPnt;
        hKilled = false;
        inStrike = false;
        sensor.hKilled = false;
        sensor.target = null;
        if(wasEnable){
            enableEnemy();
        }
    }

    // Event fire when we finish level and 
    // don't need to listen global events
    protected void OnFinish(){
        // Unsubscribing stops checkpoint or start events from reaching this enemy after the level
        // ends.
        LevelEventManager.OnCheckpoint -= OnCheckpoint;
        LevelEventManager.OnGameDynamicStart -= OnDynamicStart;
		LevelEventManager.OnLevelFinish -= OnFinish;
    }

    // Very important method
    // When game status is fail, it do nothing and wait restart
    // When enemy observe player, we not move as well
    // We set active animation and realise moving
    // If enemy trying to move back when wait other side
    // We move less then READY time
    // Make all things
    private void Update(){
        if(LevelEventManager.LevelStatus == LevelStatus.FAIL){
            sensor.cleanMe();
        }

        // checkEnable and checkStrike run before the isDisable early return, so death, fail and
        // strike animations keep playing while the enemy cannot move.
        checkEmote();
        checkEnable();        
        checkStrike();
        checkGround();

        checkElevator();

        if(imIllusion){
            bufIllTime-=Time.deltaTime;
            if(bufIllTime<=0){
                inEnemyTran();
            }
        }

        // Fall handle
        if(rigidbody.velocity.y < MAX_VFALL){
            waitOnCrush = true;
        }

        if(isSheep){
            if(isTroll){
                ah.AnimateSprite(8,16,0,12,10,WALK_FPS);
            }else
                if(isHunter){
                ah.AnimateSprite(8,16,0,12,10,WALK_FPS);
            }
        }
        // This is important, when enemt disabled 
        // We don't do anything. Even new enemy stop
        // And we need to use animation beetwen
        if(isDisable){
            return;
        }

        // Special code for running enemy on title screen
        if(havePoint){
            // returnHight doubles as the arrival tolerance here: within 0.15 of commandX the enemy
            // stops, otherwise it runs toward it.
            if(Mathf.Abs(transform.position.x-commandX) < returnHight){
                isStop = true;
            }else
            if(transform.position.x > commandX){
                runLeft();            
            }else{
                runRight();
            }
            return;
        }

        // Enemies dances after stops on elevator or some thing this a part of EFFECTS of mechanic
        if(bufTime > moveTimeDelay){
            isStop = false;
        }else{
            bufTime+=Time.deltaTime;
        }

        // Stop for a while when the direction changes
        if(curDirIsRight!=sensor.isRightDir){
            // A direction flip from the sensor forces a pause and restarts the timer, so the guard
            // waits before walking the other way.
            isStop = true;
            bufTime = 0f;
            curDirIsRight = sensor.isRightDir;
        }

        isTraget = sensor.isTarget();
        
        if(!inStrike && !hKilled){
            // Enemy have a target, moving and on ground?
            if(isTraget && LevelEventManager.LevelStatus != LevelStatus.FAIL && !noGround){
                if(curDirIsRight == true){
                    runRight();
                }else{
                    runLeft();
                }
                enemyPoint = transform.position.x;
			// No target, but moving.. You almost moving, don't start retune
       		}else if(!isStop  && LevelEventManager.LevelStatus != LevelStatus.FAIL && !noGround){
                if(curDirIsRight == true){
                    walkRight();
                }else{
                    walkLeft();
                }
            }else{
            // No target and not moving :)
                stopAnim();
            }
        }
    }

    // Move euro

    public void runRight(){
        animateRun();
                
        transform.position = new Vector3(transform.position.x + runspeed*Time.deltaTime, transform.position.y, transform.position.z);

        // Change scale for left lights
        transform.localScale = frontScale;
    }

    public void runLeft(){
        animateRun();
        transform.position = new Vector3(transform.position.x - runspeed*Time.deltaTime, transform.position.y, transform.position.z);    
        transform.localScale = backScale;
    }

    public void walkRight(){
        animateWalk();   
        transform.position = new Vector3(transform.position.x + walkspeed*Time.deltaTime, transform.position.y, transform.position.z);
        transform.localScale = frontScale;
    }

    public void walkLeft(){
        animateWalk();
         
        transform.position = new Vector3(transform.position.x - walkspeed*Time.deltaTime, transform.position.y, transform.position.z);
        transform.localScale = backScale;
    }

    // End of move euro
    // Here we set animation line of sprite

    protected void stopAnim(){
        if(isKnight){
            ah.AnimateSprite(8,16,0,0,16,WALK_FPS);
        }else
        if(isTroll){
            ah.AnimateSprite(8,16,0,0,24,WALK_FPS);
        }else
        if(isHunter){
            ah.AnimateSprite(8,16,0,0,16,WALK_FPS);        
        }else
		if(isGolem){
            ah.AnimateSprite(8,16,0,0,32,WALK_FPS);        
        }
    }

    // When enemy roughly meeting a player
    // We change sprites very fast
    protected void checkStrike(){
        if(inStrike){
            float timeBuf = sensor.strBuf;            

            if(isKnight){
                ah.AnimateSprite(8,16,0,6,15,timeBuf/STRIKE_TIME);            
            }else
            if(isTroll){
                ah.AnimateSprite(8,16,0,7,9,timeBuf/STRIKE_TIME);            
            }else
            if(isHunter){
                ah.AnimateSprite(8,16,0,6,15,timeBuf/STRIKE_TIME);            
            }else
			if(isGolem){
                ah.AnimateSprite(8,16,0,4,15,timeBuf/STRIKE_TIME);            
            }
           
        }
    }

    // Special code for title screen
    public void goHereAndStop(float x){        
        havePoint = true;
        commandX = x;
    }

    // Giev me your soul!
    protected void inTrap(Transform t){
        killEnemy();
        if(t.name!="TowerTrap"){
            t.position = new Vector3(t.position.x,t.position.y,Z_DIS_POS);
        }
    }

    // Emoticons 
    protected void checkEmote(){
        if(fearGhost){
            em.setEmote(EmoteStatus.FEAR, 0.2f);
        }else
        if(sensor.target!=null && isDisable == false){
            em.setEmote(EmoteStatus.EXCLAMATION, 0.15f);
        }
    }

    /// <summary>
    /// Touching another enemy kills whichever of the two is the illusion; an enemy without a Knight
    /// component would make script null.
    /// </summary>
    void OnCollisionEnter(Collision collision) {
        addGround(collision.collider);
        if(collision.transform.tag=="enemy"){
			if(imIllusion){
				killEnemy();
			}else{
				Knight script = collision.transform.GetComponent<Knight>();
				if(script.imIllusion){
					script.killEnemy();
				}
			}
		}
        if(waitOnCrush){
            killEnemy();
        }
   
        Bounce(collision);
       
    }
    void OnCollisionStay(Collision collision) {
        Bounce(collision);
    }
    void OnCollisionExit(Collision collision){
        removeGround(collision.collider);
    }

    void OnTriggerEnter(Collider other){
        if(other.tag == "Player"){
            Debug.Log("LOL!");
        }
        if(other.name=="traptrig"){
            inTrap(other.transform.parent);
        }
    }

    void OnTriggerStay(Collider other){
        if(other.tag == "enemyPunch"){
            isPounch = true;
        } 
    }

    // Disable enemy while it's in a punch trigger, enable again after
    void FixedUpdate(){
        // disableEnemy runs once when the punch begins and enableEnemy once after it ends, because
        // each branch checks isDisable.
        if(isPounch && isDisable==false){
            disableEnemy();
        }else
        if(!isPounch && isDisable==true){    
            enableEnemy();
        }
        isPounch = false;
    }

    // Get enemy move target point
    public float getEnemyPoint(){
        return enemyPoint;
    }

    // Collision bounce
    // If enemy have collisoin with protect of left or right 
    // Set opposite direction and move 
    void Bounce(Collision collision){
        foreach (ContactPoint contact in collision.contacts) {
            // Kill enemy if fall
            if(contact.otherCollider.gameObject.layer == LayerConts.LEVEL_MAIN && contact.otherCollider.transform.position.y > transform.position.y) {
                    killEnemy();
            }

            // Left right contact handler
            if(contact.point.y > collider.bounds.center.y-(collider.bounds.size.y/2) + (collider.bounds.size.y*returnHight)){
				if(contact.point.y < collider.bounds.center.y+(collider.bounds.size.y/2) - (collider.bounds.size.y*returnHight)){
                	if(contact.otherCollider.bounds.center.x > collider.bounds.center.x){
                    	sensor.isRightDir = false;
						// The enemy turns away from the obstacle and sets enemyPoint to half the
						// sensor width plus 15% of its own height behind it.
						enemyPoint = transform.position.x -(sensor.collider.bounds.size.x /2+ collider.bounds.size.y *returnHight);
                	}else{
                    	sensor.isRightDir = true;
						enemyPoint = transform.position.x +(sensor.collider.bounds.size.x /2+ collider.bounds.size.y *returnHight);
                	}
                	Debug.DrawLine(contact.point, new Vector3(contact.point.x+3, contact.point.y, contact.point.z));

                    // Only the first side contact is handled; the loop then stops, so the elevator
                    // and platform checks are not reached for that collision.
                    break;
                }
            }

			// Code special case
            if(contact.otherCollider.name == "Elevator" && contact.otherCollider.GetComponent<Elevator>().inMove){
                // A moving elevator or boss platform forces a pause and restarts the timer.
                isStop = true;
                bufTime = 0f;
            }else

            if(contact.otherCollider.name == "boss_platform" && Mathf.Abs(contact.otherCollider.rigidbody.velocity.y) > 0.01){
                isStop = true;
                bufTime = 0f;
            }
        }



    }

    public void killEnemy(){
        em.setEmote(EmoteStatus.EMBARRASSMENT, 3f);
        // The enemy moves to the DEAD layer so other physics and sensors stop treating it as a
        // live enemy.
        gameObject.layer = LayerConts.DEAD;
        isDead = true;
        disableEnemy();
    }

    // Here we not disable emeny, but we ot move him
    // And change layer and position
    // So there was bug of manipulation texture animation 
    // And enemy go a litlle bit deep after enabling step back
    // (drafted as feature)!
    public void disableEnemy(){
        // Get out of illusion
        if(imIllusion){
            inEnemyTran();
        }
        // Mark enemy like enabling
        isDisable = true;

        // Protect layer switch bug by bad collisoin implementation
        transform.position = new Vector3(transform.position.x,transform.position.y, Z_DIS_POS);

        // Little delay for color changer effect (Yeeeaaaah!!!)
        StartCoroutine(shadowEnemy(isDead?DIE_TIME:0f));
    }

    public void enableEnemy(){
        // If enemy dead we don't need to activate enemy
        // If enemy have a point of "fean ghost" effect same idea
        if(isDead || fearGhost){
            return;
        }
        // Just set flag that enemy enabled
        isDisable = false;

        // Set z position for normal play
        transform.position = new Vector3(transform.position.x,transform.position.y, 0.01f);

        // If enemy was "shadowed" make him default
        renderer.material.color = new Color(1, 1, 1, 1);        
    }

    // Update logic for disabling(shadow)mode
    protected void checkEnable(){
        if(isDisable==false){
            return;
        }

        if(isDead){
            deadBuf+=Time.deltaTime;
            deadAnim();
        }else{
            failAnim();
        }
    }

    // Change color switch by time
    private IEnumerator shadowEnemy(float time){
        // If time = 0 execute momentaly
        yield return new WaitForSeconds(time);
        if(!isSheep)
            renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1);
    }

    protected void addGround(Collider g){
        if(g.gameObject.layer == LayerConts.LEVEL_GROUND){
            // groundsList is kept by enter and exit events; a collider that gets destroyed without
            // an exit event stays in the list.
            groundsList.Add(g);
        }
    }

    protected void removeGround(Collider g){
        if(g.gameObject.layer == LayerConts.LEVEL_GROUND){
            groundsList.Remove(g);
        }
    }

    /// <summary>
    /// Runs once per frame. At a ground edge with no floor ahead, a patrolling guard turns around,
    /// while a chasing guard stops with noGround.
    /// </summary>
    protected void checkGround(){
        noGround = false;
        for(int i = 0; i < groundsList.Count; ++i){
            bool isRight = sensor.isRightDir;
            Bounds b = groundsList[i].bounds;
            Vector3 pos = transform.position;

            // Skips grounds where the enemy is still more than R_X inside the edge.
            if(Mathf.Abs(b.center.x - pos.x) <= b.size.x * 0.5f - R_X)
                continue;

            // Only the edge the enemy is facing toward is checked.
            if((pos.x > b.center.x && !isRight) || (pos.x < b.center.x && isRight))
                continue;

            // The sphere is cast R_X + R_R ahead and R_Y below the centre; a hit means there is
            // floor ahead.
            Ray r = new Ray(new Vector3(pos.x + (isRight ? R_X + R_R: -R_X - R_R), pos.y + R_Y, pos.z), Vector3.down);
            Debug.DrawRay(new Vector3(pos.x + (isRight ? R_X: R_Y), pos.y + R_Y, pos.z), Vector3.down);
            if(Physics.SphereCast(r, R_R, R_D, turnMask))
                continue;

            if(sensor.target == null){
                sensor.isRightDir = !isRight;
            }else{
                noGround = true;
            }
        }
    }

    // Recent game mode includes elevators
    // But "static feature"- elevators have a lot of placements and ways
    // And its need to logic implementation
    // So many colliders need many code and the collision system has a many blind zones 
    // And many dangerous situations, e.g. switching layer on elevators while they work that causes trubmle
    // And I m so lazy :)
    // So I just simplified code, here is handle elevators collisions by call raycasy "Capsule" :)
    private void checkElevator(){
		// If enemy not observe a target than nothing
        if(sensor.target==null){
            return;
        }
		// Simple Capsule raycast, set init and end point
        Vector3 pos = transform.position;
        Vector3 ptIni = new Vector3(pos.x, pos.y - cHgt*0.5f, pos.z);
        Vector3 ptEnd = new Vector3(pos.x, pos.y + cHgt*0.5f, pos.z);
		//Check is something found on end or begining of elevator
        if(Physics.CapsuleCast(ptIni, ptEnd, cRad, sensor.isRightDir?Vector3.right : Vector3.left, cRad, turnMask)){
			// If its true than enemy wait
            noGround = true;
            Debug.Log("EUREKA");
        }      
    }

    // Functions for animate
	
    private void animateRun(){
        if(isKnight){
            ah.AnimateSprite(8,16,0,4,14,WALK_FPS);
        }else
        if(isTroll){
            ah.AnimateSprite(8,16,0,5,14,WALK_FPS);
        }else
        if(isHunter){
            ah.AnimateSprite(8,16,0,4,14,WALK_FPS);
        }else
		if(isGolem){
            ah.AnimateSprite(8,16,0,0,32,RUN_FPS);
        }
    }

    private void animateWalk(){
        if(isKnight){
            ah.AnimateSprite(8,16,0,2,16,WALK_FPS);
        }else
        if(isTroll){
            ah.AnimateSprite(8,16,0,3,16,WALK_FPS);
        }else
        if(isHunter){
            ah.AnimateSprite(8,16,0,2,16,WALK_FPS);
        }
		else
		if(isGolem){
            ah.AnimateSprite(8,16,0,0,32,WALK_FPS);
        }
    }

    private void failAnim(){
        if(isKnight){
            ah.AnimateSprite(8,16,0,8,7,WALK_FPS);
        }else
        if(isTroll){
            ah.AnimateSprite(8,16,0,9,7,WALK_FPS);
        }else
        if(isHunter){
            ah.AnimateSprite(8,16,0,8,10,WALK_FPS);
        }else
		if(isGolem){
            ah.AnimateSprite(8,16,0,0,32,WALK_FPS);
        }
    }

    private void deadAnim(){
        if(isKnight){
            // The last argument is a normalised progress value, from deadBuf over the death length
            // of each type.
            ah.AnimateSprite(8,16,0,9,4,deadBuf/DIE_TIME*2);
        }else
        if(isTroll){
            ah.AnimateSprite(8,16,0,10,13,deadBuf/1.2f);
        }else
        if(isHunter){
            ah.AnimateSprite(8,16,0,10,7,deadBuf/DIE_TIME);
        }else
		if(isGolem){
            //Attention this must be GOLEM!!!
            ah.AnimateSprite(8,16,0,6,31,deadBuf/2.4f);
        }
    }
}
