/*
 * Turns mouse and touch GUI events into world-space interaction. OnGUI runs detectInput for each
 * GUI event unless the main camera's LevelGUIManager blocks it. detectInput copies the event,
 * handles pinch and wheel zoom, and on a press picks a target with ringCast, falling back to the
 * main camera. The z of this object's transform is the press state: SceneLayerDepth while pressed,
 * CameraLayerDepth at rest. PerformAction routes each press, drag and release to the target by its
 * tag. lastDownEvent lets one-shot handlers fire only on the first action of a press.
 */
using UnityEngine;

/// <summary>
/// Finger Manager
/// Detects touch performed by Finger/Mouse manager in order to:
/// - Let VampGirl Prefab handle contact
/// - Let MainCamera Prefab handle contact
/// </summary>
public class FingerManager : MonoBehaviour
{

	/// <summary>
	/// z taken on an accepted press; MouseDown and MouseDrag compare against it to tell whether a
	/// press is in progress.
	/// </summary>
	public float SceneLayerDepth;
	public float CameraLayerDepth = -10;
	public delegate void FingerEventHandler(Object sender, FingerEventArgs args);
	public event FingerEventHandler OnManipulableObjectHit;
	public delegate void ScreenEventHandler(Object sender,GameObject target,Event inputEvent);
	public static event ScreenEventHandler OnScreenHit = delegate { };
	public delegate void CameraZoomHandler(float zoom);
	public static event CameraZoomHandler OnCameraZoom;
	/// <summary>
	/// Set in Awake; InputManager.Start subscribes through it, so with several instances the last
	/// one to wake is used.
	/// </summary>
	public static FingerManager Instance;
	protected int reactionBufferOffset = 4;
	
	protected EventType fingerState = EventType.Ignore;
	/// <summary>
	/// Copy of Event.current with mousePosition and delta replaced; this copy, not the live event,
	/// goes to every handler.
	/// </summary>
	protected Event inputEvent;
	/// <summary>
	/// Chosen on MouseDown only while null; cleared on release, on a drag with no press, and on
	/// scroll.
	/// </summary>
	public GameObject target;
	/// <summary>
	/// Set on an accepted MouseDown and consumed by the once-per-press handlers: camera dash,
	/// enemy, window, Player and manipulable hit.
	/// </summary>
	protected Event lastDownEvent;
	
	
	
	protected EvilIllusion ei;
	
	
	
	private void Awake()
	{
		FingerManager.Instance = this;
	}
	public void Start()
	{
		ei = GameObject.FindGameObjectWithTag("Player").GetComponent<EvilIllusion>();
	}
	public void LateUpdate()
	{
	}
	/// <summary>
	/// Unity calls OnGUI once per GUI event (layout, repaint, input), several times a frame.
	/// </summary>
	public void OnGUI()
	{
		if(!GameObject.FindWithTag("MainCamera").GetComponent<LevelGUIManager>().GUIBlock)
		{
			detectInput ();
		}
	}
	/// <summary>
	/// Tries the given ray first. On a miss it casts points parallel rays whose origins lie radius
	/// away on a circle about the world z axis, and returns the first hit. With radius .1 and 16
	/// points, the origins sit every 22.5 degrees.
	/// </summary>
	protected bool ringCast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask, float radius, int points)
	{
		if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, layerMask))
		{
			return true;
		}
		
		Vector3 v = new Vector3(0f, radius, 0f);
		if (points > 0)
		{
			float delta = 360f / points;
			for (int i = 0; i < points; i++)
			{
				Ray r = new Ray(ray.origin + Quaternion.Euler(0f, 0f, delta * i) * v, ray.direction);
				Debug.DrawRay(r.origin, r.direction);
				if (Physics.Raycast(r, out hitInfo, Mathf.Infinity, layerMask))
				{
					return true;
				}
			}
		}
		return false;
	}
	protected void detectInput()
	{
		if (Event.current != null)
		{
			inputEvent = new Event(Event.current);
			switch (Input.touchCount)
			{
			// With two fingers only zoom happens. The object is put back at camera depth, which
			// ends any press in progress, and no target is picked. The pinch is a per-frame delta,
			// so it zooms on the frame's one Repaint event only.
			case 2:
				transform.position = new Vector3(transform.position.x , transform.position.y, CameraLayerDepth);
				if (Event.current.type == EventType.Repaint)
					TriggerCameraZoom(GetZoomFactor());
				return;
			// A single touch is used only when it is finger id 0; with three or more touches the
			// event's own mousePosition is kept. Input.mousePosition has its origin at the
			// screen's bottom-left.
			case 1:
				
				foreach (Touch t in Input.touches)
				{
					if (t.fingerId == 0)
					{
						inputEvent.mousePosition = Input.mousePosition;
						break;
					}
				}
				break;
			case 0:
				inputEvent.mousePosition = Input.mousePosition;
				break;
			}
		}
		else { return; }
		
		Vector3 oldP = transform.position;
		Vector3 newP = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		// Old minus new world x and y: with this object at (2,1) and the pointer at (5,1), delta
		// is (-3,0).
		Vector2 delta = new Vector2(transform.position.x - newP.x, transform.position.y - newP.y);
		inputEvent.delta = delta;
		
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo;
		
		int layerMask = ~((1 << LayerConts.DEAD) | (1 << LayerConts.LEVEL_GROUND));
		
		//Get the target you are pressing
		if ((target==null) && inputEvent.type == EventType.MouseDown)
		{
			if (ringCast(ray, out hitInfo, Mathf.Infinity, layerMask, .1f, 16))
			{
				// A hit on a tag outside this list, or no hit at all, falls back to the main
				// camera below.
				string[] coll = new string[]{"MainCamera","interactiveObject", "arrow", "manipulableObject", "window", "enemybait", "enemy","Player","trap"};
				foreach(string item in coll)
				{
					if (hitInfo.collider.CompareTag(item))
					{
						target = hitInfo.collider.gameObject;
						break;
					}
				}
			}
			if (target == null)
			{
				target = Camera.main.gameObject;
			}
		}
		
		switch (inputEvent.type)
		{
		case EventType.MouseDown:
			// A press counts only when none is in progress, and only for a mouse (no touches) or a
			// lone touch with finger id 0.
			if (transform.position.z != SceneLayerDepth)
			{
				bool valid = false;
				switch (Input.touchCount)
				{
				case 1:
					foreach (Touch t in Input.touches)
					{
						if (t.fingerId == 0)
						{
							valid = true;
							break;
						}
					}
					break;
				case 0:
					valid = true;
					break;
				}
				if (valid)
				{
					// Moving to scene depth starts the press; lastDownEvent is stored before
					// PerformAction so the first handler sees it.
					newP.z = SceneLayerDepth;
					transform.position = newP;
					lastDownEvent = inputEvent;
					PerformAction();
				}
			}
			break;
		case EventType.MouseDrag:
			if (transform.position.z != SceneLayerDepth)
			{
				target = null;
				break;
			}
			switch (Input.touchCount)
			{
			case 1:
				foreach (Touch t in Input.touches)
				{
					if (t.fingerId == 0)
					{
						newP = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						break;
					}
				}
				break;
			case 0:
				newP = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				break;
			}
			
			newP.z = SceneLayerDepth;
			PerformAction();
			break;
		case EventType.MouseUp:
			if (transform.position.z == CameraLayerDepth)
			{
				break;
			}
			// PerformAction runs before target is cleared, so the release still reaches the
			// pressed target.
			newP = new Vector3(0f, 0f, 0f);
			newP.z = CameraLayerDepth;
			PerformAction();
			target =null;
			
			transform.position = newP;
			
			break;
		case EventType.ScrollWheel:
			// Wheel delta y is scaled by 4, so a delta of 3 zooms by 12.
			TriggerCameraZoom(Event.current.delta.y * 4);
			target = null;
			break;
		default:
			break;
		}
		
	}
	protected void PerformAction()
	{
		if (target != null && !GameVariables.Instance.grenadeBlock)    //if grenade is active we need to restrict interaction with anything else
		{
			switch (target.tag)
			{
			// Both tags share this branch. The teleport rod gets the touch in the static phase
			// with static teleport. This object then follows the pointer at its current depth, and
			// the hit is forwarded.
			case "manipulableObject":
			
			case "enemybait":
				if (VampGirl.selectedStaticPower == BatPowerStatic.TELEPORT_POWER && LevelEventManager.LevelStatus == LevelStatus.GameStatic)
				{
					GetComponent<TeleportRod>().OnObjectTouch(target.transform);
				}
				Vector3 newP = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				newP.z = transform.position.z;
				transform.position = newP;
				TriggerManipulableObjectHit(target);
				break;
			// Dynamic teleport dashes once per press, and dynamic illusion triggers on every down,
			// drag and release. Otherwise the static teleport rod gets the screen touch and
			// OnScreenHit is raised.
			case "MainCamera":
				if (VampGirl.selectedDynamicPower == BatPowerDynamic.TELEPORT_POWER && LevelEventManager.LevelStatus == LevelStatus.GameDynamic)
				{	
					if (lastDownEvent != null)
					{
						lastDownEvent = null;
						GameObject.FindGameObjectWithTag("Player").GetComponent<VampGirl>().tryDash();
					}
				}
				else if (VampGirl.selectedDynamicPower == BatPowerDynamic.ILLUSION_POWER && LevelEventManager.LevelStatus == LevelStatus.GameDynamic)
				{
					ei.trigIllusion(inputEvent);
				}
				else
				{
					if (OnScreenHit != null)
					{
						if (VampGirl.selectedStaticPower == BatPowerStatic.TELEPORT_POWER && LevelEventManager.LevelStatus == LevelStatus.GameStatic)
						{
							GetComponent<TeleportRod>().OnScreenTouch(inputEvent);
						}
						OnScreenHit.Invoke(this, target, inputEvent);
						break;
					}
				}
				break;
			// Interactive objects, arrows and traps pass every press, drag and release to each
			// IInteractiveObject component.
			case "interactiveObject":
				foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour>())
				{
					if (m is IInteractiveObject)
					{
						(m as IInteractiveObject).OnContact(inputEvent);
					}
				}
				break;
			case "arrow":
				foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour>())
				{
					if (m is IInteractiveObject)
					{
						(m as IInteractiveObject).OnContact(inputEvent);
					}
				}
				break;
			
			// Enemies and the Player react only to the first action of a press.
			case "enemy":
				if (lastDownEvent != null)
				{
					lastDownEvent = null;
					foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour>())
					{
						
						if (m is IInteractiveObject)
						{
							(m as IInteractiveObject).OnContact(inputEvent);
						}
					}
				}
				break;
			
			case "window":
				if (lastDownEvent != null)
				{
					
					lastDownEvent = null;
					GameObject bat = GameObject.Find("Bat");
					if (isBatAval(bat))
					{
						bat.GetComponent<BatGenerator>().setBatPosition(target.collider);
					}
				}
				break;
			
			case "Player":
				if (lastDownEvent != null)
				{
					lastDownEvent = null;
					foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour>())
					{
						
						if (m is IInteractiveObject)
						{
							(m as IInteractiveObject).OnContact(inputEvent);
						}
					}
				}
				break;
				
			case "trap":
				
				foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour>())
				{
					if (m is IInteractiveObject)
					{
						(m as IInteractiveObject).OnContact(inputEvent);
					}
				}
				break;
			}
		}
	}
	/// <summary>
	/// True only when the bat is inactive and both selected powers are at their zero value.
	/// </summary>
	protected bool isBatAval(GameObject bat)
	{
		if (bat.GetComponent<BatGenerator>().isBatActive == false && VampGirl.selectedStaticPower == 0 && VampGirl.selectedDynamicPower == 0)
		{
			return true;
		}
		return false;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		return;
	}
	public void OnTriggerStay(Collider other)
	{
		return;
	}
	/// <summary>
	/// Throws if target is null or its ScriptWrapper has no manipulation script. The first hit of a
	/// press sends the stored down event and clears it, and later hits send the current event. With
	/// no subscribers, lastDownEvent stays set.
	/// </summary>
	protected void TriggerManipulableObjectHit(GameObject target)
	{
		if (target != null)
		{
			ScriptWrapper wrapper = target.GetComponent<ScriptWrapper>();
			IManipulableObject manipScript = wrapper.ManipulationObjectScript;
			if (manipScript != null)
			{
				if (OnManipulableObjectHit != null)
				{
					if (lastDownEvent == null)
					{
						OnManipulableObjectHit.Invoke(this, new FingerEventArgs(manipScript, inputEvent));
					}
					else
					{
						OnManipulableObjectHit.Invoke(this, new FingerEventArgs(manipScript, lastDownEvent));

						lastDownEvent = null;
					}
				}
			}
			else
			{
				throw new System.NullReferenceException("IManipulationObject is null");
			}
		}
		else
		{
			throw new System.ArgumentNullException();
		}
	}
	
	protected void TriggerCameraZoom(float zoomFactor)
	{
		if (OnCameraZoom != null)
		{
			OnCameraZoom.Invoke(zoomFactor);
		}
	}
	/// <summary>
	/// Get the zoom factor.
	/// </summary>
	
	protected float GetZoomFactor()
	{

		// Needs exactly two touches. Each finger's previous position is rebuilt from its
		// deltaPosition.
		if (Input.touchCount == 2)
		{
			Touch t1 = Input.touches[0];
			Touch t2 = Input.touches[1];

			Vector3 T1PrevPos = t1.position - t1.deltaPosition;
			Vector3 T2PrevPos = t2.position - t2.deltaPosition;
			Vector3 T1CurrPos = t1.position;
			Vector3 T2CurrPos = t2.position;

			float previousDeltaMag = Vector3.Distance(T1PrevPos,T2PrevPos);

			float deltaMag = Vector3.Distance(T1CurrPos, T2CurrPos);
			

			// Dividing by the screen diagonal removes resolution. On 1920x1080 the diagonal is
			// about 2202.9, so fingers going from 400 to 500 pixels apart give -100 / 2202.9 *
			// 1000, about -45.4.
			float screenDiagonalLength = Mathf.Sqrt (Screen.width * Screen.width + Screen.height * Screen.height);
    		
			float zoom = 0f;

			// Spreading the fingers yields a negative value and pinching a positive one.
			if( previousDeltaMag < deltaMag )
			{
				zoom = deltaMag - previousDeltaMag;
				if( Mathf.Sign(zoom) > 0)
				{
					zoom *= (-1);
				}
			}
			else
			{
				zoom = previousDeltaMag - deltaMag;
				if( Mathf.Sign(zoom) < 0)
				{
					zoom *= (-1);
				}
			}
			
			zoom = zoom / screenDiagonalLength;
			zoom = zoom * 1000;

			return zoom;
		}
		else throw new System.Exception("To use this you need to have exactly 2 touches on screen.");

	}

	
	
	#region Old Code
	/// <summary>
	/// Same sign rule, on raw pixel distance times 1.81: a 100 pixel spread gives -181 on any
	/// screen size.
	/// </summary>
	[System.Obsolete("Use the one without OLD suffix")]
	protected float GetZoomFactorOld()
	{
		if (Input.touchCount == 2)
		{
			Touch t1 = Input.touches[0];
			Touch t2 = Input.touches[1];
			Vector3 pt1 = t1.position - t1.deltaPosition;
			Vector3 pt2 = t2.position - t2.deltaPosition;
			
			float d1 = Vector3.Distance(pt1, pt2);
			
			Vector3 ct1 = t1.position;
			Vector3 ct2 = t2.position;
			
			float d2 = Vector3.Distance(ct1, ct2);
			
			float zoom = 0f;
			
			if (d1 < d2)
			{
				zoom = d2 - d1;
				if (Mathf.Sign(zoom) > 0) { zoom *= -1; }
			}
			else
			{
				zoom = d1 - d2;
				if (Mathf.Sign(zoom) < 0) { zoom *= -1; }
			}
			zoom = zoom * 1.81f;
			return zoom;
		}
		else throw new System.Exception("To use this you need to have exactly 2 touches on screen.");
	}
	#endregion

}
