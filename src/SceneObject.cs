/*
 * Tracks touching ground-layer objects and other SceneObjects, and each frame recomputes whether
 * ground lies above or below this object. A SceneObject neighbour passes on its own flags, so
 * support spreads through a stack; a neighbour's flags may come from this frame or the last,
 * depending on Update order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class SceneObject : MonoBehaviour 
{
	protected IList<GameObject> gobjects;
	private bool downg;
	[HideInInspector]
	public Transform elevator =null;
	private bool upg;
	public  bool touchDownGround;
	
	protected SceneObject ()
	{
	}
	
	public bool downGround
	{
		get { return downg; }
		set { downg = value; }
	}

	public bool upGround
	{
		get { return upg; }
		set { upg = value; }
	}

	public virtual void Start ()
	{
		gobjects = new List<GameObject>();
	}
	
	public virtual  void Update()
	{
		// Flags are cleared first so they reflect only contacts still listed this frame.
		downGround = false;
		upGround   = false;
		touchDownGround = false;
		foreach(GameObject go in gobjects)
		{
			isUp(go);
		}
	}
	
	public virtual void OnCollisionEnter (Collision collisionInfo)
	{
		if(collisionInfo.gameObject.layer == LayerConts.LEVEL_GROUND ||
		  null != collisionInfo.gameObject.GetComponent<SceneObject>())
		{
			gobjects.Add(collisionInfo.gameObject);
		}

		if(collisionInfo.transform.tag == "elevator")
			elevator = collisionInfo.transform;
	}

	public virtual void OnCollisionExit (Collision collisionInfo)
	{
		gobjects.Remove(collisionInfo.gameObject);	
		if(collisionInfo.transform.tag == "elevator")
			elevator = null;
	}
	
	public void isUp(GameObject go)
	{

		if(go.layer == LayerConts.LEVEL_GROUND)
		{
			// Compares collider centres; equal heights count as ground below.
			if(go.collider.bounds.center.y > this.gameObject.collider.bounds.center.y)
			{
				upGround = true;
			}
			else
			{
				touchDownGround = true;
				downGround = true;
			}
		}
		SceneObject so = go.GetComponent<SceneObject>();
		if(so!=null)
		{
			// Example: a crate resting on one that has downGround set gets downGround too; equal
			// centres set neither flag.
			if(go.collider.bounds.center.y > this.gameObject.collider.bounds.center.y && so.upGround)
			{
				upGround = true;
			}else if(go.collider.bounds.center.y < this.gameObject.collider.bounds.center.y && so.downGround)
			{
				downGround = true;
			}

		}
	}
}
