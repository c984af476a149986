using UnityEngine;

/** Room entity that rotates some gears linked to counterweights. */

public class RopeGearManager : MonoBehaviour
{
    private const float ANGLE_MUL = 500;
    private const float OFFSET_MUL = 5.5f;

    /** Reference to the rope transform */
    private Transform rope;

    /** Reference to the wheel transform */
    private Transform wheel;

    /** Reference to the platform transform */
    public Transform platform; 

    /** Determines manager width scale */
    float scaleX;

    public RopeGearManager() { }

	void Awake () { 
	    // A negative x scale reverses the wheel's spin.
	    scaleX = transform.localScale.x;
        // Children are matched by exact name. The wheel must exist because Update uses it
        // unguarded; rope is optional.
        foreach (Transform child in transform)
        {
            if (child.name == "rope")
                rope = child;
            else if(child.name == "wheel")
                wheel = child;
        }
        
        // Set once from this gear's y, so moving the gear later does not update the cut.
        foreach (Transform child in platform)
        {
            if(child.name == "rope")
                child.renderer.material.SetFloat("_CutHeight", transform.position.y);
        }
	}
	
	/** Updates the entity on a per-frame basis. */
	void Update ()
	{
	    float parentY = platform.position.y;

        // Turns 500 degrees per unit of platform height, times scaleX.
        wheel.rotation = Quaternion.Euler(0, 0, -parentY*ANGLE_MUL*scaleX);

        if (rope == null)
            return;

        rope.renderer.material.mainTextureOffset = new Vector2(0,parentY*OFFSET_MUL);
	}
}
