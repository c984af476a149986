using UnityEngine;

/** Room entity that shows the rope of the Counterweight entity. */
public class ElevatorRopeManager : MonoBehaviour
{
    private const float OFFSET_MUL = 3.333f;
    private const float ANGLE_MUL = 500f;

    public Transform upRope;
    public Transform downRope;

    /* Determines what side the Counterweight is. */
    public int isRight;

    public ElevatorRopeManager() {}

	void Start () {}
	
	/** Updates the entity on a per-frame basis. */
	void Update ()
	{
        // Each unit of the parent's height turns 500 degrees and scrolls the two ropes 3.333
        // texture units in opposite directions. isRight's sign flips the spin.
        float brickY = transform.parent.position.y;
        this.transform.rotation = Quaternion.Euler(0, 0, -isRight*brickY * ANGLE_MUL);

        upRope.renderer.material.mainTextureOffset = new Vector2(0, - brickY*OFFSET_MUL);
        downRope.renderer.material.mainTextureOffset = new Vector2(0, brickY * OFFSET_MUL);
	}
}
