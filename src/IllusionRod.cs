using UnityEngine;

/** Player power entity, used to create and delete holographic fake objects. */
public class IllusionRod : MonoBehaviour
{
    /** Area where to detect if rod can be used. */
    private const float ROD_RAD = 0.1f;
    /** Rod position in the same plane. */
    private const float ORI_ROD = -3f;
    /** Distance between holographic and original objects. */
    private const float Y_INST = 0.22f;
    /** Inside distance of the charging fur. */
    private const float RAD = 0.3f;
    /** Number of charging crystals. */
    private const int C_NR = 3;
    /// <summary>
    /// Spin multiplier. Alpha reaches 1 after 1 / 1.5 ≈ 0.67 s.
    /// </summary>
    private const float C_ACC = 2.5f;
    private const float APP_FACTOR = 1.5f;

    /// <summary>
    /// Holding for 2 s creates the illusion.
    /// </summary>
    private const float CHARGE_TIME = 2f;
    private const float TIME_BASE = 1f;

    private FingerManager fm;
    
    /** Bitmask related to the ground reference. */
    private int mask;

    /** Determines is the holographic object was created. */
    public bool isUsed;

    /** Holographic fake object prefab.. */
    public Transform illPrefab;
    /** Charging crystal prefab. */
    public Transform crystalPrefab;

    /** References to the crystals. */
    private Transform[] crystals;

    /** Determines if the holographic object is charging. */
    private bool inShow;
    /** Helping to the charging timer. */
    private float bufTime;
    /** Distance jumped between the crystals. */
    private float dgJump;
	
   
    /** Determines if players is playing on phone.*/
    private bool isPhone = true;
  
    public IllusionRod()
    {
    }

    /** Called when the level starts. */
    void Awake()
    {
        // With isPhone false, the release check below always takes the mouse-button path.
        isPhone = false;
    }

    /** Called when the level starts. */
    void Start()
    {
        fm = this.GetComponent<FingerManager>();
        // Only layer 10, the ground reference, is hit by both casts.
        mask = 1 << LayerConts.LEVEL_GROUND;

        // Three crystals sit 120° apart.
        dgJump = 360f / C_NR;

        crystals = new Transform[C_NR];
        for (int i = 0; i < C_NR; i++)
        {
            // Parented so the crystals follow the rod.
            Transform p = Object.Instantiate(crystalPrefab, transform.position, Quaternion.identity) as Transform;
            crystals[i] = p;
            p.parent = transform;
        }

        hideCrystals();
    }
	
	
	/** Updates the entity on a per-frame basis. */
	void Update ()
	{
	    // Once an illusion exists the rod does nothing more.
	    if (isUsed)
	    {
	        return;
	    }

	    if (inShow)
	    {
	        bufTime += Time.deltaTime;

	        for (int i = 0; i < C_NR; i++)
	        {
	            // Per-frame spin is (t + 1)² * 2.5 degrees: 2.5° at start and 22.5° at 2 s. It
	            // depends on frame rate.
	            crystals[i].RotateAround(transform.position, Vector3.forward, Mathf.Pow(bufTime + TIME_BASE, 2)*C_ACC);
	            crystals[i].renderer.material.color = new Color(1,1,1,Mathf.Clamp(bufTime * APP_FACTOR, 0,1));
	        }

	        // The charge resets even when no ground was found. isUsed then stays false, so
	        // charging can start again.
	        if (bufTime > CHARGE_TIME)
	        {
	            createIllusion();
	            hideCrystals();
	        }

	        // Releasing before 2 s cancels the charge.
	        if ((isPhone && Input.touchCount > 0) ? 
	            (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) : 
	            Input.GetMouseButtonUp(0))
	        {
	            hideCrystals();
	        }
	    }
	    else
	    {
	        // A null target is treated as an interactive object, so charging does not start.
	        string tag = (fm.target == null)? "interactiveObject" : fm.target.tag;

            if (tag != "interactiveObject" && LevelEventManager.LevelStatus == LevelStatus.NORMAL && VampGirl.selectedStaticPower == BatPowerStatic.ILLUSION_POWER)
            {
                RaycastHit hit;
                Vector3 o = transform.position;
                o.z = ORI_ROD;
                // Casts from z -3 forward 3 units. Ground overlapping the rod blocks charging.
                if(Physics.SphereCast(o,ROD_RAD,Vector3.forward,out hit, -ORI_ROD,mask))
                    return;

                showCrystals();
            }	
	    }
	}
	
	/** Makes the crystals visible and allows them to start rotating. */
	protected void showCrystals()
	{
	    inShow = true;
	    for (int i = 0; i < C_NR; i++)
	    {
	        crystals[i].gameObject.active =true;
	    }
	}
	
	/** Makes the crystals invisible, stop them to rotate and resets all variables. */
	protected void hideCrystals()
	{
	    bufTime = 0;
	    inShow = false;
	    // The ring starts 0.3 above the rod, and each crystal is turned dgJump * i around it.
	    Vector3 s = transform.position;
	    s.y += RAD;
	    for (int i = 0; i < C_NR; i++)
	    {
	        crystals[i].gameObject.active = false;
	        crystals[i].position = s;
	        crystals[i].rotation = Quaternion.identity;
            crystals[i].RotateAround(transform.position, Vector3.forward, dgJump*i);
            crystals[i].renderer.material.color = new Color(1, 1, 1, 0);
	    }
	}
	
	/** Creates a holographic fake object with the same propperties, marks the player is one use. */
	protected void createIllusion()
	{
	    RaycastHit hit;
	    Vector3 pos = transform.position;
	    pos.z = 0;
        // Looks for ground up to 5 units below. With none, nothing is created and isUsed stays
        // false.
        if (Physics.Raycast(pos, Vector3.down, out hit, 5,mask))
	    {
	        Bounds bounds = hit.collider.bounds;
	        // Rests 0.22 above the top of the ground collider (center plus half height).
	        pos.y = bounds.center.y + bounds.size.y * 0.5f + Y_INST;
	        GameObject ill = Object.Instantiate(illPrefab, pos, Quaternion.identity) as GameObject;
	        isUsed = true;
	        GameVariables.Instance.isHologramed = true;
	    }
	}
}
