/*
 * Makes a trigger volume that tracks one knight and picks targets for it. Start unparents it from
 * the knight. Update then copies the knight's position each frame, sets the patrol direction and
 * handles strikes. Trigger callbacks acquire the player or a bait, illusion knights, or ghost-mode
 * fear. Ghost fear disables the knight until the player leaves range or stops being a ghost. A
 * player target is dropped once too far away.
 */
using UnityEngine;

//used for capture a target
public class Sensor : MonoBehaviour {

    /// <summary>
    /// Largest vertical gap to the player, in world units, before ghost mode or a player target is
    /// dropped.
    /// </summary>
    private float yDisFar = 0.45f;
    private const float STRIKE_TIME = 1.5f;
    private const float STRIKE_RANGE = .35f;

    public Collider target;
    
    private float kx; //patroller position
    private float nx; //enemy point
    private float cr; //collider dist
    private bool curDirIsRight;
    private float enemyPoint;
    
    private Transform enemy;
    
    private Knight illScript;

    private bool targetisIll;

    //vamp stuff
    private VampGirl vg;
    
    private Knight myEnemy;
    private bool ghostMode;

    private bool inStrike;

    /// <summary>
    /// Seconds elapsed in the current strike cooldown; it resets to 0 once past STRIKE_TIME (1.5).
    /// </summary>
    public float strBuf;
    
    private int groundMask;
    private float SFX_volume;

    /// <summary>
    /// Set after a successful strike on the player; checkStrike then starts no new strikes, and
    /// nothing in this class clears it.
    /// </summary>
    public bool hKilled;

	// Use this for initialization
    void Start()
    {
        // Bit mask for the ground layer alone, used to test line of sight on acquisition.
        groundMask = 1 << LayerConts.LEVEL_GROUND;

        vg = GameObject.FindGameObjectWithTag("Player").GetComponent<VampGirl>();
        enemy = transform.parent;

        myEnemy = enemy.GetComponent<Knight>();

        // Half the trigger width, the patrol tolerance around the enemy point: a width of 2 gives
        // 1.
        cr = collider.bounds.size.x / 2;

        if (Random.value > 0.5) curDirIsRight = true;

        // Detached from the knight; Update copies the knight's position back every frame.
        transform.parent = null;
        
        // Falls back to 0.5 when no volume has been saved yet.
        if (!PlayerPrefs.HasKey("SFX_VOL")) {
            SFX_volume = .5f;
        } else {
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
        }
    }

    /// <summary>
    /// Clears ghost fear and the target; a knight that ghost fear disabled is enabled again.
    /// </summary>
    public void cleanMe()
    {
        // The knight is re-enabled only if this sensor disabled it through ghost mode.
        myEnemy.fearGhost = false;
		target = null;
        if (ghostMode)
			myEnemy.enableEnemy();
        ghostMode = false;
    }

    private bool isTooYFar()
    {
        if (Mathf.Abs(vg.transform.position.y - transform.position.y) > yDisFar)
            return true;
        return false;
    }

    void Update()
    {
        // A finished level clears targets and fear every frame.
        if (LevelEventManager.LevelStatus == LevelStatus.LEVEL_FINISHED)
        {
            cleanMe();
        }
        checkDistance();
        if (ghostMode)
        {
            // Ghost mode ends when the player leaves the trigger's full width horizontally, stops
            // being a ghost, or is more than 0.45 away vertically.
            if (Mathf.Abs(vg.transform.position.x - transform.position.x) > this.collider.bounds.size.x || !vg.isGhost || isTooYFar())
            {
                ghostMode = false;
                myEnemy.fearGhost = false;
                target = null;
                myEnemy.enableEnemy();
            }
        }
        transform.position = enemy.position;

        // The enemy point is read fresh each frame, so a knight may move its patrol center.
        enemyPoint = enemy.gameObject.GetComponent<Knight>().getEnemyPoint();
        kx = enemy.transform.position.x;
        nx = enemyPoint;

        checkStrike();

        if (target == null)
        {
            // Enemy point 5 and cr 1: at x 6.2 it turns left, at 3.9 right; between 4 and 6 it
            // keeps its heading.
            if (kx > (nx + cr)) curDirIsRight = false;
            if (kx < (nx - cr)) curDirIsRight = true;
        }
        else
        {
            if (kx < target.bounds.center.x)
            {
                curDirIsRight = true;
            }
            else
            {
                curDirIsRight = false;
            }

            // An illusion target is released as soon as that knight is no longer an illusion.
            if (targetisIll && !illScript.imIllusion) abandonIllusion();
        }

    }

    protected void checkDistance()
    {
        if (target == null) return;
        if (target.tag != "Player") return;
        // A player target is kept only within 0.65 of the trigger width: width 2 gives 1.3.
        if (Mathf.Abs(target.transform.position.x - myEnemy.transform.position.x) > collider.bounds.size.x * 0.65f || isTooYFar())
            target = null;
    }

    protected void checkStrike()
    {
        if (inStrike)
        {
            strBuf += Time.deltaTime;
            if (strBuf > STRIKE_TIME)
            {
                strBuf = 0.0f;
                inStrike = false;
                myEnemy.inStrike = false;
            }
        }
        else if (!hKilled && !myEnemy.isDisable && target != null)
        {
            Vector3 ev = transform.position;
            Vector3 tv = target.transform.position;
            // Strike range uses Manhattan distance: dx 0.2 and dy 0.1 sum to 0.3, under 0.35, so
            // it strikes.
            if (Mathf.Abs(ev.x - tv.x) + Mathf.Abs(ev.y - tv.y) < STRIKE_RANGE)
            {
                SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
                gameObject.GetComponent<Audio>().playDelayed(1, 0.4f, SFX_volume);
                inStrike = true;
                myEnemy.inStrike = true;

                // The player is struck once and both kill flags are set; a bait is simply
                // destroyed.
                if (target.tag == "Player")
                {
                    (target.GetComponent(typeof(IEnemyInteract)) as IEnemyInteract).OnStrike();
                    myEnemy.hKilled = true;
                    hKilled = true;
                }
                else if (target.tag == "enemybait")
                {
                    Destroy(target.gameObject);
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player" || other.tag == "enemybait")
        {
            Vector3 tp = other.transform.position;
            Vector3 ep = transform.position;
            RaycastHit r;
            // Casts horizontally from the sensor toward the candidate, as far as its x distance;
            // any ground hit blocks acquisition.
            if (!Physics.Raycast(ep, Mathf.Sign(tp.x - ep.x) * Vector3.right, out r, Mathf.Abs(tp.x - ep.x), groundMask))
            {
                if (!myEnemy.isDisable)
                {
                    SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
                    gameObject.GetComponent<Audio>().play(0, SFX_volume);
                    target = other;
                }
            }
        }

        vgIsGhost(other);
    }

    void OnTriggerStay(Collider other)
    {        
        // Skips the sensor's own knight; any other illusion knight inside becomes the target.
        if (other.tag == "enemy" && other.transform != enemy.transform)
        {
            if (other.transform.GetComponent<Knight>().imIllusion)
            {
                target = other;
                targetisIll = true;
                illScript = other.transform.GetComponent<Knight>();
            }
        }
        vgIsGhost(other);
    }

    void OnTriggerExit(Collider other)
    {
        // A non-ghost player leaving the trigger stays targeted until checkDistance drops them.
        if (other == target && target.tag == "Player" && vg.isGhost)
        {
            target = null;
        }

        if (other == target && targetisIll)
        {
            abandonIllusion();
        }
    }

    protected void vgIsGhost(Collider other)
    {
        if (other.tag == "Player")
        {
            if (vg.isGhost)
            {
                // The fearGhost check keeps disableEnemy from being called again each frame while
                // the ghost stays inside.
                if (!myEnemy.fearGhost)
                {
                    myEnemy.fearGhost = true;
                    ghostMode = true;
                    myEnemy.disableEnemy();
                }
            }
        } 
    }

    protected void abandonIllusion()
    {
        targetisIll = false;
        target = null;
    }

    /// <summary>
    /// The knight can read or override the patrol direction computed in Update.
    /// </summary>
    public bool isRightDir
    {
        get
        {
            return curDirIsRight;
        }
        set
        {
            curDirIsRight = value;
        }
    }

    public bool isTarget()
    {
        if (target == null) return false;
        return true;
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(this.collider.bounds.center, this.collider.bounds.size);
    }
}
