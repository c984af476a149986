using UnityEngine;

/** Van Helsing security trap entity, activated by falling platform. */
public class TrapPlatform : MonoBehaviour
{
    /** Vertical difference between top and bottom in ground dropping height-stat-trap. */
    public const float OFFSET_Y = -0.13f;
    /** Bottom in ground dropping height-stat-trap. */
    private float centerY;
    /** The reference to the trap-storing counterweight. */
    public Transform counter;

    /** Called when the level starts. */
    void Start()
    {
        // Read in Start, after Counterweight's Awake has set center.
        this.centerY =counter.GetComponent<Counterweight>().center;
    }

    /** Updates the entity on a per-frame basis. */
    void Update()
    {
        Vector3 pos = this.transform.position;
        Vector3 pos2 = counter.position;

        // Mirrors the counterweight about its center. With center 1 and the counter at 1.5: 2 -
        // 1.5 - 0.13 = 0.37.
        pos.y = centerY*2 - pos2.y + OFFSET_Y;
        this.transform.position = pos;
    }
}
