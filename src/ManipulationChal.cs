/*
 * A hanging object the player pulls toward the pointer and can cut loose with a quick tap on it.
 * While force is on, Update pulls the rigidbody toward the pointer with a force proportional to
 * the distance. A mouseUp less than 0.5 s after mouseDown, near its collider, sets the hinge
 * joint's breakForce to 0 so the joint breaks. It then starts a 4 s countdown to destroying the
 * object. Audio clip 0 plays on grab and clip 1 on every collision, at the SFX volume re-read from
 * PlayerPrefs.
 */
using UnityEngine;

public class ManipulationChal : MonoBehaviour, IManipulableObject, IBatManipulableStatic
{
	private const float CLICK_TIME = 0.5f;
	private const float EXIST_TIME = 4.0f;
	
	private bool breakJoint = false;
	private float clicktime;
	private Vector3 targetPosition;
	private float forceByDis = .2f;
	private bool isForce = false;
	private float existBuf;
	
	public bool isHold = false;

    private float SFX_volume;

	//---

	void Start () 
	{
		// Unparents all direct children at start, so they no longer follow this object; the last
		// goes first so none is skipped.
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			transform.GetChild(i).parent = null;
		}
      
        if (!PlayerPrefs.HasKey("SFX_VOL"))
        {
            //default
            SFX_volume = 0.5f;
        }
        else
        {
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
        }
	}
	
	void Update () 
	{
		if( isForce)
		{
			clicktime += Time.deltaTime;			
			// Force is 0.2 × the offset; for example, 3 units away gives 0.6. clicktime grows only
			// while this pull is on.
			rigidbody.AddForce((targetPosition - transform.position)*forceByDis);
		}
		
		if(breakJoint)
		{
			existBuf += Time.deltaTime;
			if(existBuf > EXIST_TIME)
			{
				Destroy(gameObject);
			}
		}
	}

	public void BatMove(Event e)
	{
		// After the cut, input is ignored while the object waits to be destroyed.
		if(!breakJoint)
		{
			isHold = true;
			
			if((e.type == EventType.mouseDown))
			{
                // Re-reading lets a volume changed in settings apply without a restart.
                SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
                GetComponent<Audio>().play(0, SFX_volume);
				// The click timer starts at one frame's delta.
				clicktime = Time.deltaTime;
				isForce = true;
			}
			
			targetPosition = Camera.main.ScreenToWorldPoint(new Vector3(e.mousePosition.x,e.mousePosition.y,0.0f));

			if(e.type == EventType.mouseUp && CLICK_TIME> clicktime)
			{
				float x_c_offset = 0.1f;
				float y_c_offset = 0.1f;
				// The collider bounds widened by 0.1 on every side, so a tap just outside the
				// object still counts.
				Rect inRect = new Rect(	transform.collider.bounds.center.x-transform.collider.bounds.size.x*0.5f - x_c_offset, 
				                       	transform.collider.bounds.center.y-transform.collider.bounds.size.y*0.5f - y_c_offset, 
				                       	transform.collider.bounds.size.x + x_c_offset*2, 
				                       	transform.collider.bounds.size.y + y_c_offset*2);
				Vector2 targetV2 = new Vector2(targetPosition.x,targetPosition.y);
				if (inRect.Contains(targetV2))
				{
                    hingeJoint.breakForce = 0f;
					breakJoint = true;
				}
			}
			
			if( e.type == EventType.mouseUp)
			{
				isForce = false;
				isHold = false;
			}
		}	
	}

    void OnCollisionEnter(Collision col)
    {
        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
        GetComponent<Audio>().play(1, SFX_volume);
    }
}
