/*
 * Reports bags named "BagCoin" or "WitcherBait" inside this trigger to the IBagHarvester on the
 * parent. It also hides a bag that rests within 0.2 units of this object's x for over 3 seconds.
 * OnTriggerStay picks the tracked Bag on each physics step, and Update times it.
 */
using UnityEngine;

public class BagDetector : MonoBehaviour
{
	private const float DISAPP_TIME = 3f;

	private Transform Bag;
	private float bufTime;
	private float x;
	private float dissapBagTol = 0.2f;
	// Use this for initialization
	void Start ()
	{
		// The threshold is 10 on level index 60 and -110 on every other level.
		x = Application.loadedLevel == 60 ? 10 : -110f;
	}

	void OnTriggerStay(Collider other)
	{
		if((other.name != "BagCoin") && (other.name != "WitcherBait"))
			return;
		if(!other.rigidbody.isKinematic)
		{
			// A kinematic bag, or one at or left of x, falls through to OnBagExit.
			if(other.transform.position.x > x)
			{
				(transform.parent.GetComponent(typeof(IBagHarvester)) as IBagHarvester).OnBagEnter(other.transform);
				Bag = other.transform;
				return;
			}
		}
		(transform.parent.GetComponent(typeof(IBagHarvester)) as IBagHarvester).OnBagExit(other.transform);
		Bag = null;
		bufTime = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Bag != null && !Bag.rigidbody.isKinematic)
		{
			if(Mathf.Abs(Bag.position.x - transform.position.x) < dissapBagTol)
			{
				bufTime += Time.deltaTime;
				if(bufTime > DISAPP_TIME)
				{
					Bag.gameObject.active = false;
					(transform.parent.GetComponent(typeof(IBagHarvester)) as IBagHarvester).OnBagExit(Bag);
					Bag = null;
					bufTime = 0;
				}
			}
		}
	}
}
