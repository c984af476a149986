/*
 * A two-wheeled wagon pushed horizontally toward the pointer. BatMove sets a push of 0.2 toward
 * the pointer when the pointer is more than half the wagon's width from its center. The push is
 * zero otherwise and on mouseUp, and Update also clears it on any mouse release. FixedUpdate
 * applies that push toward the current mouse x, spins the wheel textures from wheel rpm, and
 * switches a rolling sound loop with hysteresis. A vertical speed above 0.3 marks a fall, and the
 * next collision plays a landing sound. Contact with an "elevator"-tagged object parents the wagon
 * to it until contact ends.
 */
using UnityEngine;

public class ManipulationWagon : MonoBehaviour, IManipulableObject , IBatManipulableStatic
{
    private WheelCollider[] wc;
    private Transform[] w;
    private Transform[] wt;
    //0 ft 1 bt
    private Vector3 force = Vector3.zero;
    private const float PUSH_FORCE = 0.2f;
    private bool isDrive = false;
    private bool inFall = false; 
    /// <summary>
    /// Matches the two children wheelF and wheelB looked up in Start.
    /// </summary>
    private int wheelAm = 2;
    /// <summary>
    /// Hysteresis: the rolling sound starts above 0.2 and stops below 0.1, so speeds in between do
    /// not toggle it.
    /// </summary>
    private float upVR = 0.2f;
    private float downVR = 0.1f;
    private Vector3 tP;

    private float VY = 0.3f;

    private float SFX_volume;

    public bool isHold = false;

	// Use this for initialization
	void Start () 
	{
        // Lowers and offsets the center of mass.
        rigidbody.centerOfMass = new Vector3(0.075f, -0.1f, -0.2f);
        wc = new WheelCollider[wheelAm];
        wt = new Transform[wheelAm];
        w = new Transform[wheelAm];
        // The wheel children, each with a "wheeltex" child and a WheelCollider, must exist.
        w[0] = transform.Find("wheelF");
        w[1] = transform.Find("wheelB");
        for(int i = 0; i < wheelAm; i++)
        {
            wt[i] = w[i].FindChild("wheeltex");
            wc[i] = w[i].GetComponent<WheelCollider>();
        }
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
	void Update () 
	{       
       
        if (Input.GetMouseButtonUp(0))
        {
            force = Vector3.zero;
            isHold = false;
        }

	}

    void FixedUpdate()
    {
        // Only the push's size comes from BatMove; its sign comes from the current mouse x each
        // physics step.
        rigidbody.AddForce(new Vector3(Mathf.Abs(force.x) * ((Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 0.0f, 0.0f)).x - transform.position.x) < 0.0f ? -1.0f : 1.0f), 0.0f, 0.0f));
        for (int i = 0; i < wheelAm; i++)
        {
            // rpm × 6 gives degrees per second; for example, 100 rpm over a 0.02 s step turns the
            // texture 12°.
            wt[i].Rotate(-Vector3.forward * (wc[i].rpm * 6 * Time.fixedDeltaTime));
        }
        if(isDrive)
        {
            if (Mathf.Abs(rigidbody.velocity.x) < downVR)
            {
                isDrive = false;
                GetComponent<Audio>().stopLoop();
            }  
        }
        else
        {
            if (Mathf.Abs(rigidbody.velocity.x) > upVR)
            {
                isDrive = true;
                SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
                GetComponent<Audio>().loop(0, SFX_volume);
            }
        }
        if (Mathf.Abs(rigidbody.velocity.y) > VY)
        {
            inFall = true;
        }

    }

    void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "elevator")
        {
            transform.parent = col.transform;
        }
        if (inFall)
        {
            inFall = false;
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
            GetComponent<Audio>().play(1, SFX_volume);
        }
    }
    void OnCollisionExit(Collision col)
    {
        if (col.transform.tag == "elevator")
        {
            transform.parent = null;
        }
    }

    public void BatMove(Event e)
	{
        isHold = e.type != EventType.mouseUp;
        Vector3 pos = transform.position;
        tP = Camera.main.ScreenToWorldPoint(new Vector3(e.mousePosition.x, e.mousePosition.y, 0.0f));
        // For example, with a width of 2 and the pointer 0.8 from the center, there is no push.
        if (Mathf.Abs(tP.x - pos.x) > collider.bounds.size.x * 0.5f && e.type!= EventType.mouseUp)
        {
            force = new Vector3((tP.x - pos.x) < 0.0f ? -PUSH_FORCE : PUSH_FORCE, 0.0f, 0.0f);
        }
        else
        {
            force = Vector3.zero;
        }
	}
}
