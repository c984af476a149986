/*
 * Runs a staged boss that relocates as the player crosses marker positions. checkStage compares
 * the player's position this frame with the last frame. Crossing changePos for the current stage
 * starts the setWitchPos coroutine, which warns, waits 0.6 s, advances the stage and teleports the
 * witch. Crossing attackPos activates that stage's attack. Checkpoints reset the attacks and
 * restart from stage 0.
 */
using UnityEngine;
using System.Collections;

public class Witch : MonoBehaviour, IInteractiveObject
{
    /// <summary>
    /// Maximum vertical distance from a marker, at both frames, for a crossing to count.
    /// </summary>
    private const float Y_TOL = 0.5f;
    /// <summary>
    /// World x dividing the arena; the witch faces left when placed to its right.
    /// </summary>
    private const float X_CEN = 5.0f;

    private Transform vg;
    private int curStage;
    private Vector3 lastVgX;
    private Vector3 curVgX;
    private bool[] doneAtt;
    private AnimationHelper ah;

    public Transform[] attackPos;
    public Transform[] changePos;
    public Transform[] witchPos;
    public Transform[] attacks;
    private Vector3[] attackStartPos;

    public EmoteManager em;

    private float SFX_volume;
    private bool isCharging;

    void Start()
    {
        // Scene positions are stored so checkpoints can move attacks back.
        attackStartPos = new Vector3[attacks.Length];
        for (int a = 0; a < attacks.Length; a++)
        {
            attackStartPos[a] = attacks[a].position;
        }

        em = Functions.findInChilds(transform, typeof(EmoteManager)).GetComponent<EmoteManager>();

        // OnFinish removes these with new delegates; this works because delegate equality compares
        // target and method.
        LevelEventManager.OnCheckpoint += new LevelEventManager.GameEventHandler(OnCheckpoint);
        LevelEventManager.OnLevelFinish += new LevelEventManager.GameEventHandler(OnFinish);

        ah = GetComponent<AnimationHelper>();

        doneAtt = new bool[attacks.Length];

        clearAttacks();
        vg = GameObject.FindGameObjectWithTag("Player").transform;
        lastVgX = vg.position;

        if (!PlayerPrefs.HasKey("SFX_VOL")) {
            SFX_volume = .5f;
        } else {
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
        }
    }

    private void OnCheckpoint()
    {
        for (int a = 0; a < attacks.Length; a++)
        {
            attacks[a].position = attackStartPos[a];
        }
        clearAttacks();
        // A stage of -1 pauses checkStage until the coroutine raises it to 0 after 0.6 s.
        curStage = -1;
        Debug.Log("chekp");
        StartCoroutine(setWitchPos());
        // Crossing tests after a respawn measure from the spawn point rather than from the
        // pre-death position.
        lastVgX = vg.GetComponent<VampGirl>().startPosition;
    }

    void Update()
    {
        checkStage();

        // Stage 3 uses its own animation; the charging animation is requested after this choice.
        if (curStage == 3)
            ah.AnimateSprite(8, 8, 0, 3, 6);
        else
            ah.AnimateSprite(8, 8, 0, 0, 16);
            
        if (isCharging) ah.AnimateSprite(8, 8, 0, 2, 6);
    }

    public void OnContact(Event e)
    {
        if (e.type == EventType.mouseDown)
        {
        }
    }

    //state is checked here - switch attacks
    private void checkStage()
    {
        // curStage starts at the int default of 0, so stage 0 checks run from the first frame.
        if (curStage < 0) return;

        curVgX = vg.position;

        // Assumes changePos and attackPos have at least as many entries as the stages reached. A
        // crossing while she charges does not start a second move.
        if (!isCharging && curStage < witchPos.Length-1 && isPassed(changePos[curStage].position))
        {
            StartCoroutine(setWitchPos());
        }

        // Each crossing of the current attack marker reactivates that attack and calls initialize
        // again.
        if (isPassed(attackPos[curStage].position))
        {
            attacks[curStage].gameObject.SetActiveRecursively(true);
            (attacks[curStage].GetComponent(typeof(IWitchAttack)) as IWitchAttack).initialize();
        }

        lastVgX = curVgX;
    }

    private bool isPassed(Vector3 pos)
    {
        // The x value must straddle the marker between frames: last 4.8, current 5.1, marker 5.0
        // counts; reaching exactly 5.0 waits for the next frame.
        if ((curVgX.x < pos.x && lastVgX.x >= pos.x) || (curVgX.x > pos.x && lastVgX.x <= pos.x))
        {
            Debug.Log("1Pass" + pos);
            if (!(Mathf.Abs(pos.y - curVgX.y) > Y_TOL) && !(Mathf.Abs(pos.y - lastVgX.y) > Y_TOL))
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator setWitchPos()
    {
        em.setEmote(EmoteStatus.EXCLAMATION, 0.5f);
        isCharging = true;
        Debug.Log("waiting");
        // isCharging stays true for this wait, so further change crossings do not start a second
        // coroutine.
        yield return new WaitForSeconds(0.6f);     

        curStage++;
        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
        GetComponent<Audio>().play(1, SFX_volume);
        Debug.Log(curStage);
        isCharging = false;        
        // The guard in checkStage keeps curStage below witchPos.Length-1 before starting, so this
        // index stays in range.
        transform.position = witchPos[curStage].position;

        // At x 7 the scale becomes (-1,1,1); any other scale is replaced by one.
        if (transform.position.x > X_CEN)
            transform.localScale = new Vector3(-1, 1, 1);
        else
            transform.localScale = Vector3.one;

        // The final stage plays the move sound and also schedules a second clip after 5 seconds.
        if (curStage == 3)
        {
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
            GetComponent<Audio>().play(1, SFX_volume);
            GetComponent<Audio>().playWait(5.0f, 2, SFX_volume);
        }

    }

    private void clearAttacks()
    {
        for (int a = 0; a < doneAtt.Length; a++)
        {
            doneAtt[a] = false;
            attacks[a].gameObject.SetActiveRecursively(false);
        }
    }

    private void OnFinish()
    {
        LevelEventManager.OnCheckpoint -= new LevelEventManager.GameEventHandler(OnCheckpoint);
        LevelEventManager.OnLevelFinish -= new LevelEventManager.GameEventHandler(OnFinish);
    }
}
