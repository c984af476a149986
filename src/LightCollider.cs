/*
 * Follows the player, snaps to the half-unit row under its parent, and tells the parent's VampGirl
 * it is in light on entering or staying in a "light" trigger.
 */
using UnityEngine;

public class LightCollider : MonoBehaviour , ITrigger
{

	protected VampGirl player;
	
	private Transform myT;
	
	public void Start()
	{
		myT = transform;
		player = transform.parent.GetComponent<VampGirl>();
	}
	
	void Update () 
	{
		// Example: parent y 3.2 gives (int)2.7 = 2, so this object sits at y 2.5.
		myT.position  = new Vector3( myT.position.x, (int)( myT.parent.position.y - 0.5f) + 0.5f, myT.position.z);
	}
	
	public void OnTriggerEnter (Collider other)
	{
		if(other.tag == "light")
		{
			player.EnterLight();
		}
	}

	public virtual void OnCollisionEnter (Collision collisionInfo)
	{
		if(collisionInfo.gameObject.tag == "light")
		{
			Debug.Log("OKNO");
		}
	}
	
	public void OnTriggerStay (Collider other)
	{
		if(other.tag == "light")
		{
			player.EnterLight();
		} 
	}
	
   	public void OnTriggerExit (Collider other)
	{
	}
}
