/*
 * Toggles between two mirrored states on mouse down, playing a sound and passing the state to the
 * Cage component's isUp. Once switched off, it returns on its own after RETURN_TIME seconds.
 */
using UnityEngine;

public class Level : MonoBehaviour, IInteractiveObject{
	
	public Transform Cage;
	private const float RETURN_TIME = 2;
	
	private float scale;
	
	private float SFX_volume;
	
	private float timeBuf = 0.0f;
	
	private bool isrightup = true;
	
	private void Start(){
		scale = transform.localScale.x;
		if (!PlayerPrefs.HasKey("SFX_VOL")) {
			SFX_volume = 0.5f;
		} else {
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}
	}
	
	private void Update () {
		if(!isRightUp)
		{
			timeBuf += Time.deltaTime;
			if(timeBuf > RETURN_TIME)
			{
				isRightUp = true;
			}
		}
	}
	
	public void OnContact(Event e){
		if(e.type == EventType.mouseDown)
		{
			changedir();
		}
	}
	
	/// <summary>
	/// The setter is the only place state is applied: it mirrors localScale.x, restarts the return
	/// timer when turning off, and pushes the state to the cage.
	/// </summary>
	public bool isRightUp{
		get{
			return isrightup;
		}set{
			isrightup = value;
			if(isrightup)
			{
				transform.localScale = new Vector3(scale, transform.localScale.y, transform.localScale.z);
			}
			else{
				timeBuf = 0;
				transform.localScale = new Vector3(-scale, transform.localScale.y, transform.localScale.z);
			}
			Cage.GetComponent<Cage>().isUp = isrightup;
		}
	}
	
	protected void changedir(){
		SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
		gameObject.GetComponent<Audio>().play(0, SFX_volume);
		
		if(isRightUp)
		{
			isRightUp = false;
		}
		else
		{
			isRightUp = true;
		}
	}
}
