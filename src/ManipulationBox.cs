/*
 * A draggable box that slides only along x, following mouse or touch, and stops against other
 * boxes or level ground. Stacking and elevator rides work through Transform parenting. BatMove's
 * mouseDown starts a drag: the rigidbody becomes kinematic, z rotation is frozen and the grab
 * offset is recorded. dragToTarget then moves the box each frame, and release restores physics and
 * detaches carried boxes. Each frame checkParents picks the box this one rests on as
 * waitingParent. During a drag, setParentInBox attaches boxes whose waitingParent is the dragged
 * box, recursively, so a stack moves as one. obXVelocity records x speed from the per-frame
 * position change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManipulationBox : ManipulableObject, IBatManipulableStatic
{
    //------------------------
    //Public fields
    //------------------------
    public float		    obXVelocity;
    /// <summary>
    /// The previous frame's x, used to derive obXVelocity.
    /// </summary>
    public float		    lastXBoxPosition;
    protected bool 			moveObject;

    /// <summary>
    /// Pointer x minus box x at grab time. It is subtracted later so the box keeps its offset from
    /// the pointer instead of snapping its center to it.
    /// </summary>
    [HideInInspector]
    public float	deltaXPos;
    /// <summary>
    /// True from grab to release; while set, Update drags the box every frame.
    /// </summary>
    [HideInInspector]
    public bool		inMove;
	/// <summary>
	/// The box checkParents found directly below this one. A box whose waitingParent is being
	/// dragged is parented to it by findBoxToChild.
	/// </summary>
	[HideInInspector]
	public Transform waitingParent;

    //------------------------
    //Protected fields
    //------------------------
    protected IList<RaycastHit>	hits = new List<RaycastHit> ();
    protected Vector3			targetPos = Vector3.zero;
    protected IList<RaycastHit> collisionObjects = new List <RaycastHit>();
    /// <summary>
    /// Vertical tolerance. An obstacle blocks only if it overlaps the box's height by more than
    /// 0.05, so a box resting on top of another does not block it.
    /// </summary>
    private const float			JUMP_TOL  = 0.05f;

    /// <summary>
    /// Awake clears this, so pointer positions come from Input.mousePosition and release from
    /// Input.GetMouseButtonUp.
    /// </summary>
    private bool isPhone = true;

    //------------------------
    //Private mehods
    //------------------------

    private void Awake()
    {
        base.Awake();
        isPhone = false;
    }

    //------------------------
    //Public mehods
    //------------------------
    public override void Start()
	{
        base.Start();
		// Seeding the last x keeps the first frame's velocity at zero.
		lastXBoxPosition = transform.position.x;
	}

    /// <summary>
    /// Call every frame.
    /// </summary>
    public override  void Update()
    {
        //abandon object
        if ( ((isPhone && Input.touchCount > 0) ? (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) :Input.GetMouseButtonUp(0) ) && rigidbody.isKinematic)
        {
            // Release is checked only while the rigidbody is kinematic, which is true only during
            // a drag.
            abandonObject();
            inMove = false;
        }

		base.Update();

		//---------------------------
		checkParents();

		//-----------------------
		obXVelocity = (transform.position.x - lastXBoxPosition) / Time.deltaTime;
		// For example, a move of 0.1 in a 0.02 s frame gives 5 units/s; the current x is kept for
		// the next frame.
		lastXBoxPosition = transform.position.x;
		//------------------------------

		if (inMove)
        {
            //vary on mobile
            Vector2 mousePos =(isPhone && Input.touchCount > 0) ? Input.touches[0].position :  (Vector2)Input.mousePosition;
            // Only x follows the pointer; y and z stay at the box's current values.
            Vector3 newPos = transform.position;
            newPos.x = Camera.main.ScreenToWorldPoint(mousePos).x;
            targetPos = newPos;
            dragToTarget();
        }
    }

    protected void abandonObject()
    {
        // Replaces all constraints, which drops the z-rotation freeze added on grab. Z position
        // and x/y rotation stay frozen.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
        // Detaches carried boxes so each falls under its own physics.
        releaseBoxChildren(transform);
    }

    /// <summary>
    /// Bats the move.
    /// </summary>
    public void BatMove(Event e)
    {
        Vector2 mousePos = e.mousePosition;
        //------------------------------------
        Vector3 newPos = transform.position;
        newPos.x = Camera.main.ScreenToWorldPoint(mousePos).x;
        targetPos = newPos;
        //----------------------------------
        switch(e.type)
        {
        case(EventType.mouseDown):
            // Kinematic and rotation-locked so physics does not fight the drag.
            rigidbody.constraints |= RigidbodyConstraints.FreezeRotationZ;
            rigidbody.isKinematic = true;

            // For example, a grab at x=3.2 on a box at 3.0 stores 0.2.
            deltaXPos = newPos.x - transform.position.x;

            // Attaches the boxes resting on this one so the stack follows the drag.
            setParentInBox(transform);
            inMove = true;
            break;
        case(EventType.mouseDrag):
            dragToTarget();
            break;
        case(EventType.mouseUp):
            abandonObject();
            inMove = false;
            break;
        }
    }

    /// <summary>
    /// Drags the box to targetPos, stopping it short of a box or ground it would run into.
    /// </summary>
    protected void dragToTarget()
    {
		setParentInBox(transform);

		Vector3 bcPos = collider.bounds.center;
        Vector2 mPos = Camera.mainCamera.ScreenToWorldPoint ((isPhone && Input.touchCount > 0) ? Input.touches[0].position : (Vector2)Input.mousePosition);
        // ray.x equals box x minus the desired box x (pointer x − deltaXPos), so dir points toward
        // the target. For example, a box at 0 with deltaXPos 0.2 and the pointer at 2.2 gives
        // ray.x = −2 and dir +1. The magnitude also includes the y gap to the pointer.
        Vector2 ray = (Vector2)(transform.position - (Vector3)mPos);
        ray.x += deltaXPos;
        Vector3 dir = new Vector3(Mathf.Sign((ray.normalized * -1.0f).x),0.0f,0.0f);
        // Sweeps the box's collider along dir up to that length and collects every hit.
        RaycastHit[] hits = rigidbody.SweepTestAll(dir,ray.magnitude);
        if(hits.Length > 0)
        {
            bool findE = false;
            RaycastHit targHit = new RaycastHit();
            foreach(RaycastHit cHit in hits)
            {
                Debug.DrawLine(bcPos,cHit.point);

                // The first qualifying hit, or any nearer one, goes through the tag, layer and
                // vertical-overlap tests.
                if(!findE || cHit.distance < targHit.distance)
                {
                    //---------------Global values-----------------
                    if(cHit.transform.gameObject.CompareTag("manipulableObject") || cHit.transform.gameObject.layer == LayerConts.LEVEL_GROUND)
                    {
                        // Box bottom + tolerance must lie below the hit's top. A box bottom at 1.0
                        // against a top at 1.03 fails (1.05 < 1.03 is false), so that hit does not
                        // block.
                        if(bcPos.y + JUMP_TOL - collider.bounds.size.y * 0.5f < cHit.transform.collider.bounds.center.y + cHit.transform.collider.bounds.size.y * 0.5f )
                        {
                            // Box top − tolerance must lie above the hit's bottom.
                            if((bcPos.y + collider.bounds.size.y * 0.5f) - JUMP_TOL > cHit.transform.collider.bounds.center.y - cHit.transform.collider.bounds.size.y * 0.5f)
                            {
                                targHit = cHit;
                                findE = true;
                            }   
                        }
                    }

                }
                else
                {
                    // Once one blocking hit is found, a nearer hit replaces it only through the
                    // overlap test above.
                    if(cHit.distance < targHit.distance && (cHit.transform.gameObject.CompareTag("manipulableObject") || cHit.transform.gameObject.layer == LayerConts.LEVEL_GROUND))
                    {
                        targHit = cHit;
                    }
                }
            }

            if(findE)
            {
                // The box's leading edge at the target, minus the hit point. A sign equal to dir
                // means the edge would pass the obstacle.
                float deltaR = ( targetPos.x + ((dir.x > 0 ? 1 : -1)* collider.bounds.size.x * 0.5f - deltaXPos) ) - targHit.point.x;
                if(Mathf.Sign(deltaR) == dir.x)
                {
                    // Puts the leading edge 0.01 short of the hit, expressed in pointer space
                    // because moveToTarget subtracts deltaXPos. With hit 5, half-width 0.5,
                    // deltaXPos 0.2 and dir +1, targetPos.x = 4.69, so the center is 4.49 and the
                    // edge 4.99.
                    targetPos.x = targHit.point.x + -0.01f * dir.x + ((dir.x > 0) ? - ( collider.bounds.size.x * 0.5f - deltaXPos) : collider.bounds.size.x * 0.5f + deltaXPos) ;
                }
            }
        }
		moveToTarget();
    }


    protected void moveToTarget()
    {
		// Converts pointer x to box x. This changes targetPos, so every caller recomputes
		// targetPos before calling again.
		targetPos.x -= deltaXPos;
		transform.position = targetPos;
    }

	protected void checkParents()
	{
		//Manage object's parents
		
		
		
		Transform targEl = null;
		Vector3 bcPos = collider.bounds.center;
		Vector3 bcSize = collider.bounds.size;
		
		//If intersect with another object
		if(isInCollisionWithAnotherManipulableObject)
		{
			
			GameObject target = null;		//target parent object
			foreach(GameObject cGO in colliders)
			{
				if(cGO.CompareTag("manipulableObject"))
				{
					//Int point for target object, on the same height
					Vector3 cPoint = bcPos;
					// A test point at this box's center x and the other box's y; containment means
					// that box lies horizontally under this box's center.
					cPoint.y = cGO.transform.position.y;
					
					//Check found in pos with predetermined y 
					if(cGO.collider.bounds.Contains(cPoint))
					{
						//if y pos of target is less then cur obj
						if(cGO.transform.position.y < bcPos.y - bcSize.y/2.0f)
						{
							//if no target
							if(target == null)
							{
								target = cGO;
							}
							else
							{
								//if target physically higher 
								if(target.transform.position.y < cGO.transform.position.y)
								{
									// The highest box below this box's bottom wins, which is the
									// one directly beneath.
									target = cGO;
								}
							}
						}
					}
				}
			}
			
			targEl = target!=null ? target.transform : null ;
		}
		//no collisions
		else if(transform.parent!=null)
		{
			// With no collisions, no support is chosen, which can detach the box below.
			targEl = null;

		}


		//if stands on waiting parent
		//set as real
		if(waitingParent == transform.parent && targEl != transform.parent)
		{
			// The box was parented to last frame's support and that support changed, so it leaves
			// it and drops its own carried boxes.
			transform.parent = null;
			//---kRECURSION
			releaseBoxChildren(transform);
		}
		
		waitingParent = targEl;
		
		// Immediate parenting happens only when an Elevator is in the support's ancestry, so a
		// stack on an elevator rides along.
		if(isEleInParents(waitingParent))
		{
			transform.parent = waitingParent;
		}

        //-------------------

        if (elevator != null)
        {
            // While the elevator's bufTime is under 0.15, a box whose x lies strictly inside the
            // elevator collider's width is parented to it. For an elevator at x=10 that is 2 wide,
            // that means x in (9, 11). Otherwise the box is detached.
            if (elevator.GetComponent<Elevator>().bufTime < 0.15f)
            {
                
                float eleX = elevator.position.x;
                float eleShiftX = elevator.collider.bounds.size.x * 0.5f;
                if (transform.position.x > eleX - eleShiftX && transform.position.x < eleX + eleShiftX)
                {
                    transform.parent = elevator;
                }
                

            }
            else
            {
                disconectWithElevator();
            }
        }
        else
        {
            disconectWithElevator();
        }
	}

    private void disconectWithElevator()
    {
        // Acts only when the direct parent is an Elevator. Carried boxes are kept while the
        // rigidbody is kinematic, that is, during a drag.
        if (transform.parent != null && transform.parent.GetComponent<Elevator>() != null)
        {
            transform.parent = null;
			if(!rigidbody.isKinematic)
			{
				releaseBoxChildren(transform);
			}
            
        }
        
    }

    /// <summary>
    /// Unparents every box nested under t, depth first and last child first, so each one falls on
    /// its own; children without ManipulationBox are left attached.
    /// </summary>
    private void releaseBoxChildren(Transform t)
    {
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            Transform cT = t.GetChild(i);
            ManipulationBox cMB = cT.GetComponent<ManipulationBox>();
            
            //box found, should not have childs
            if (cMB != null)
            {
                releaseBoxChildren(cT);
                cT.parent = null;
            }
        }
    }

    private void setParentInBox(Transform t)
    {
        GameObject[] boxes; 
        // This search runs on every drag frame and at each grab.
        boxes = GameObject.FindGameObjectsWithTag("manipulableObject");
        //---
        findBoxToChild(t, boxes);
    }

    private void findBoxToChild(Transform t, GameObject[] boxes)
    {
       foreach (GameObject cGO in boxes)
        {
            Transform cTr = cGO.transform;
            ManipulationBox cMB = cTr.GetComponent<ManipulationBox>();
            // A box resting on t is parented to t. The recursion then attaches the boxes resting
            // on that box too.
            if (cMB != null && cMB.waitingParent == t)
            {
                cGO.transform.parent = cMB.waitingParent;
                findBoxToChild(cGO.transform, boxes);
            }
        }
    }

    /// <summary>
    /// Determines whether an elevator is the specified transform or one of its parents.
    /// </summary>
    private bool isEleInParents(Transform t)
    {
        if(t == null)
        {
            return false;
        }
        if(t.GetComponent<Elevator>() != null)
        {
            return true;
        }
        else
        {
            if(isEleInParents(t.parent))
            {
                return true;
            }
            return false;
        }
    }
}
