using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/** Room entity that behaves like a pulley. */
public class Counterweight : MonoBehaviour
{
    /// <summary>
    /// T_MASS is the opposing weight and C_MASS the empty platform. At 0.38 against 0.2, an empty
    /// platform rises.
    /// </summary>
    private const float T_MASS = 380f/1000f;
    private const float C_MASS = 200f/1000f;

    /** Top maximum height reference. */
    public Transform upFloor;
    /** Bottom maximum height reference. */
    public Transform downFloor;

    /** Top maximum height calculated. */
    float upY;
    /** Bottom maximum height calculated. */
    public float downY;
    /** Middle height, calculated. */
    public float center;

    /** Acceleration. */
    float acc;
    /** Velocity. */
    float v; 

    /** Acceleration. */
    public float a;

    /** Listed objects over the platform. */
    IList<Transform> objects;
    
    private float ySound = 0.9f;
	private float lastY;
    private float SFX_volume = 1.0f;

    /** Called when the level starts. */
    void Awake()
    {
        objects = new List<Transform>();

		Bounds bounds = upFloor.collider.bounds;
		Bounds bounds2 = this.transform.collider.bounds;
		Vector3 pos = this.transform.position;	

		// Shifts the current y by the gap between the floor marker's center-plus-height and the
		// platform's own. This gives the highest allowed y.
		upY = pos.y +  (bounds.center.y + bounds.size.y - (bounds2.center.y + bounds2.size.y));

		bounds = downFloor.collider.bounds;
		downY = pos.y + (bounds.center.y + bounds.size.y - (bounds2.center.y + bounds2.size.y));

        // The sound trigger sits 0.9 above the lowest allowed y.
        ySound = downY + ySound;

        // TrapPlatform mirrors its movement about this midpoint.
        center = (upY + downY) * 0.5f;		
        // acc is the positive gravity magnitude, 9.81 with default gravity.
        acc = Physics.gravity.y*-1;
		
		// An unsaved volume defaults to 0.5.
		if (!PlayerPrefs.HasKey("SFX_VOL"))
		{
			SFX_volume = 0.5f;
		}
		else
		{
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}
    }

    /** Updates the entity on a per-frame basis. */
	void Update ()
	{
        Vector3 pos = this.transform.position;
	
        float m = getMass();
        // Atwood-style acceleration. Empty: (0.38 - 0.2) / 0.58 * 9.81 ≈ 3.04 upward. At 0.38 the
        // lift balances; heavier loads sink.
        float ace = ((T_MASS - m) / (T_MASS+m)) * acc;
        a = ace;

        v += ace * Time.deltaTime;

        pos.y += v*Time.deltaTime;
        // Velocity resets at either limit, so the lift starts from rest when its load changes.
        if(pos.y <= downY || pos.y  >= upY)
            v = 0;

        pos.y = Mathf.Clamp(pos.y, downY, upY);

        transform.position = pos;

		checkSound();
		// Recorded after checkSound, so the next frame compares against this one.
		lastY=pos.y;
	}
	
	
	/** Checks if the platform has reached some position to play sound */
	private void checkSound() {
        
        float actY = transform.position.y;

        // True only on the frame the lift passes ySound going down, so the sound starts once per
        // descent.
        if (lastY > ySound && ySound > actY)
        {
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
            gameObject.GetComponent<Audio>().play(0, SFX_volume);
        }

		// Any upward movement stops the loop.
		if(lastY<actY)
		{
			gameObject.GetComponent<Audio>().stopLoop();
		}	
	}
	
	/** Gets the total mass of the lift. */
	protected float getMass()
	{
        float m = C_MASS;
        for(int i=0;i<objects.Count;i++)
        {
            if (objects[i].rigidbody != null)
            {
                m += objects[i].rigidbody.mass;
            }
            // Children count recursively, so items parented onto riders add weight too.
            m += getChildMass(objects[i]);
        }
        return m;
	}

    /** Gets the total mass from the children of a room tranform. */
    protected float getChildMass(Transform t)
    {
        float m =0;
        foreach (Transform child in t)
		{
            if (child.rigidbody != null)
                m += child.rigidbody.mass;
            m += getChildMass(child);
		}
        return m;
    }

    /** Detects hit detection. */
    void OnCollisionEnter(Collision collision)
    {
        // Touching objects ride the platform as children. A repeated enter adds the same transform
        // again, and each exit removes one entry.
        collision.transform.parent = this.transform;
        objects.Add(collision.transform);
    }

    /** Detects hit detection end. */
    void OnCollisionExit(Collision collision)
    {
        // Exit detaches to the scene root, whatever the object's parent was before.
        collision.transform.parent = null;
        objects.Remove(collision.transform);
    }
}
