/*
 * Controls the player vampire, who walks on her own while triggers, collisions and power buttons
 * steer her. Update first ticks the timed states (illusion, dash, sun block, invisibility, bat
 * form). It then runs _moveManager, which moves the transform directly along x, and along y on
 * stairs, using a speed that ramps up and down with acceleration. Level events subscribed in Start
 * handle the start delay and checkpoint resets, and LevelFinish removes those subscriptions.
 * Light, traps, enemies, strikes and a hard landing after a fast fall all lead to dieVamp, which
 * sets isDie, fails the level and hands the animation to displayDie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 618
/// <summary>
/// Start fetches AnimationHelper with GetComponent, and every animation call goes through it.
/// </summary>
[RequireComponent(typeof(AnimationHelper))]
public class VampGirl: MonoBehaviour, IEnemyInteract, IInteractiveObject
{
    /// <summary>
    /// Value wStairsBuf is set to after a stairs teleport; it stays above zero, so exitFromStairs
    /// keeps running and fades her back in from almost transparent.
    /// </summary>
    private const float DEL_SIGN = 0.01f;
    private const float DRAG_FACTOR = 0.7f;
    /// <summary>
    /// Grace period, in seconds, after leaving an elevator collision before _moveManager clears
    /// onElevator and EleTarget.
    /// </summary>
    private const float ELE_JUMP_TIME = 0.5f;
    /// <summary>
    /// Delay before onGravityFall turns gravity back on after death, so a bat that dies drops after
    /// half a second.
    /// </summary>
    private const float MIN_TRAN_TIME = 0.5f;

    /// <summary>
    /// Speeds in units per second; _speedDown cuts any higher speed back to WALK_SPEED before
    /// slowing down.
    /// </summary>
    public const float WALK_SPEED = 1.1f;
    public const float RUN_SPEED = 2f;
    /// <summary>
    /// A vertical velocity below this arms waitOnCrush, so the next collision kills her, and shows
    /// the falling sprite frame.
    /// </summary>
    private const float MAX_VFALL = -2f; 

    /// <summary>
    /// onStairs latches her onto stairs only while her vertical velocity is above this value, so a
    /// fast drop through the stairs is not caught.
    /// </summary>
    private const float STAIRS_V_IGNORE = -0.5f;
    private const int NORMAL_FPS = 16;
    private const int RUN_FPS = 25;

    /// <summary>
    /// At 3 units per second, a full 1.5-unit dash takes 0.5 s.
    /// </summary>
    private const float DASH_DIS = 1.5f;
    private const float DASH_SPEED = 3f;
    
    private const float TB_SWEEP_DIS = 0.1f;
    /// <summary>
    /// Lift applied on entering bat form; getTransHeight adds it to its downward cast and takes it
    /// back off when no ground is found.
    /// </summary>
    private const float TB_HEIGHT = 0.2f;
    /// <summary>
    /// Capsule height while in bat form; the normal height is kept in colHeiBuf.
    /// </summary>
    private const float TB_COL_Y = 0.1f;

    private const float INV_TIME = 4.5f;
    /// <summary>
    /// Invisibility moves her off the z = 0 plane to this depth and lowers her alpha; updateInv
    /// restores both after INV_TIME seconds.
    /// </summary>
    private const float INV_Z_POS = -0.3f;
    private const float INV_ALFA = 0.4f;

    private const float BLOCK_TIME = 4.5f;

    /// <summary>
    /// Seconds she waits idle after the dynamic stage starts; tryDash is refused while this runs.
    /// </summary>
    private const float START_TIME = 3f;
    /// <summary>
    /// Death and win animations get progress dieBuf / DIE_TIME, clamped to 0..1.
    /// </summary>
    private const float DIE_TIME = 0.75f;
    /// <summary>
    /// Absorber velocity limits: absorbFall raises the vertical velocity by AB_DAMP per second and
    /// clamps it between AB_MAXV and AB_MINV.
    /// </summary>
    private const float AB_MAXV = -2f;
    private const float AB_MINV = -0.4f;
    private const float AB_DAMP = 6f;
    /// <summary>
    /// Fade-out time before a stairs teleport and fade-in time after it.
    /// </summary>
    private const float STAIRS_TEL_TIME = 2f;
    /// <summary>
    /// Throw animation progress is throwBuf divided by this.
    /// </summary>
    private const float THROW_TIME = 0.6f;

    public delegate void PlayerEventHandler();

    /// <summary>
    /// Start subscribes _moveBurn, so raising this event kills her.
    /// </summary>
    public event PlayerEventHandler OnLightEnter;


    bool backwardMove = false;
    public bool BackwardMove
    {
        // Setting true clears ForwardMove and mirrors the sprite from texScale. Setting false
        // changes nothing else, so both directions can be false at once. The call into ForwardMove
        // passes false, whose setter does not call back, so the recursion ends there.
        set
        {
            backwardMove = value;
            if (value)
            {
                ForwardMove = false;
                transform.localScale = new Vector3(-texScale.x, texScale.y, texScale.z);
            }
        }
        get { return backwardMove; }
    }
    bool forwardMove = true;
    public bool ForwardMove
    {
        // Mirror of BackwardMove: true clears BackwardMove and restores the unmirrored scale saved
        // in Awake.
        set
        {
            forwardMove = value;
            if (value)
            {
                BackwardMove = false;
                transform.localScale = new Vector3(texScale.x, texScale.y, texScale.z);
            }
        }
        get { return forwardMove; }
    }
    bool upMove = false;
    public bool UpMove
    {
        // UpMove and DownMove exclude each other the same way; false leaves the other flag as it
        // is.
        set
        {
            upMove = value;
            if (value) DownMove = false;
        }
        get { return upMove; }
    }
    bool downMove = false;
    public bool DownMove
    {
        set
        {
            downMove = value;
            if(value) UpMove = false;
        }
        get { return downMove; }
    }

    #region traps_vars
    /// <summary>
    /// Its renderer is shown only while the illusion is active.
    /// </summary>
    public Transform demon;
    /// <summary>
    /// Turned off for the whole dash and turned back on when updateDash reaches the target.
    /// </summary>
    public Collider lightCollider;
    #endregion
    #region smooth_vars
    /// <summary>
    /// While true, _moveManager uses _moveWait, so she slows to a stop in place.
    /// </summary>
    public bool stopFlag = false;
    #endregion
    #region elevators_vars
    /// <summary>
    /// Set on landing on an elevator; while the elevator reports inMove, she waits instead of
    /// accelerating.
    /// </summary>
    bool onElevator = false;

    /// <summary>
    /// False while touching the elevator; once true, the eleJumpTimeBuf countdown runs.
    /// </summary>
    bool outOfEle = true;
    /// <summary>
    /// Set by up or down elevator arrows; keeps her waiting until a left or right arrow or leaving
    /// the trigger clears it.
    /// </summary>
    public bool eleVerMove = false;
    private Collider EleTarget;
    private float eleJumpTimeBuf = -1f;
    #endregion
    public int garlicCount = 0;
    /// <summary>
    /// Units per second squared: from standstill she needs about 1.1 / 0.15 ≈ 7.3 s to reach
    /// WALK_SPEED.
    /// </summary>
    public float acceleration = 0.15f;
    public float movementSpeed = WALK_SPEED;
    protected bool inShadow = true;													//True Если мы находимся в тени
    /// <summary>
    /// Armed by a fast fall in Update; the next collision then calls EnterLight. Cleared by bat
    /// form, absorbers and clearForDash.
    /// </summary>
    private bool waitOnCrush = false;
    protected AnimationHelper animationHelper;
    /// <summary>
    /// Speed in units per second; getCurrentMovementSpeed turns it into this frame's step.
    /// </summary>
    protected float currentMovementSpeed = 0;
    /// <summary>
    /// Local position saved at dynamic start; Checkpoint writes it back to transform.position.
    /// </summary>
    public Vector3 startPosition;
    #region stairs_vars
    public static BatPowerStatic selectedStaticPower;
    public static BatPowerDynamic selectedDynamicPower;

    /// <summary>
    /// Set in Start to tan 30° ≈ 0.577, the vertical rise per unit of horizontal stair movement.
    /// </summary>
    public float stairsTan;
    /// <summary>
    /// Set by arrowReaction for a horizontal sign passed in one direction; onStairs does nothing
    /// while it is set.
    /// </summary>
    bool ignoreStairs = false;
    /// <summary>
    /// Armed by an up or down arrow, so the next stairs trigger latches her on regardless of
    /// facing.
    /// </summary>
    bool readyOnStairs = false;
    /// <summary>
    /// True while latched onto stairs with a kinematic body; enables _moveUp, _moveDown and
    /// _checkStairsStatus.
    /// </summary>
    public bool verticalMove = false;
    Transform stairsTarget = null;
    #endregion
    Transform cam;
    #region spec_powers_vars
    //Перевоплощение и иллюзия:

    public bool isTrans = false;

    /// <summary>
    /// Source of the power cooldowns that OnContact and tryDash check.
    /// </summary>
    LevelGUIManager gm;
    /// <summary>
    /// Only picks RUN_FPS for the walk animation; it does not change speed.
    /// </summary>
    public bool isRun = false;

    [HideInInspector]
    public EmoteManager em; 																//Динамический эмоушен

    /// <summary>
    /// Its turnSmoke is set on every change into or out of bat form, except in
    /// backToVampWithoutEff.
    /// </summary>
    MagicSmoke ms; 																			//Дымный эффект во время транасформации

    public static VampGirl Instance =  null; 															//Инстантный объект, обращение согласно синглтону.
    /// <summary>
    /// Illusion and bat durations are read from the GUI cooldown table, by their powers' indexes.
    /// </summary>
    private float ILL_TIME = LevelGUIManager.COOLTIME[LevelGUIManager.ILLUSION_CODE]; 											//Время призрака
    /// <summary>
    /// Field initializers run when the object is built, so both durations are read from the
    /// cooldown table at that point.
    /// </summary>
    private float TB_TIME = LevelGUIManager.COOLTIME[(int)BatPowerDynamic.TRANSFORMATION_POWER];											//Время транасформации.
    #endregion
    /// <summary>
    /// Reread from PlayerPrefs before each sound, with the current value as the fallback.
    /// </summary>
    float SFX_volume;

    /// <summary>
    /// Original scale captured in Awake; the direction setters mirror its x.
    /// </summary>
    Vector3 texScale;


    #region dash_vars

    /// <summary>
    /// World x the dash ends at, worked out in StartDash.
    /// </summary>
    float dashDes = 0;
    bool isDash = false;
    #endregion

    public Color dashColor;
    public bool isGhost = false;
    /// <summary>
    /// Counts down from ILL_TIME in ghostUpdate.
    /// </summary>
    float illTimeBuf = 0;
    /// <summary>
    /// Capsule height saved by trIntoBat and restored on leaving bat form; getTransHeight uses it
    /// for the space check.
    /// </summary>
    float colHeiBuf = 0;
    /// <summary>
    /// Counts up from 0 to TB_TIME while in bat form.
    /// </summary>
    float tbTimeBuf = 0;

    public Texture batTex;
    private Texture texBuf;

    float invBufTime = 0;
    bool isInvisib = false;

    float blockBufTime = 0;
    bool isSunBlock = false;
    public Color sunBlockColor;

    /// <summary>
    /// Pickups deactivated on collection; Checkpoint reactivates them and empties the list.
    /// </summary>
    IList<GameObject> hedItems;

    /// <summary>
    /// Zero until the first dynamic start; later starts move the camera to the previously recorded
    /// world position.
    /// </summary>
    Vector3 startVamPos = Vector3.zero;
    /// <summary>
    /// Remaining start delay; _moveManager counts it down and tryDash refuses while it is above
    /// zero.
    /// </summary>
    public float startBuf = 0;
    bool isDie = false;
    /// <summary>
    /// Elapsed time for the death or win animation; Checkpoint resets it.
    /// </summary>
    float dieBuf = 0;
    /// <summary>
    /// Set on death so backToVamp refuses; Checkpoint clears it before reverting bat form.
    /// </summary>
    bool transBlock = false; 														//Блокировка перевоплощения

    #region die_vars
    DieStyle dieStyle;
    #endregion

    #region absorb_vars
    bool isAbsorbing = false;
    /// <summary>
    /// While set, _moveManager skips both speed-up and wait, and only _slowPush changes the speed.
    /// </summary>
    bool inPush = false;
    #endregion

    #region pref_vars
    /// <summary>
    /// Fraction of collider height trimmed from the top and bottom in Bounce. With 0.1, only
    /// contacts within the middle 80% (center ± 0.4 height) count as side hits.
    /// </summary>
    float returnHight = 0.1f;
    #endregion

    #region traps_vars
    /// <summary>
    /// Deceleration set by pushMe and used by _slowPush.
    /// </summary>
    float pushAcc = 0; 																					// Замедление
    #endregion

    #region stairs_vars
    /// <summary>
    /// Stairs teleport timer: entry counts it down from STAIRS_TEL_TIME to 0 and exit counts it
    /// back up; while it is above zero, movement waits.
    /// </summary>
    float wStairsBuf = 0; 																				//Буфер при переходе на лестниту
    /// <summary>
    /// Stairs trigger whose partner is the teleport destination.
    /// </summary>
    Transform StairsTrigTar;
    bool exitStairs = false;
    bool enterStairs = false;
    #endregion

    float throwBuf = 0;
    bool isInThrow = false;
    /// <summary>
    /// Sets Instance, hides the sun block particles under the object tagged Player, and defaults
    /// SFX volume to 0.5 when no preference is stored.
    /// </summary>
    void Awake()
    {
        texScale = transform.localScale;
        Instance = this;

        GameObject go = GameObject.FindWithTag("Player");
        go.transform.Find("SunblockEffectParticles").gameObject.SetActiveRecursively(false);

        if (!PlayerPrefs.HasKey("SFX_VOL"))
        {
            SFX_volume = 0.5f;
        }
        else
        {
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
        }
    }

    // Use this for initialization
    public void Start()
    {
        // Caches the smoke, emote, GUI manager and camera. hedItems is also created here, and
        // Checkpoint and LevelFinish depend on it.
        ms = transform.Find("MagicSmoke").GetComponent<MagicSmoke>();
        em = (Functions.findInChilds(transform, typeof(EmoteManager))).GetComponent<EmoteManager>();
        texBuf = renderer.material.mainTexture;
        gm = Camera.main.GetComponent<LevelGUIManager>();
        
        movementSpeed = WALK_SPEED;
        cam = Camera.main.transform;
        
        stairsTan = Mathf.Tan(30 * Mathf.Deg2Rad);
        
        // These six subscriptions are removed again in LevelFinish.
        LevelEventManager.OnLevelComplete += OnLevelEnd;
        LevelEventManager.OnLevelFail += OnLevelEnd;
        LevelEventManager.OnGameStaticStart += GameStaticStart;
        LevelEventManager.OnGameDynamicStart += GameDynamicStart;
        LevelEventManager.OnCheckpoint += Checkpoint;
        LevelEventManager.OnLevelFinish += LevelFinish;
        animationHelper = GetComponent<AnimationHelper>();
        // Any OnLightEnter raise from now on ends in _dieInFlames.
        OnLightEnter += _moveBurn;
        hedItems = new List<GameObject>();
    }

    // Update is called once per frame
    public void Update()
    {

        //Проход момента призарка
        ghostUpdate();
        //Проход момента рывка
        updateDash();
        //Проход момента защиты от света
        updateSunBlock();
        // Timers run before movement so that changes made this frame (end of dash, illusion, sun
        // block) affect movement in the same frame.
        if (isInvisib)
        {
            updateInv();
        }

        // Inside an absorber outside bat form the fall speed is clamped. Otherwise a fall faster
        // than MAX_VFALL arms waitOnCrush and shows fear until something clears it.
        if(isAbsorbing && !isTrans){absorbFall();}
        else if (rigidbody.velocity.y < MAX_VFALL)
        {
            waitOnCrush = true;
            em.setEmote(EmoteStatus.FEAR, 0.2f);
        }
        
        
        //Проход по транaформации:
        if (isTrans)
        {
            tbTimeBuf += Time.deltaTime;
            // backToVamp can refuse (no room or transBlock), so once TB_TIME is exceeded the
            // attempt repeats every frame until it succeeds.
            if (tbTimeBuf > TB_TIME)
            {
                backToVamp();
            }
        }
        _moveManager();

        // Stops the stairs latch once she passes the stairs' top or bottom threshold.
        if (verticalMove) _checkStairsStatus();		//Карректное поведение на лестницах:
        #region anim_functions
        if (isInThrow)checkThrowAnim();
        #endregion
    }
    #region 3gm
    /// <summary>
    /// Power button handler, dispatched on the statically selected dynamic power.
    /// </summary>
    public void OnContact(Event e)
    {

        switch (selectedDynamicPower)
        {
            case BatPowerDynamic.TRANSFORMATION_POWER:
                // Its coolTime at or below zero means the bat power is ready. Changing back is
                // allowed only once half a second has passed since the cooldown was set, which
                // keeps one tap from entering and leaving bat form at once.
                if (!isTrans && gm.coolTime[(int)BatPowerDynamic.TRANSFORMATION_POWER] <= 0)
                {
                    if (isGhost)
                    {
                        endIllusion();
                    }
                    trIntoBat();
                }
                else if ((gm.coolTime[(int)BatPowerDynamic.TRANSFORMATION_POWER] < LevelGUIManager.COOLTIME[(int)BatPowerDynamic.TRANSFORMATION_POWER] - 0.5f))
                {

                    // Within the allowed window a second press leaves bat form; when not in bat
                    // form the refusal sound plays.
                    if(isTrans){
                        backToVamp();
                    }else{

                        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
                        gameObject.GetComponent<Audio>().play((int)SoundGetter.sounds.BAT_NO, SFX_volume);
                    }
                }
                else
                {
                    SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
                    gameObject.GetComponent<Audio>().play((int)SoundGetter.sounds.BAT_NO, SFX_volume);
                }
                break;

            case BatPowerDynamic.ILLUSION_POWER:
                // When ready and not already a ghost, she leaves bat form first, so bat and
                // illusion are never active together. Any other press goes to endIllusion.
                if(!isGhost && gm.coolTime[LevelGUIManager.ILLUSION_CODE] <= 0){
                    if(isTrans){
                        backToVamp();
                    }
                    trIntoGhost();
                }else{
                    endIllusion();
                }
                break;
        }
    }
    #endregion
    #region teleport
    /// <summary>
    /// Refused while the teleport power is unavailable or the start delay runs; the cooldown is set
    /// before the dash begins.
    /// </summary>
    public void tryDash()
    {
        if(!gm.powerIsEnable(BatPowerDynamic.TELEPORT_POWER) || startBuf > 0)return;
        gm.setCooldown(BatPowerDynamic.TELEPORT_POWER);
        StartDash();
    }
    public void StartDash()
    {
        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
        gameObject.GetComponent<Audio>().play((int)SoundGetter.sounds.POWER_ACT, SFX_volume);

        RaycastHit hit;
        Vector3 sizes = collider.bounds.size;
        Vector3 cen = collider.bounds.center;

        // Records whether the first cast hit an "unpass" object, which fixes dashDes at the hit
        // point and skips the landing search.
        bool checkBox = false;
        lightCollider.enabled = false;

        // The cast is on the ground layer. A blocking "unpass" object in the dash path cuts the dash
        // short at the hit point.
        if (Physics.SphereCast(cen, sizes.x * 0.5f, forwardMove ? Vector3.right : Vector3.left , out hit, DASH_DIS, 1 << LayerConts.LEVEL_GROUND))
        {	
            if (hit.collider.tag == "unpass")
            {	
                dashDes = hit.point.x;
                checkBox = true;
                Debug.Log(hit.point.x);
            }
        }

        if (!checkBox)
        {
            // Second pass: from z = -5 a sphere is cast along +z at the intended landing x. If it
            // meets ground, she lands beside that object instead. Example: box centre x 10, width
            // 1, her width 0.5, landing x 9.8 < 10 gives dashDes = 10 − 0.75 = 9.25.
            float fDes = cen.x + (forwardMove ? DASH_DIS : -DASH_DIS);
            cen.x = fDes;
            cen.z = -5;
            if (Physics.SphereCast(cen, sizes.x * 0.5f, Vector3.forward, out hit, 5, 1 << LayerConts.LEVEL_GROUND))
            {
                Vector3 tBou = hit.collider.bounds.center;
                Vector3 tSize = hit.collider.bounds.size;
                if (tBou.x > cen.x)
                {
                    dashDes = tBou.x - (tSize.x + sizes.x) * 0.5f;
                }
                else
                {
                    dashDes = tBou.x + (tSize.x + sizes.x) * 0.5f;
                }
            }
            else
            {
                dashDes = fDes;
            }
        }
        // During the dash she is hidden, kinematic, without gravity or collider, and stairs and
        // elevator state is cleared, so nothing interrupts the straight move.
        clearForDash();
        isDash = true;
        renderer.enabled = false;
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
        collider.enabled = false;
    }
    public void updateDash()
    {
        if (!isDash) { return;}
        Vector3 pos = transform.position;
        // Steps toward dashDes at DASH_SPEED. When pos.x equals dashDes the step is negative,
        // which still meets the crossing test below.
        float currX = pos.x + Time.deltaTime * DASH_SPEED * (pos.x < dashDes ? 1 : -1);
        // Crossing test: the step moved from one side of dashDes to the other. Physics and
        // visibility are restored, except gravity in bat form. The position still takes currX, so
        // she ends at most one step past dashDes.
        if ((currX > dashDes && pos.x <= dashDes) || (currX < dashDes && pos.x >= dashDes))
        {
            lightCollider.enabled = true;
            isDash = false;
            rigidbody.isKinematic = false;
            if(!isTrans){
                rigidbody.useGravity = true;
            }
            collider.enabled = true;
            renderer.enabled = true;
        }
        pos.x = currX;
        transform.position = pos;
    }
    #endregion
    #region ghost
    protected void trIntoGhost()
    {
        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
        gameObject.GetComponent<Audio>().loop((int)SoundGetter.sounds.GHOST, SFX_volume);

        gm.setCooldown(BatPowerDynamic.ILLUSION_POWER);
        // The demon renderer stays visible until endIllusion.
        demon.renderer.enabled = true;
        isGhost = true;
        illTimeBuf = ILL_TIME;

    }
    /// <summary>
    /// Stops the looping sound and hides the demon, whether or not an illusion is active.
    /// </summary>
    protected void endIllusion()
    {
        gameObject.GetComponent<Audio>().stopLoop();
        demon.renderer.enabled = false;
        isGhost = false;
    }
    protected void ghostUpdate()
    {
        if (!isGhost)
        {
            return;
        }
        // Counts down at twice real time, so the illusion lasts ILL_TIME / 2 seconds; a table
        // value of 6 gives 3 s.
        illTimeBuf -= Time.deltaTime * 2;
        if (illTimeBuf < 0)
        {
            endIllusion();
        }
    }
    #endregion
    #region trans
    protected void trIntoBat()
    {
        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
        gameObject.GetComponent<Audio>().play((int)SoundGetter.sounds.BAT, SFX_volume);

        gm.setCooldown(BatPowerDynamic.TRANSFORMATION_POWER);
        // Raised by TB_HEIGHT; getTransHeight lowers her by the same amount when there is no
        // ground below.
        transform.position = new Vector3(transform.position.x, transform.position.y + TB_HEIGHT, transform.position.z);

        tbTimeBuf = 0;
        isTrans = true;

        CapsuleCollider cche = GetComponent<CapsuleCollider>();
        colHeiBuf = cche.height;
        cche.height = TB_COL_Y;

        rigidbody.useGravity = false;
        // Velocity is zeroed only on a non-kinematic body, such as when she is not latched on
        // stairs or dashing.
        if (!rigidbody.isKinematic)
        {
            rigidbody.velocity = Vector3.zero;
        }
        // Clears an armed crash, so a fast fall that started before the change does not kill.
        waitOnCrush = false;
        ms.turnSmoke = true;
    }
    protected void backToVamp()
    {

        // Refuses outside bat form, after death, or when getTransHeight finds no room for the full
        // capsule.
        if(!isTrans || transBlock) return;
        float newHeight = 0f;
        if(!checkTransSpace(out newHeight)){
            return;
        }

        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
        gameObject.GetComponent<Audio>().play((int)SoundGetter.sounds.humanize, SFX_volume);

        ms.turnSmoke = true;
        transform.position = new Vector3(transform.position.x, newHeight, transform.position.z);
        isTrans = false;

        CapsuleCollider cche = GetComponent<CapsuleCollider>();
        cche.height = colHeiBuf;

        rigidbody.useGravity = true;
        // When on stairs, her height is snapped back onto the stair slope for the restored
        // capsule.
        centerToStairs();
    }
    /// <summary>
    /// Same as backToVamp without sound or smoke; used by Checkpoint.
    /// </summary>
    private void backToVampWithoutEff(){
        if(!isTrans || transBlock) return;
        float newHeight = 0f;
        if(!checkTransSpace(out newHeight)){
            return;
        }

        transform.position = new Vector3(transform.position.x, newHeight, transform.position.z);
        isTrans = false;

        CapsuleCollider cche = GetComponent<CapsuleCollider>();
        cche.height = colHeiBuf;

        rigidbody.useGravity = true;
        centerToStairs();
    }
    /// <summary>
    /// Passes position, y scale and capsule radius to getTransHeight; h is the y to place her at.
    /// </summary>
    protected bool checkTransSpace(out float h)
    {
        Vector3 pos = transform.position;
        float ys = transform.localScale.y;
        float r = GetComponent<CapsuleCollider>().radius;
        return getTransHeight(pos, ys, r, out h);
    }
    #endregion
    #region phys
    public void OnStrike()
    {
        dieByPunch();
    }
    /// <summary>
    /// Casts the capsule sphere down TB_HEIGHT plus half the restored height. On a hit, h is ground
    /// top plus half height, taken from the collider bounds and not the hit point. If the gap above
    /// ground is less than the full height, a second cast upward checks for a ceiling in the
    /// remaining distance. Example: height 1, r 0.1, ground top 0, pos.y 0.3 gives h 0.5, then
    /// checks 0.6 upward.
    /// </summary>
    protected bool getTransHeight(Vector3 pos, float ys, float r, out float h)
    {

        bool setByThis = false;
        RaycastHit hit;
        int layerMask = 1 << LayerConts.LEVEL_GROUND;
        if (Physics.SphereCast(pos, r, Vector3.down, out hit, TB_HEIGHT + (colHeiBuf * ys * 0.5f), layerMask))
        {
            float groundTop = hit.collider.bounds.center.y + hit.collider.bounds.size.y * 0.5f;
            h = groundTop + (colHeiBuf * ys * 0.5f);
            if (pos.y + r - groundTop < colHeiBuf * ys)
            {
                if (!Physics.SphereCast(pos, r, Vector3.up, out hit, (groundTop + colHeiBuf * ys) - (pos.y + r), layerMask))
                {
                    setByThis = true;
                }
            }
            else
            {
                setByThis = true;
            }
        }
        else
        {
            // No ground within reach: she is dropped back by the lift added in trIntoBat, and the
            // change is always allowed.
            h = pos.y - TB_HEIGHT;
            setByThis = true;
        }
        return setByThis;
    }
    #endregion
    #region stairs
    /// <summary>
    /// Places her on the stair slope. The low end is the left edge when localScale.x &gt; 0 and the
    /// right edge otherwise. The rise is stairsTan times her horizontal distance from that edge,
    /// measured down from the stair top (center.y + scale.y/2). Bias and half the unscaled capsule
    /// height are added on top.
    /// </summary>
    protected void centerToStairs()
    {
        if (verticalMove && stairsTarget != null)
        {
            Bounds b = stairsTarget.collider.bounds;
            Vector3 pos = transform.position;

            float bias = 0.05f;		//Отступ от поверхности лестницы.

            Vector3 scale = stairsTarget.localScale;
            Debug.Log(b.size);
            Debug.Log(stairsTarget.localScale);
            Debug.Log("centered");
            /*твояу координата (центр Лестницы + высота до кубика который имеет скейл!))) + поправка на скал + поправка на биас*/
            transform.position = new Vector3(pos.x, bias + GetComponent<CapsuleCollider>().height * 0.5f + b.center.y - (((scale.y * 0.5f) - (stairsTan * Mathf.Abs(pos.x - (b.center.x + (b.size.x * (stairsTarget.localScale.x > 0 ? -0.5f : 0.5f))))))), pos.z);
            Debug.Log("yw: " + ((0.5f * b.size.y - (stairsTan * Mathf.Abs(pos.x - (b.center.x + (b.size.x * (stairsTarget.localScale.x > 0 ? -0.5f : 0.5f))))))));
            Debug.Log("xw: " + Mathf.Abs(pos.x - (b.center.x + (b.size.x * (stairsTarget.localScale.x > 0 ? -0.5f : 0.5f)))));
            Debug.Log("scale: " + scale);

        }
    }
    #endregion
    #region cons
    /// <summary>
    /// Calling again restarts the full INV_TIME.
    /// </summary>
    public void useInvItem()
    {
        invBufTime = 0;
        isInvisib = true;
        transform.position = new Vector3(transform.position.x, transform.position.y, INV_Z_POS);

        Color c = renderer.material.color;
        c.a = INV_ALFA;
        renderer.material.color = c;
    }
    /// <summary>
    /// On expiry z returns to 0 and alpha to 1; the other colour channels stay as they are.
    /// </summary>
    protected void updateInv()
    {
        invBufTime += Time.deltaTime;
        if (invBufTime > INV_TIME)
        {
            isInvisib = false;
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);

            Color c = renderer.material.color;
            c.a = 1;
            renderer.material.color = c;
        }

    }

    /// <summary>
    /// Sun block replaces the whole material colour, including its alpha, and shows the particles
    /// under the object tagged Player.
    /// </summary>
    public void useSunBlock()
    {
        GameObject go = GameObject.FindWithTag("Player");

        blockBufTime = 0;
        isSunBlock = true;
        renderer.material.color = sunBlockColor;

        go.transform.Find("SunblockEffectParticles").gameObject.SetActiveRecursively(true);
    }
    protected void updateSunBlock()
    {
        GameObject go = GameObject.FindWithTag("Player");

        if (isSunBlock)
        {
            blockBufTime += Time.deltaTime;
            if (blockBufTime > BLOCK_TIME)
            {
                isSunBlock = false;
                renderer.material.color = new Color(1f, 1f, 1f, 1f);
                go.transform.Find("SunblockEffectParticles").gameObject.SetActiveRecursively(false);
            }
            // Sun block overwrote the alpha, so while both are active the invisible alpha is put
            // back every frame.
            if (isInvisib)
            {
                Color c = renderer.material.color;
                c.a = INV_ALFA;
                renderer.material.color = c;
            }
        }
    }
    #endregion
    #region canimation
    protected void GameDynamicStart()
    {
        // On every start after the first, the camera moves to the world position recorded at the
        // previous start.
        if (startVamPos != Vector3.zero)
        {
            cam.position = new Vector3(startVamPos.x, startVamPos.y, cam.position.z);
        }
        startPosition = transform.localPosition;
        startVamPos = transform.position;

        ForwardMove = true;
        startBuf = START_TIME;

    }
    /// <summary>
    /// Restores her to the start of the run: stops motion, ends timed effects, restores position
    /// and pickups, and empties the inventory.
    /// </summary>
    public void Checkpoint()
    {
        if (!rigidbody.isKinematic)
        {
            rigidbody.velocity = Vector3.zero;
        }

        if (isSunBlock)
        {
            isSunBlock = false;
            renderer.material.color = new Color(1f, 1f, 1f, 1f);
        }

        em.resetEmote();
        renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 1);
        clearForDash();
        inPush = false;
        ForwardMove = true;
        stopFlag = false;
        // Assigns the field directly, so UpMove is not touched by the setter.
        downMove = false;
        isDie = false;
        dieBuf = 0f;

        transform.position = startPosition;
        garlicCount = 0;
        currentMovementSpeed = 0;

        // Death leaves transBlock set, and backToVampWithoutEff would refuse without this line; it
        // can still refuse when getTransHeight finds no room.
        transBlock = false;
        if (isTrans)
        {
            backToVampWithoutEff();
        }
        if (isGhost)
        {
            endIllusion();
        }
        foreach (GameObject x in hedItems)
        {
            x.active = true;
        }
        Inventory.resetInv();
        hedItems.Clear();
    }


    /// <summary>
    /// Resets stairs, elevator and crash state; used at dash start and on checkpoint.
    /// </summary>
    protected void clearForDash()
    {
        waitOnCrush = false;
        wStairsBuf = 0;
        onElevator = false;
        eleVerMove = false;
        readyOnStairs = false;
        verticalMove = false;
        exitStairs = false;
        enterStairs = false;

    }
    protected void _moveManager()
    {


        // After leaving an elevator, onElevator stays true for ELE_JUMP_TIME (0.5 s) before it is
        // cleared.
        if (onElevator && outOfEle)
        {

            eleJumpTimeBuf -= Time.deltaTime;
            if (eleJumpTimeBuf < 0)
            {
                onElevator = false;
                EleTarget = null;
            }

        }
        if (LevelEventManager.LevelStatus == LevelStatus.DYNAMIC_STARTED)
        {

            if (startBuf > 0)
            {
                startBuf -= Time.deltaTime;
                _moveWait();
            }
            else
            {
                // While a stairs teleport is under way, exit is handled before entry; entry then
                // resumes once the exit fade ends.
                if (wStairsBuf > 0)
                {
                    if (exitStairs)
                    {
                        exitFromStairs();
                    }
                    else if (enterStairs)
                    {
                        enterToStairs();
                    }
                }
                // During a push neither speed-up nor wait runs, so only _slowPush changes the
                // speed.
                if (inPush)
                {
                }
                else if ((onElevator && EleTarget.GetComponent<Elevator>().inMove) || ((wStairsBuf > 0) || stopFlag || eleVerMove))
                {
                    _moveWait();
                }
                else
                {
                    _speedUp();
                    walkSprite();
                }
                // The position changes by the current speed every frame in the dynamic stage,
                // waiting or not.
                if (ForwardMove)
                {
                    _moveForward();
                }
                else
                {
                    if (BackwardMove)
                    {
                        _moveBackward();
                    }
                }
                if (verticalMove)
                {
                    if (UpMove)
                    {
                        _moveUp();
                    }
                    else
                    {
                        if (DownMove)
                        {
                            _moveDown();
                        }
                    }
                }
                if (inPush)
                {
                    _slowPush();
                }
            }

        }
        else
        {
            // Outside the dynamic stage she only slows and shows death or win frames; the position
            // is not moved.
            _moveWait();
            if (isDie)
            {
                displayDie();
            }
            else if (LevelEventManager.LevelStatus == LevelStatus.COMPLETED)
            {
                displayWin();
            }
        }

        #region gravity_anim
        // A fast fall replaces whichever sprite was set earlier this frame.
        if (rigidbody.velocity.y < MAX_VFALL)
        {
            animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 8, 8, NORMAL_FPS);
        }
        #endregion
    }
    /// <summary>
    /// Idle animation (bat frames in bat form), then the speed decays.
    /// </summary>
    protected void _moveWait()
    {
        if (isTrans)
        {
            animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 6, 9, NORMAL_FPS);
        }
        else
        {
            animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 0, NORMAL_FPS, NORMAL_FPS);
        }
            _speedDown();
    }
    protected void _movePush()
    {
        animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 10, 6, NORMAL_FPS);
    }
    protected void walkSprite()
    {
        if (isTrans)
        {
            animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 6, 9, NORMAL_FPS);
        }
        else
        {
            animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 1, 14, (isRun) ? RUN_FPS : NORMAL_FPS);
        }
    }
    #endregion
    #region movement

    /// <summary>
    /// Uses localPosition, so while parented to an elevator the step is relative to it.
    /// </summary>
    protected void _moveForward()
    {
        Vector3 pos = transform.localPosition;
        pos.x += getCurrentMovementSpeed().x;
        transform.localPosition = pos;
    }
    protected void _moveBackward()
    {
        Vector3 pos = transform.localPosition;
        pos.x -= getCurrentMovementSpeed().x;
        transform.localPosition = pos;
    }
    protected void _moveUp()
    {
        Vector3 pos = transform.localPosition;
        // On 30° stairs each unit of horizontal step rises about 0.577.
        pos.y += getCurrentMovementSpeed().x * stairsTan;
        transform.localPosition = pos;
    }
    protected void _moveDown()
    {
        Vector3 pos = transform.localPosition;
        pos.y -= getCurrentMovementSpeed().x * stairsTan;
        transform.localPosition = pos;
    }
    protected void _slowPush()
    {
        animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 10, 6, NORMAL_FPS);
        // Decelerates by pushAcc; the speed is clamped to 0 on the first call after it reaches
        // zero or below.
        if (currentMovementSpeed > 0)
        {
            currentMovementSpeed -= pushAcc * Time.deltaTime;
        }
        else
        {
            currentMovementSpeed = 0;
        }
    }
    protected void _speedUp()
    {
        // Speed above the limit is set back to movementSpeed on the next call, so it can overshoot
        // by one step for a frame.
        if (currentMovementSpeed < movementSpeed)
        {
            currentMovementSpeed += acceleration * Time.deltaTime;
        }
        else
        {
            currentMovementSpeed = movementSpeed;
        }
    }
    protected void _speedDown()
    {
        // Any speed above walking, such as running, is cut to WALK_SPEED at once, then reduced by
        // acceleration per second.
        if (currentMovementSpeed > WALK_SPEED)
        {
            currentMovementSpeed = WALK_SPEED;
        }
        if (currentMovementSpeed > 0)
        {
            currentMovementSpeed -= acceleration * Time.deltaTime;
        }
        else
        {
            currentMovementSpeed = 0;
        }
    }

    /// <summary>
    /// This frame's x displacement; y is always zero.
    /// </summary>
    public Vector2 getCurrentMovementSpeed()
    {
        return new Vector2(currentMovementSpeed * Time.deltaTime, 0);
    }
    #endregion
    #region antagonists_functions
    protected void _moveBurn()
    {
        _dieInFlames();
    }
    #endregion
    #region common_functions

    /// <summary>
    /// Shares dieBuf with displayDie for the clamped progress value.
    /// </summary>
    protected void displayWin()
    {
        dieBuf += Time.deltaTime;
        animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 4, 11, Mathf.Clamp(dieBuf / DIE_TIME, 0, 1));
    }
    public void dieByPunch()
    {
        dieStyle = DieStyle.PUNCH;
        dieVamp();
    }
    /*Инит смерти*/
    public void _dieInFlames()
    {
        dieStyle = DieStyle.LIGHT;
        dieVamp();
    }
    /// <summary>
    /// Only the first call does anything. transBlock is already set when the level fail is
    /// triggered, so any backToVamp call from then on, including the one in OnLevelEnd, returns at
    /// once.
    /// </summary>
    private void dieVamp()
    {
        if (isDie) { return; }
        StartCoroutine(onGravityFall());
        transBlock = true;
        em.resetEmote();
        LevelEventManager.TriggerLevelFail();
        isDie = true;
    }
    private IEnumerator onGravityFall()
    {
        yield return new WaitForSeconds(MIN_TRAN_TIME);
        rigidbody.useGravity = true;
    }
    /// <summary>
    /// Bat form has its own death frames; otherwise dieStyle picks light or punch frames.
    /// </summary>
    protected void displayDie()
    {
        dieBuf += Time.deltaTime;
        if (isTrans)
        {
            animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 9, 0, Mathf.Clamp(dieBuf / DIE_TIME, 0, 1));
        }
        else
        {
            switch (dieStyle)
            {
                case DieStyle.LIGHT:
                    animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 2, 11, Mathf.Clamp(dieBuf / DIE_TIME, 0, 1));
                    break;

                case DieStyle.PUNCH:
                    animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 5, 9, Mathf.Clamp(dieBuf / DIE_TIME, 0, 1));
                    break;
            }
        }
    }							//Общая смерть
    #endregion
    #region light
    /// <summary>
    /// Only deadly during the dynamic stage and without sun block.
    /// </summary>
    public void EnterLight()
    {
        if (LevelEventManager.LevelStatus == LevelStatus.DYNAMIC_STARTED)
        {
            inShadow = false;
            if (OnLightEnter != null && !isSunBlock)
            {
                OnLightEnter();
            }
        }
    }
    #endregion
    #region events
    protected void GameStaticStart()
    {

    }
    protected void GameStaticFinish()
    {

    }
    /// <summary>
    /// endIllusion clears isGhost first, so the check below leaves bat form only when isTrans is
    /// set.
    /// </summary>
    private void OnLevelEnd()
    {
        if (isGhost)
        {
            endIllusion();
        }
        if (isTrans || isGhost)
        {
            backToVamp();
        }
    }
    /// <summary>
    /// Clears the inventory and pickups and removes every level event subscription made in Start.
    /// </summary>
    protected void LevelFinish()
    {
        Inventory.resetInv();
        hedItems.Clear();

        LevelEventManager.OnGameStaticStart -= GameStaticStart;

        LevelEventManager.OnLevelComplete -= OnLevelEnd;
        LevelEventManager.OnLevelFail -= OnLevelEnd;
        LevelEventManager.OnGameDynamicStart -= GameDynamicStart;
        LevelEventManager.OnCheckpoint -= Checkpoint;
        LevelEventManager.OnLevelFinish -= LevelFinish;
    }
    #endregion
    #region absorb
	/*Вампир либо влетит с ускорениями, но будет заморожен в толще если столкнётся соо обьектом, 
 либо свалится(дефолт), считываем его вертикальную скорость, и при условии что он в зоне поглотителя мы
 передаём ему нисходящее уравнение гравитации, при степени падения + - равной дефолту реактивного падения динмочесской сущности*/
    public void absorbFall()
    {
        // Example: a fall at −5 is clamped to −2 at once, then rises by 6 per second and reaches
        // the −0.4 limit after about 0.27 s.
        Vector3 vel = rigidbody.velocity;
        vel.y += AB_DAMP * Time.deltaTime;
        vel.y = Mathf.Clamp(vel.y, AB_MAXV, AB_MINV);
        rigidbody.velocity = vel;
    }
    #endregion
    #region collisions

    /// <summary>
    /// Each check stands alone, so one trigger can match several branches.
    /// </summary>
    public void OnTriggerEnter(Collider other){
        if (other.tag == "light" && !isSunBlock)
        {
            _moveBurn();
        }

        if (other.tag == GamePreferences.LEVEL_END_TAG)
        {
            Debug.Log("Level Completed");
            LevelEventManager.TriggerLevelComplete();
        }
        if (other.tag == "absorber")
        {
            isAbsorbing = true;
            waitOnCrush = false;
        }


        switch (other.tag)
        {
            case "arrow":
                arrowReaction(other);
                break;

            case "elevatorarrow":
                elevatorArrowReaction(other);
                break;

            case "stairstrigger":
                stairsArrowReaction(other.transform);
                break;
        }

        if (other.name == "traptrig")
        {
            onTrap();
        }

        // An armed ready flag latches her onto any stairs. Without it she latches only when she
        // faces the high end and is already above the truncated stairs y plus 0.5. Example: stairs
        // at y 2.7 require her above 2.5, and then she climbs down.
        if (other.tag == "stairs" && readyOnStairs)
        {
            onStairs(other);
        }
        else if (other.tag == "stairs")
        {
            if (((other.transform.localScale.x > 0) && BackwardMove) || ((other.transform.localScale.x < 0) && ForwardMove))
            {
                if ((int)other.transform.position.y + 0.5 < transform.position.y)
                {
                    Debug.Log(((int)other.transform.position.y + 0.5) + " vs " + transform.position.y);
                    DownMove = true;
                    onStairs(other);
                }
            }
        }

        // Garlic is counted even if already inactive. Other visible items are added to the
        // inventory by object name only while still active. Both kinds are hidden and listed for
        // checkpoint restore.
        if (other.tag == "pickupitem" && other.GetComponent<PickUpItems>().checkVisible())
        {
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
            gameObject.GetComponent<Audio>().play((int)SoundGetter.sounds.ITEM, SFX_volume);

            if (other.name == "Garlic")
            {
                pickItem(other);
                garlicCount++;
                em.setEmote(EmoteStatus.LOVE, 1);

            }
            else if (other.gameObject.active)
            {
                Inventory.AddItem(other.gameObject.name);
                pickItem(other);
            }
        }
    }
    protected void pickItem(Collider other){
        other.gameObject.active = false;
        hedItems.Add((other.gameObject));
    }
    private void OnTriggerStay(Collider other)
    {
        // Elevator arrows are re-read every frame. Stairs triggers are re-read only while a
        // teleport exit is fading in, so the destination arrow can set the new direction.
        switch (other.tag)
        {
            case "elevatorarrow":
                elevatorArrowReaction(other);
                break;

            case "stairstrigger":
                if (exitStairs){
                    stairsArrowReaction(other.transform);
                }
                break;
        }
    }

    private void OnTriggerExit(Collider other)
    {

        // Leaving stairs gives physics back to the body and clears vertical movement.
        if (other.tag == "stairs")
        {
            ignoreStairs = false;
            verticalMove = false;
            transform.rigidbody.isKinematic = false;
            UpMove = false;
            DownMove = false;
        }
        if (other.tag == "absorber")
        {
            isAbsorbing = false;
            Debug.Log("no-absorb");
        }

        switch (other.tag)
        {
            case "arrow":
                break;

            case "elevatorarrow":
                eleVerMove = false;
                break;

            case "stairstrigger":
                break;
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        // A collision while a crash is armed counts as a deadly landing.
        if (waitOnCrush)
        {
            EnterLight();
        }
        Bounce(collision);
        // Parenting to the elevator makes her localPosition moves follow it; the grace timer is
        // reset on each landing.
        if (collision.gameObject.tag == "elevator")
        {
            outOfEle = false;
            onElevator = true;
            eleJumpTimeBuf = ELE_JUMP_TIME;
            EleTarget = collision.collider;
            transform.parent = EleTarget.transform;
        }
        else if (collision.gameObject.tag == "enemy")
        {
            OnLightEnter();
        }
    }
    private void OnCollisionStay(Collision collision)
    {
        Bounce(collision);
        if (waitOnCrush)
        {
            EnterLight();
        }
    }
    private void OnCollisionExit(Collision collision)
    {
        // Unparents her, and outOfEle starts the grace countdown in _moveManager.
        if (collision.gameObject.tag == "elevator")
        {
            outOfEle = true;
            transform.parent = null;
        }
    }

    protected void onTrap()
    {
        _moveBurn();
    }

    /// <summary>
    /// Constant-deceleration stop: a = 2d / t² and v0 = a·t cover distance d in time t. Example: x
    /// − cx = 1, t = 1 gives a = 2, v0 = 2, and 2 − 1 = 1 unit moved. Moving backward from x &gt;
    /// cx, she comes to rest at cx.
    /// </summary>
    public void pushMe(float cx, float time)
    {
        pushAcc = 2 * (transform.position.x - cx) / (time * time);
        currentMovementSpeed = pushAcc * time;
        BackwardMove = true;
        inPush = true;
    }
    #endregion
    #region arrows
    public void elevatorArrowReaction(Collider other)
    {
        // Left and right arrows set the facing and end elevator waiting; up and down set
        // eleVerMove, which keeps her waiting until it is cleared.
        switch (other.GetComponent<EleTrigger>().currentdir)
        {
            case SignStatus.LEFT:
                eleVerMove = false;
                BackwardMove = true;
                break;
            case SignStatus.RIGHT:
                eleVerMove = false;
                ForwardMove = true;
                break;
            case SignStatus.UP:
                eleVerMove = true;
                break;
            case SignStatus.DOWN:
                eleVerMove = true;
                break;
        }
    }
    public void arrowReaction(Collider other)
    {
        switch (other.GetComponent<SignManager>().currentdir)
        {
            case SignStatus.LEFT:
                BackwardMove = true;
                break;
            case SignStatus.RIGHT:
                ForwardMove = true;
                break;
            case SignStatus.UP:
                UpMove = true;
                break;
            case SignStatus.DOWN:
                DownMove = true;
                break;
        }
        // Vertical signs also set the facing from the sign's side and arm readyOnStairs. A
        // horizontal sign sets ignoreStairs when she moves forward past a left-side sign or
        // backward past a right-side one.
        if (UpMove || DownMove)
        {
            if (other.GetComponent<SignManager>().onLeft)
            {
                ForwardMove = true;
            }
            else
            {
                BackwardMove = true;
            }
            ignoreStairs = false;
            readyOnStairs = true;
        }
        else if ((ForwardMove && other.GetComponent<SignManager>().onLeft) || (BackwardMove && !other.GetComponent<SignManager>().onLeft))
        {
            ignoreStairs = true;
        }
    }


    #endregion
    #region stairs_
    public void onStairs(Collider other)
    {
        if (!ignoreStairs)
        {
            // The latch makes the body kinematic, so _moveUp and _moveDown move her without
            // gravity.
            if (rigidbody.velocity.y > STAIRS_V_IGNORE)
            {
                stairsTarget = other.transform;
                transform.rigidbody.isKinematic = true;
                readyOnStairs = false;
                verticalMove = true;
            }
        }
    }
    public void _checkStairsStatus()
    {
        if (UpMove)
        {
            // Climbing ends once the collider measure passes the truncated stairs y plus 0.565; in
            // bat form the measure is lowered by the lift and half the saved height. Example:
            // stairs at y 2.7 give a threshold of 2.565.
            if ((int)stairsTarget.position.y + 0.5f + 0.065f < transform.collider.bounds.center.y - (transform.collider.bounds.size.y * transform.lossyScale.y) - ((isTrans) ? TB_HEIGHT + (colHeiBuf * 0.5f * transform.lossyScale.y) : 0))
            {
                verticalMove = false;
                transform.rigidbody.isKinematic = false;
                UpMove = false;
            }
        }
        if (DownMove)
        {
            // Descending ends below the truncated stairs y minus 0.5, with the bat offset added
            // instead; stairs at y 2.7 give 1.5.
            if ((int)stairsTarget.position.y + 0.5f - 1 > transform.collider.bounds.center.y - (transform.collider.bounds.size.y * transform.lossyScale.y) + ((isTrans) ? TB_HEIGHT + (colHeiBuf * 0.5f * transform.lossyScale.y) : 0))
            {
                verticalMove = false;
                transform.rigidbody.isKinematic = false;
                DownMove = false;
            }
        }
    }
    #endregion
    #region stairs_new
    public void stairsArrowReaction(Transform tran)
    {

        Transform arrow = null;
        // Takes the last child named StairsArrow.
        foreach (Transform st in tran)
        {
            if (st.name == "StairsArrow")
            {
                arrow = st;
            }
        }
        switch (arrow.GetComponent<SignManager>().currentdir)
        {
            case SignStatus.LEFT:
                BackwardMove = true;
                enterStairs = false;
                break;

            case SignStatus.RIGHT:
                ForwardMove = true;
                enterStairs = false;
                break;

            case SignStatus.UP:
                // Starts a teleport only if none is entering and a partner exists. During an exit
                // fade the buffer is left as it is, so the new fade-out starts from the current
                // alpha.
                if (!enterStairs && tran.GetComponent<StairsTrigger>().partner != null)
                {
                    StairsTrigTar = tran;
                    if (!exitStairs)
                    {
                        wStairsBuf = STAIRS_TEL_TIME;						//Буфер при переходе на лестниту
                    }
                    enterStairs = true;
                }
                break;
            case SignStatus.DOWN:
                if (!enterStairs && tran.GetComponent<StairsTrigger>().partner != null)
                {
                    StairsTrigTar = tran;
                    if (!exitStairs)
                    {
                        wStairsBuf = STAIRS_TEL_TIME;						//Буфер при переходе на лестниту
                    }
                    enterStairs = true;
                }
                break;
        }
    }
    public void enterToStairs()
    {
        wStairsBuf -= Time.deltaTime;
        // Alpha fades from 1 to 0 as the buffer falls from STAIRS_TEL_TIME to 0.
        renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, wStairsBuf / STAIRS_TEL_TIME);
        if (wStairsBuf <= 0)
        {
            wStairsBuf = DEL_SIGN;
            Transform partner = StairsTrigTar.GetComponent<StairsTrigger>().partner;
            if (partner != null)
            {
                transform.position = StairsTrigTar.GetComponent<StairsTrigger>().partner.position;
            }
            exitStairs = true;
            enterStairs = false;
            if (Application.loadedLevel > 60)			/*Не проигрывать этот эффект на тренировочных уровнях*/
            {
                SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
                GetComponent<Audio>().play((int)SoundGetter.sounds.STR_ON_BUBBLE, SFX_volume);
            }
        }
    }
    /// <summary>
    /// Fades alpha back up. At the end the buffer is zeroed, ending the wait, unless a new entry
    /// has started.
    /// </summary>
    public void exitFromStairs()
    {
        wStairsBuf += Time.deltaTime;
        renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, wStairsBuf / STAIRS_TEL_TIME);
        if (wStairsBuf >= STAIRS_TEL_TIME)
        {
            if (!enterStairs)
            {
                wStairsBuf = 0;
            }
            exitStairs = false;
        }
    }
    #endregion
    #region corrutine
    private void Bounce(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            // Only contacts in the middle band of her collider count. She turns away from the
            // other collider's centre, and only the first such contact is used.
            if (contact.point.y > collider.bounds.center.y - ((collider.bounds.size.y / 2) - (collider.bounds.size.y * returnHight)))
            {
                if (contact.point.y < collider.bounds.center.y + ((collider.bounds.size.y / 2) - (collider.bounds.size.y * returnHight)))
                {
                    if (contact.otherCollider.bounds.center.x > collider.bounds.center.x)
                    {
                        BackwardMove = true;
                    }
                    else
                    {
                        ForwardMove = true;
                    }
                    Debug.DrawLine(contact.point, new Vector3(contact.point.x + 3, contact.point.y, contact.point.z));
                    break;
                }
            }
            Debug.DrawLine(contact.point, new Vector3(contact.point.x + 3, contact.point.y, contact.point.z));
        }
    }
	#endregion
    #region get_direction
    /// <summary>
    /// Returns −1 whenever forward is false, including when neither direction is set.
    /// </summary>
    public float getDir(){
		if(ForwardMove)
			return 1f;
		return -1f;
	}
    #endregion
    #region throw_anim
    /// <summary>
    /// The coroutine clears isInThrow after time seconds, while the frame progress uses THROW_TIME.
    /// A longer time gives progress values above 1.
    /// </summary>
    public void animateThrow(float time)
    {
        isInThrow = true;
        throwBuf = 0;
        StartCoroutine(stopThrowAnimation(time));
    }
    IEnumerator stopThrowAnimation(float time)
    {
        yield return new WaitForSeconds(time);
        isInThrow = false;
    }
    private void checkThrowAnim()
    {
        if (!isInThrow)return;
        animationHelper.AnimateSprite(NORMAL_FPS, NORMAL_FPS, 0, 3, 11, throwBuf / THROW_TIME);
        throwBuf += Time.deltaTime;
    }
    #endregion
}
