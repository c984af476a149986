/*
 * An interactive sign that points in one of four directions, each allowed or blocked by inspector
 * flags. Dragging the mouse away from the sign picks a direction by angle, plays a sound at the
 * stored SFX volume and rotates the sign. Start subscribes it to three level events: dynamic start
 * saves the direction, a checkpoint restores it, and level finish removes all three handlers.
 * rotateSign is virtual, so PortalManager runs its pairing logic on every rotation.
 */
using UnityEngine;



public class SignManager : MonoBehaviour, IInteractiveObject {

    public bool updir, downdir;
    public SignStatus currentdir;

    private SignStatus savedState;

    public bool rightdir = true, leftdir = true, onLeft;
    
    private bool[] Directions;

    private Texture baseTex;
    public Texture verTex;

    // SFX Settings
    private float SFX_volume;


    void Start () {
        //Transforem serret fixer
        if(transform.parent!=null){
            transform.localScale = transform.parent.localScale;
        }

        // OnContact and nextdir index this array by (int)SignStatus, so its order has to match the
        // enum's values.
        Directions = new bool[4];
        Directions[0] = rightdir;
        Directions[1] = updir;
        Directions[2] = leftdir;
        Directions[3] = downdir;


        LevelEventManager.OnGameDynamicStart += OnDynamicStart;
        LevelEventManager.OnCheckpoint += OnCheckpoint;
        LevelEventManager.OnLevelFinish += levelFinish;

        // Captured before the first rotateSign, so the normal texture can be put back after the
        // vertical one has replaced it.
        baseTex = renderer.material.mainTexture;

        rotateSign();

        //SFX volume init
        if (!PlayerPrefs.HasKey("SFX_VOL"))
        {
            SFX_volume = 0.5f;
        }
        else
        {
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Called when event's sonic mode is enabled. Saves object's state.
    /// </summary>
    public void OnDynamicStart()
    {
        savedState = currentdir;
    }

    /// <summary>
    /// Called when sonic mode finishes or fails. Loads object's state.
    /// </summary>
    public void OnCheckpoint()
    {
        currentdir = savedState;
        rotateSign();
    }

	public void OnContact(Event e) {

        // A sign named TowerPortal reacts only while the level status is SONIC.
        if(name=="TowerPortal" && LevelEventManager.LevelStatus != LevelStatus.SONIC) { return; }


        if (e.type == EventType.MouseDrag)
        {
            SignStatus ns = getDir(transform.position, 
                Camera.main.ScreenToWorldPoint(e.mousePosition));
            // A direction that is blocked or unchanged is ignored, but rotateSign still runs on
            // every drag event.
            if (Directions[(int)ns] && currentdir != ns)
            {
                currentdir = ns;

                //SFX
                SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
                gameObject.GetComponent<Audio>().play(0, SFX_volume);
            }
            rotateSign();

        }
	}

    private void nextdir()
    {
        // The loop doesn't stop at the first match, so currentdir ends on the last allowed
        // direction it checks. Starting from 0 with 1 and 3 allowed, it lands on 3.
        int ds = (int)currentdir;
        for (int i = 1; i < 4; i++)
        {
            if (Directions[(ds + i) % 4])
                currentdir = (SignStatus)((ds + i) % 4);
        }
        rotateSign();
        
    }

    /// <summary>
    /// Rotate Sign on basis of it's eastern direction.
    /// </summary>
    /// 
    public virtual void rotateSign()
    {
        // When a vertical texture is set, UP and DOWN show it without rotation. Every other case
        // rotates by 90 degrees per direction value, so a value of 2 gives 180.
        if (verTex != null) {
            if (currentdir == SignStatus.UP || currentdir == SignStatus.DOWN)
            {
                renderer.material.mainTexture = verTex;
                transform.rotation = Quaternion.Euler(Vector3.zero);
                return;
            }
        }
        if (verTex != null)
        {
            renderer.material.mainTexture = baseTex;
        }
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90*(int)currentdir));
    }

    public void levelFinish()
    {
        LevelEventManager.OnGameDynamicStart -= OnDynamicStart;
        LevelEventManager.OnCheckpoint -= OnCheckpoint;
        LevelEventManager.OnLevelFinish -= levelFinish;
    }

    /// <summary>
    /// Uses the angle from sp to ep. Within 45 degrees of the x axis is RIGHT, beyond 135 is LEFT,
    /// and otherwise the sign of the angle gives UP or DOWN. A drag from (0, 0) to (1, 2) is about
    /// 63 degrees, so UP; exactly 45 also gives UP.
    /// </summary>
    protected SignStatus getDir(Vector2 sp, Vector2 ep)
    {

        float xDiff = ep.x - sp.x;
        float yDiff = ep.y - sp.y;
        float angle = Mathf.Atan2(yDiff, xDiff) * Mathf.Rad2Deg;


        if (Mathf.Abs(angle) < 45)
            return  SignStatus.RIGHT;
        if (Mathf.Abs(angle) > 135)
            return  SignStatus.LEFT;
        if (angle > 0)
            return SignStatus.UP;
        return SignStatus.DOWN;
    }
}
