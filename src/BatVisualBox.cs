/*
 * Spawns two columns of bat instances along the left and right edges of this object's collider
 * while the bat power is selected and the object is held. The bats then follow the collider's
 * center each frame and are destroyed on release. Update runs a small state machine on batCreated:
 * create once on the first held frame, then translate every held frame, then destroy when the hold
 * ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BatVisualBox : MonoBehaviour {
    private const float SPACE = 0.1f;
    private const float Z_BAT_POS = 0.99f;
	private const float X_RAND = 0.1f;
	private const float Y_RAND = 0.05f;
    private Vector3 size;
    private Vector3 center;
	public Transform bat;
	private float MARGIN = 0.1f;
	protected IList<Transform> bats;
	private Vector3 lastPos;
	private bool batCreated;
	private ManipulationWagon mw;
	private ManipulationChal mc;
	
	// Use this for initialization
	void Start ()
	{
		size = this.collider.bounds.size;
		// MARGIN becomes a tenth of the collider height; for example, a height of 2 leaves 0.2
		// free of bats at the top and bottom.
		MARGIN *= size.y;
		bats = new List<Transform>();
		
		mw = this.GetComponent<ManipulationWagon>();
		mc = this.GetComponent<ManipulationChal>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(getHold())
		{
			if(batCreated)
			{
				updateBats();
			}
			else
			{
				createBats();
				batCreated = true;
			}
		}
		else if(batCreated)
		{
			destroyBats();
			batCreated = false;
		}
	}
	
	/// <summary>
	/// The hold state comes from ManipulationWagon first, then ManipulationChal, and otherwise
	/// falls back to whether the rigidbody is kinematic.
	/// </summary>
	bool getHold()
	{
		if(VampGirl.selectedStaticPower != BatPowerStatic.BAT_POWER)
		{
			return false;
		}
		
		bool ret = false;
		
		if(mw != null)
		{
			ret = mw.isHold;
		}
		else if(mc != null)
		{
			ret = mc.isHold;
		}
		else
		{
			ret = rigidbody.isKinematic;
		}
		
		return ret;
	}
	
	protected void createBats()
	{
		center = transform.collider.bounds.center;
		// The height comes from Start and is not re-read, so one pair of bats is placed every 0.1
		// units of that height.
		for(float y = MARGIN; y < size.y - MARGIN; y += SPACE)
		{	
			Transform newBat = (Instantiate(bat, new Vector3(center.x + Random.value*X_RAND - size.x*0.5f, center.y + y + Random.value*Y_RAND - 0.5f*Y_RAND - size.y*0.5f, Z_BAT_POS), Quaternion.identity)) as Transform;
			bats.Add (newBat);
			
			 newBat = (Instantiate(bat, new Vector3(center.x + size.x*0.5f - Random.value*X_RAND, center.y + y + Random.value*Y_RAND - 0.5f*Y_RAND - size.y*0.5f, Z_BAT_POS), Quaternion.identity)) as Transform;
			bats.Add (newBat);
		}
		
		lastPos = center;
	}
	
	protected void updateBats()
	{
		center = transform.collider.bounds.center;
		for(int i = 0; i < bats.Count; ++i)
		{
			// Only the center's displacement since the last frame is added, so each bat keeps its
			// own random offset.
			bats[i].position += center - lastPos;
		}
		
		lastPos = center;
	}
	
	protected void destroyBats()
	{
		for(int i = 0; i < bats.Count; ++i)
		{
			Destroy(bats[i].gameObject);
		}
		
		bats.Clear();
	}
}
