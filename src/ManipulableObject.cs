/*
 * Base for movable physics objects: it fixes depth, plays an impact sound after a fast fall, and
 * records current collision and trigger contacts so subclasses can ask whether another manipulable
 * object touches them. Ground detection comes from SceneObject, whose Start and collision handlers
 * it chains to.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Base class for manipulable objects. Extend this class to create a manipulable object.
/// </summary>
[RequireComponent(typeof(ScriptWrapper))]
public class ManipulableObject : SceneObject, ICollider, IManipulableObject, ITrigger
{
	protected IList<GameObject> colliders;
	protected IList<GameObject> triggers;
	
	/// <summary>
	/// Downward speed threshold: FixedUpdate arms waitOnImp when velocity.y drops below -1.
	/// </summary>
	private float impactVel = -1.0f;
	public  Transform DustEm;
	public  bool waitOnImp = false;
	private float SFX_volume;
	
	public ManipulableObject ()
	{
	}
	
	protected void Awake()
	{
		Vector3 pos = transform.position;
		pos.z = 1f;
		transform.position = pos;
		
		// Falls back to 0.5 when no volume setting has been saved.
		if(!PlayerPrefs.HasKey("SFX_VOL"))
		{
			SFX_volume= 0.5f;
		}
		else
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
			
	}
	
	private void FixedUpdate () {
		if(rigidbody.velocity.y < impactVel)
			waitOnImp = true;
	}
	
	public override void Start ()
	{
		base.Start ();
		colliders = new List<GameObject>();
		triggers = new List<GameObject>();
	}

	protected bool isInCollisionWithAnotherManipulableObject
	{
		get
		{
			// Matches by tag only, so any object tagged manipulableObject counts.
			foreach (GameObject go in colliders)	
				if (go.tag == "manipulableObject")
					return true;
			
			return false;
		}
	}

	protected bool isInTriggerWithAnotherManipulableObject
	{
		get
		{
			foreach (GameObject go in triggers)
				if (go.tag == "manipulableObject")
					return true;
			
			return false;
		}
	}

	public override void Update ()
	{
		base.Update ();
	}

	public override void OnCollisionEnter (Collision collisionInfo)
	{
		if(waitOnImp)
		{		
			// Rereads the saved volume so a change made since Awake applies, keeping the last
			// value if the key is gone.
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
			gameObject.GetComponent<Audio>().play(0,SFX_volume);
			waitOnImp = false;
		}		
		base.OnCollisionEnter (collisionInfo);
		// Guarded against duplicates so the single Remove on exit clears the entry.
		if (!colliders.Contains(collisionInfo.gameObject))
			colliders.Add(collisionInfo.gameObject);
	}

	public virtual void OnCollisionStay (Collision collisionInfo)
	{
	}
	

	public override void OnCollisionExit (Collision collisionInfo)
	{
		base.OnCollisionExit (collisionInfo);
		colliders.Remove(collisionInfo.gameObject);
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		
		if (!triggers.Contains(other.gameObject))
			triggers.Add (other.gameObject);
	}

	public virtual void OnTriggerExit (Collider other)
	{
		triggers.Remove(other.gameObject);
	}
	
	public virtual void OnTriggerStay (Collider other)
	{
	}
}
