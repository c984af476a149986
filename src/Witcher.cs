/*
 * Runs a boss that walks toward a bag lure, returns to its start x when none is set, and punishes
 * contact with the player. Update measures the bait time and runs the push sequence. It then has
 * moveBoss set a speed, lets checkGround cancel it at ledges, and integrates position. Bag
 * callbacks, collisions and checkpoints change the shared state that Update reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class Witcher : MonoBehaviour, IBagHarvester, IInteractiveObject {
    private const float PUSH_DELAY = 0.1f;
    private const float PUSH_TIME = 0.2f;
    private const float FLY_TIME = 1.0f;
    private const float DEFEAT_TIME = 3.0f;
    private const float BAIT_TIME = 8.0f;
    /// <summary>
    /// Also used as a time in Update: the push animation stops 0.8 s after contact.
    /// </summary>
    private const float TRAPPED_Y = 0.8f;

    /// <summary>
    /// Distance in x within which the boss counts as having reached the bag or its start position.
    /// </summary>
    private const float BAG_TOL = 0.3f;

    private const float ACCEL = 8.0f;
    private const float MAX_SPEED = 1.1f;

    /// <summary>
    /// Ledge probe: x inset from a ground edge, y offset below the boss, cast distance and sphere
    /// radius.
    /// </summary>
    private const float R_X = 0.1f;
    private const float R_Y = -0.1f;
    private const float R_D = 0.4f;
    private const float R_R = 0.05f;

    private bool isDefeat;

    private float pushBuf;
    private bool isPushed; //bad name

    public Transform eleTrap;

    private Transform bagTarget;
    private bool haveBait;
    private float startXPos;
    private bool isCatched;
    private float speed;
    private Vector3 forwScale;
    private Vector3 backScale;
    private float baitBuff;

    public Knight slave;

    private AnimationHelper ah;

    public EmoteManager em;

    private bool animPush;

    /// <summary>
    /// Ground-layer colliders currently touched, kept in step by the collision callbacks and
    /// scanned by checkGround.
    /// </summary>
    private List<Collider> groundsList = new List<Collider>();
    private Transform trap;
    private int turnMask = 1 << LayerConts.LEVEL_GROUND;

    private bool wantPush;

    void Start()
    {
        em = Functions.findInChilds(transform, typeof(EmoteManager)).GetComponent<EmoteManager>();
        ah = GetComponent<AnimationHelper>();
        backScale = transform.localScale;
        // forwScale mirrors x and is used when walking in +x; backScale is the scene scale, used
        // walking back and when idle at home.
        forwScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        startXPos = transform.position.x;

        LevelEventManager.OnCheckpoint += new LevelEventManager.GameEventHandler(OnCheckpoint);
        LevelEventManager.OnLevelFinish += new LevelEventManager.GameEventHandler(OnFinish);
    }

    private void OnCheckpoint()
    {
        // A captured boss keeps its push state through checkpoints; otherwise the push and defeat
        // timers restart.
        if (!isCatched)
        {
            wantPush = false;
            isPushed = false;
            isDefeat = false;
            pushBuf = 0;
        }

    }

    void Update()
    {
        if (bagTarget)
        {
            em.setEmote(EmoteStatus.LOVE, 0.5f);
        }
        // After 8 s within reach of a bag, the bag is deactivated and the boss loses interest;
        // moveBoss resets the timer whenever it is out of reach.
        if (haveBait)
        {
            baitBuff += Time.deltaTime;
            if (baitBuff > BAIT_TIME) {
                haveBait = false;
                bagTarget.gameObject.SetActiveRecursively(false);
                bagTarget = null;
            }
        }
        if (wantPush)
        {
            pushBuf += Time.deltaTime;
            // At 0.1 s the player is pushed, the slave knight is sent away and a sound plays;
            // isPushed limits this to once.
            if (pushBuf > PUSH_DELAY && !isPushed)
            {
                pushGirl();
                slave.goHereAndStop(13.0f);
                GetComponent<AudioHelper>().singlePlay(1);
            }
            // TRAPPED_Y is reused here as a time, 0.8 s.
            if (pushBuf > TRAPPED_Y) {
                animPush = false;
            }
            // Three seconds after contact the level fails, once, guarded by isDefeat.
            if (pushBuf > DEFEAT_TIME && !isDefeat)
            {
                isDefeat = true;
                LevelEventManager.TriggerLevelFail();
            }
        }
        moveBoss();
        // Runs after moveBoss so a catch overrides any acceleration.
        if (isCatched) speed = 0.0f;
        checkGround();
        // Position advances by speed per second: 1.1 over a 0.02 s frame moves 0.022.
        transform.position = new Vector3(transform.position.x + speed*Time.deltaTime, transform.position.y, transform.position.z);
        if (animPush)
            ah.AnimateSprite(8, 8, 0, 5, 9, pushBuf/PUSH_DELAY);
    }

    public void OnContact(Event e)
    {
        if (e.type == EventType.mouseDown)
        {
            GetComponent<AudioHelper>().singlePlay();
        }
    }

    public void moveBoss()
    {
        if (trap != null)
        {
            // A cage raised above y 0.8 stops the boss regardless of any bag.
            if (trap.position.y > TRAPPED_Y)
            {
                em.setEmote(EmoteStatus.EMBARRASSMENT, 0.5f);
                wait();
                return;
            }
        }
        if (bagTarget != null)
        {
            // Waiting beside the bag lets the bait timer in Update run; leaving reach resets it.
            if (Mathf.Abs(bagTarget.position.x - transform.position.x) < BAG_TOL)
            {
                haveBait = true;
                wait();
            }
            else
            {
                haveBait = false;
                baitBuff = 0;
                if (bagTarget.position.x > transform.position.x)
                {
                    goForward();
                }
                else
                {
                    goBackward();
                }
            }
        }
        else
        {
            haveBait = false;
            baitBuff = 0;
            // With no bag, the boss walks home and stops within 0.3 of startXPos, then faces
            // backScale.
            if (Mathf.Abs(transform.position.x - startXPos) > BAG_TOL)
            {
                if (transform.position.x < startXPos)
                {
                    goForward();
                }
                else
                {
                    goBackward();
                }
            }
            else
            {
                transform.localScale = backScale;
                wait();
            }
        }
    }

    /// <summary>
    /// Decelerates toward zero without overshoot: from 1.1 at 8 per second it stops in about 0.14
    /// s.
    /// </summary>
    public void wait()
    {
        ah.AnimateSprite(8, 8, 0, 0, 24);
        if (speed < 0)
        {
            speed += Time.deltaTime * ACCEL;
            if (speed > 0) speed = 0.0f;
        }
        else if (speed > 0)
        {
            speed -= Time.deltaTime * ACCEL;
            if (speed < 0) speed = 0.0f;
        }
    }

    public void goForward()
    {
        ah.AnimateSprite(8, 8, 0, 3, 16);
        transform.localScale = forwScale;
        // From rest it reaches MAX_SPEED 1.1 in 1.1/8, about 0.14 s.
        speed += Time.deltaTime * ACCEL;
        if (speed > MAX_SPEED) speed = MAX_SPEED;
    }

    public void goBackward()
    {
        ah.AnimateSprite(8, 8, 0, 3, 16);
        transform.localScale = backScale;
        speed -= Time.deltaTime * ACCEL;
        if (speed < -MAX_SPEED) speed = -MAX_SPEED;
    }

    void OnTriggerStay(Collider other)
    {

    }

    protected void pushGirl()
    {
        if (!isPushed)
        {
            // The player is pushed relative to eleTrap's x.
            GameObject.FindGameObjectWithTag("Player").GetComponent<VampGirl>().pushMe(eleTrap.position.x, 1);
            isPushed = true;
        }        
    }

    public void OnBagEnter(Transform bag)
    {
        bagTarget = bag;
    }

    public void OnBagExit(Transform bag)
    {
        // Clears the lure whichever bag left.
        bagTarget = null;
    }

    void OnCollisionExit(Collision collision)
    {
        removeGround(collision.collider);

        if (collision.transform.name == "boss_cage_base")
            trap = null;
    }

    void OnCollisionEnter(Collision collision)
    {
        addGround(collision.collider);
        // Player contact starts the push sequence and shows the exclamation emote for the full
        // defeat time.
        if (collision.collider.tag == "Player")
        {
            em.setEmote(EmoteStatus.EXCLAMATION, DEFEAT_TIME);
            wantPush = true;
            animPush = true;
        }

        // The cage is identified by object name; moveBoss reads its height.
        if (collision.transform.name == "boss_cage_base")
            trap = collision.transform;
            
    }

    protected void addGround(Collider g)
    {
        // Only ground-layer colliders are tracked.
        if (g.gameObject.layer == LayerConts.LEVEL_GROUND)
        {
            groundsList.Add(g);
        }
    }

    protected void removeGround(Collider g)
    {
        if (g.gameObject.layer == LayerConts.LEVEL_GROUND)
        {
            groundsList.Remove(g);
        }
    }

    protected void checkGround()
    {
        for (int a = 0; a < groundsList.Count; a++)
        {
            // Zero speed counts as moving right.
            bool isRight = speed < 0.0f ? false : true;
            Bounds gb = groundsList[a].bounds;
            Vector3 o = transform.position;

            // Ground center 0, width 2: x 0.85 is within 0.9 of center and skipped; x 0.95 near
            // the right edge is probed.
            if (Mathf.Abs(gb.center.x - o.x) <= gb.size.x * 0.5f - R_X) continue;
            // Only the edge the boss is moving toward is checked.
            if (o.x > gb.center.x && !isRight || o.x < gb.center.x && isRight) continue;

            // The probe starts 0.15 ahead and 0.1 below the boss.
            Ray r = new Ray(new Vector3(o.x + (isRight ? 0.15f : -0.15f), o.y + R_Y, o.z), Vector3.down);
            Debug.DrawRay(new Vector3(o.x + (isRight ? R_X : R_Y) , o.y + R_Y, o.z), Vector3.down);
            // A sphere of radius 0.05 cast 0.4 down onto ground means more floor ahead; with no
            // hit the boss halts at the edge.
            if (Physics.SphereCast(r, R_R, R_D, turnMask)) continue;

            speed = 0;
        }
    }
    private void OnFinish()
    {
        // Stops level events from reaching this boss after the level finishes.
        LevelEventManager.OnCheckpoint -= new LevelEventManager.GameEventHandler(OnCheckpoint);
        LevelEventManager.OnLevelFinish -= new LevelEventManager.GameEventHandler(OnFinish);
    }
}
