using UnityEngine;

/** Room entity that rotates some wall flaps. */

public class FlapManager : MonoBehaviour
{
    private const float MAX_ROT = 90;
    private const float MIN_ROT = 0;

    /** Determines what side use when the flap is up or down. */
    public int isRight;

    /** Start position. */
    private Vector3 pos;

    /** Maximum bottom height position. */
    private float downY;
    /** Horizontal offset of the rotation pivot. */
    public float XD = 0.1f;

    /** Vertical offset of the rotation pivot. */
    public float YD = -0.024f;

    /** Maximum top height position. */
    private float upY = 0.5f;

    /** Start position. */
    private Vector3 sPos;

    public bool inTrap = false;

    public FlapManager()
    {

    }


    /** Called when the level starts. */
    void Start()
    {
        // Needs an object named boss_platform. Its downY is ready here because Awake runs before
        // Start. The range is 0.26 below that floor up to 0.5 above it.
        downY = GameObject.Find("boss_platform").GetComponent<Counterweight>().downY +(-0.26f);

        upY += downY;

        sPos = transform.localPosition;
    }

    /** Updates the entity on a per-frame basis. */
    void Update()
    {
        rotateFlap();
    }

    /** Rotates the flap related to the posibility of player entering or exiting in that point. */
    protected void rotateFlap()
    {
        // InverseLerp clamps, so the flap is 0° at downY, 45° halfway and 90° at upY or beyond.
        float rot = Mathf.Lerp(MIN_ROT,MAX_ROT, Mathf.InverseLerp(downY,upY, transform.position.y));	
        // Resetting first keeps rotations from accumulating across frames.
        transform.rotation = Quaternion.identity;
        transform.localPosition = sPos;

        Vector3 rod = transform.position;

        // isRight mirrors both the pivot offset and the turn direction.
        rod = new Vector3(rod.x + XD*isRight, rod.y + YD, rod.z);
        transform.RotateAround(rod, Vector3.forward, rot*isRight);
    }

}
