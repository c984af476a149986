/*
 * Lets the player turn a wheel that drives an elevator. The first contact activates it, and later
 * drags turn pointer-angle changes into one angle that sets the elevator height and both gear
 * sets. While cooldown runs, Update pins and scales the wheel at a fixed screen spot; afterwards
 * deactivateVW returns it to VirtWheel. Level events save the angle at dynamic start, restore it
 * at checkpoints and unsubscribe at finish.
 */
using UnityEngine;

public class ManipulationWheel : MonoBehaviour, IInteractiveObject
{
	/// <summary>
	/// Degrees of wheel travel between step sounds in checkClick.
	/// </summary>
	private const float STEP_CLICK = 50f; //шаг колеса
	
	bool isPhone = true; //телефон или нет
	
	float cooldown; //отдача от нажатия
	
	// параметры для положения колеса
	float contrPosX = 0.8f;
	float contrPosY = 0.5f;
	float sizeOnScreen = 1.5f;
	
	Camera cam; //камера
	
	bool isInUse; //используется ли колесо
	
	/// <summary>
	/// The wheel angle, in degrees, that maps to elevator position 1; the default is two full
	/// turns.
	/// </summary>
	public float maxAngle = 2*360; //максимальный угол подъема

	float previousAngle; //предыдущий угол
	float currentAngle; //текущий угол
	float savedAngle;
	float maxRot = 450f;// максимальный угол поворота
	
	Transform VirtWheel; //виртуальное колесо
	public Transform gm; //шестерни колеса
	public Transform vgm;//шестерни виртуального колеса 
	public Transform el; //лифт
	
	GameVariables gv;
	
	float lastClickAngle;
	
	public bool isTownEle = false;
	public Texture townGearTex;
	private Texture texBuf;
	
	Quaternion wheelStartQuat;
	Quaternion wheelVilStartQuat;
	
	private float SFX_volume;
	
	private GameObject go;
	
	void Awake(){	

		isPhone=false;
		
		foreach(Transform child in transform) {
			if (child.name == "VirtualGearManager")
				vgm=child;
		}		
		
		if (!PlayerPrefs.HasKey("SFX_VOL")) {
			SFX_volume = 0.5f;
		} else {
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}
	}
	
	void Start () {

		gv=GameObject.FindGameObjectWithTag("gamevariables").GetComponent<GameVariables>();

		
		LevelEventManager.OnGameDynamicStart += OnDynamicStart;
		LevelEventManager.OnCheckpoint += OnCheckpoint;
		LevelEventManager.OnLevelFinish += OnFinish;
		this.transform.position -= new Vector3(0,0,2);

		foreach(Transform child in transform)
		{
			if(child.name == "VirtualManiWheel")
			{
				VirtWheel = child;
			}
		}
		cam = GameObject.FindGameObjectWithTag("MainCamera").camera;
		texBuf = gm.GetChild(0).renderer.material.mainTexture;
		deactiveTowerEffect();
	}
	
	protected void OnDynamicStart(){
		// Saves the angle and both rotations so OnCheckpoint can restore them.
		savedAngle = currentAngle;
		wheelStartQuat = transform.rotation;
		wheelVilStartQuat = VirtWheel.rotation;
	}
	
	protected void OnCheckpoint(){
		deactivateVW();
		
		cooldown = 0.0f;
		currentAngle = savedAngle;
		this.setAngle();
		// setAngle rotates relative to the current rotation, so the saved rotations are reassigned
		// afterwards.
		transform.rotation = wheelStartQuat;
		VirtWheel.rotation = wheelVilStartQuat;
	}
	
	protected void OnFinish(){
		LevelEventManager.OnGameDynamicStart -= OnDynamicStart;
		LevelEventManager.OnCheckpoint -= OnCheckpoint;
		LevelEventManager.OnLevelFinish -= OnFinish;
	}
	
	void Update () {
		if(cooldown > 0.0f)
		{
			// vgm moves with the wheel only during repositioning and is then detached.
			vgm.parent = this.transform;
			Vector3 pos = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth * contrPosX, cam.pixelHeight * contrPosY, 1));
			this.transform.position = new Vector3(pos.x, pos.y, VirtWheel.position.z - 0.2f);
			// Scale follows orthographicSize; for example, a size of 5 gives 7.5.
			this.transform.localScale = new Vector3(cam.orthographicSize * sizeOnScreen, cam.orthographicSize * sizeOnScreen, 1);
			
			vgm.position = new Vector3(vgm.position.x, vgm.position.y, this.transform.position.z+(isTownEle? -0.1f : 0.1f));
			vgm.parent = null;
			// Selecting another elevator ends the countdown at once.
			if(gv.curElevator == el)
			{
				cooldown -= Time.deltaTime;
			}
			else{
				cooldown = 0;
			}
		}
		else{
			if (isInUse) {
				deactivateVW();
			}
		}
	}
	
	protected void deactivateVW() {
		deactiveTowerEffect();
		deactiveGlow();
		
		isInUse = false;
		vgm.parent = this.transform;
		vgm.position = new Vector3 (vgm.position.x, vgm.position.y, this.transform.position.z-0.1f);
		
		transform.position = new Vector3(VirtWheel.position.x, VirtWheel.position.y, VirtWheel.position.z - 0.1f);
		this.transform.localScale = new Vector3(1, 1, 1);
		vgm.position = new Vector3 (vgm.position.x, vgm.position.y, gm.transform.position.z+0.0001f);
		vgm.parent = el;
		VirtWheel.parent = this.transform;

		
		gameObject.GetComponent<Audio>().stopLoop();
	}
	
	public void OnContact(Event e){
		gv.curElevator = el;
		// Each contact refreshes the three-second window during which Update keeps the wheel
		// active.
		cooldown = 3;
		if(isInUse)
		{
			Vector2 mousePos = (isPhone && Input.touchCount > 0) ? Input.touches[0].position : e.mousePosition;
			
			mousePos = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, 0));
			
			if(e.type == EventType.mouseDown)
			{
				// Mouse down only records the starting pointer angle in degrees; rotation happens
				// on later events.
				previousAngle = Mathf.Atan2(mousePos.y - this.transform.position.y, mousePos.x - this.transform.position.x)*(180/Mathf.PI);
			}
			else
			{
				float newAngle = Mathf.Atan2(mousePos.y - this.transform.position.y, mousePos.x - this.transform.position.x)*(180/Mathf.PI);
				transform.rotation = Quaternion.identity;
				vgm.parent = this.transform;
				// A clockwise pointer move gives a positive delta. Wrapping into -180..180 stops a
				// jump across the atan2 seam from reading as a near full turn; for example, 170
				// minus -170 is 340, which becomes -20.
				float deltaAngle = previousAngle - newAngle;
				if(deltaAngle > 180 )
				{
					deltaAngle -= 360;
				}

				if( deltaAngle < -180 )
				{
					deltaAngle += 360;
				}		
				
				// Limits the delta to maxRot*deltaTime while keeping its sign; at 60 fps that is
				// 450/60 = 7.5 degrees.
				if(Mathf.Sqrt(deltaAngle * deltaAngle) > maxRot * Time.deltaTime)
				{	
					if(deltaAngle < 0)//если увеличиваем
						deltaAngle = -maxRot*Time.deltaTime;
					if (deltaAngle > 0)//если уменьшаем
						deltaAngle = maxRot*Time.deltaTime;
				}
				
				if(el != null)
				{
					// The elevator checks the new position first and rejects a move toward a side
					// flagged as blocked; on rejection the delta is subtracted instead of added.
					if(el.GetComponent<Elevator>().trySetPosition( (currentAngle + deltaAngle)/ maxAngle))
					{
						this.currentAngle += deltaAngle;
						
						if(this.currentAngle < 0)
						{
							this.currentAngle = 0;
						}
						if(this.currentAngle > maxAngle)
						{
							this.currentAngle = maxAngle;
						}
					}
					else
					{
						this.currentAngle -= deltaAngle;
					}
					
					// The elevator height and both gear sets are driven from the same
					// currentAngle, which keeps them in step.
					if(gm != null)
					    gm.GetComponent<GearManager>().CurAngle = currentAngle;
					if(vgm != null)
					    vgm.GetComponent<GearManager>().CurAngle = currentAngle;
					previousAngle = newAngle;
					el.GetComponent<Elevator>().SetPosition = currentAngle/maxAngle;
					vgm.parent = null;
				}
				
				// Rotation was reset to identity above, so this gives an absolute rotation of
				// -currentAngle, which VirtWheel copies.
				this.transform.Rotate(0, 0, -currentAngle);
				VirtWheel.rotation = this.transform.rotation;
			}
		}
		else{
			GameObject.FindGameObjectWithTag("finger").GetComponent<FingerManager>().target = null;
			// The first contact only activates the wheel: it clears the finger target, moves
			// VirtWheel up one level in the hierarchy, and starts step counting from the current
			// angle.
			isInUse = true;
			VirtWheel.parent = VirtWheel.parent.parent;
			lastClickAngle = currentAngle;
			
			activeTowerEffect();
			activeGlow();
		}
		
		checkClick();

	}
	
	protected void setAngle(){
		if(el != null)
		{
			if(gm != null)
			    gm.GetComponent<GearManager>().CurAngle = currentAngle;
			if(vgm != null)
			    vgm.GetComponent<GearManager>().CurAngle = currentAngle;
			el.GetComponent<Elevator>().SetPosition = currentAngle/maxAngle;
			vgm.parent = null;
		}
		
		this.transform.Rotate(0, 0, currentAngle);
		VirtWheel.rotation = this.transform.rotation;
	}
	
	protected void checkClick(){
		// In scenes with a build index below 61, a step sound plays once the angle is more than 50
		// degrees from the marker, and the marker moves one step toward the angle. In other scenes
		// a looping sound plays while the wheel is in use.
		if(Application.loadedLevel < 61){
			if(Mathf.Abs(currentAngle - lastClickAngle) > STEP_CLICK )
			{

				SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
				gameObject.GetComponent<Audio>().seqPlay(SFX_volume);

				lastClickAngle += currentAngle > lastClickAngle?STEP_CLICK: -STEP_CLICK;
				
			}
		}
		else{
			if(isInUse){

				SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
				gameObject.GetComponent<Audio>().loop(0, SFX_volume);
			}
		}
	}
	
	private void activeTowerEffect(){
		if(!isTownEle)
			return;
		renderer.enabled =  true;
		gm.GetChild(0).renderer.material.mainTexture = townGearTex;
	}
	
	private void deactiveTowerEffect(){
		if(!isTownEle)
			return;
		renderer.enabled =  false;
		gm.GetChild(0).renderer.material.mainTexture = texBuf;
	}
	private void activeGlow(){ // glow while the pulley is in use
		gm.transform.parent.Find ("glow").renderer.enabled =  true;
	}
	
	private void deactiveGlow(){ // glow while the pulley is in use
		gm.transform.parent.Find ("glow").renderer.enabled =  false;
	}
}
