/*
 * Moves this pointer object with the mouse or the first touch. While it is held, it follows the
 * pointer at buttonPosition depth; on release, it is pushed back to safePosition depth. Following
 * pauses while the AskMenu window is open. Start sets a uniform scale and sets isPhone to false,
 * so input comes from the mouse branch.
 */
using UnityEngine;

public class Finger : MonoBehaviour {
	
	private AskMenu am;
	
	public float buttonPosition = 0;
	public float safePosition = 3f;
	public float scale = .1f;
	public Camera camera;
	public bool istuched = false;
	private bool isPhone = true;
	void Start () {
		isPhone = false;
		this.transform.localScale = new Vector3(scale,scale,scale);
		transform.position = new Vector3(transform.position.x,transform.position.y,safePosition);
		am = Camera.main.GetComponent<AskMenu>();
	}
	
	void Update()
	{
		if(!am.onAskWindow)
			tryTuch();
	}
	void LateUpdate(){
		// This parses as (isPhone && touchCount > 0) ? touch ended or canceled : mouse button up.
		// Without touches, it falls back to the mouse release.
		if( isPhone && Input.touchCount > 0 ? Input.touches[0].phase == TouchPhase.Canceled||Input.touches[0].phase == TouchPhase.Ended : Input.GetMouseButtonUp(0)){
			transform.position = new Vector3(transform.position.x,transform.position.y,safePosition);
			
		}
	}
	
	protected void tryTuch(){

        if (isPhone) {
            if (Input.touchCount > 0) {
				Touch touch = Input.touches[0]; 
				if(istuched)
				{
					// ScreenToWorldPoint takes buttonPosition as the distance from the camera. The
					// next line then forces world z to buttonPosition itself.
					this.transform.position = camera.ScreenToWorldPoint(new Vector3(touch.position.x,touch.position.y,buttonPosition));
					transform.position = new Vector3(transform.position.x,transform.position.y,buttonPosition);
				}
				if(touch.phase == TouchPhase.Began){
					istuched = true;
				}
				if(touch.phase == TouchPhase.Canceled||touch.phase == TouchPhase.Ended)
				{
					istuched = false;
					
				}	
			}
		}else{
			// istuched is set on the press frame, but following starts on the next frame, because
			// the position update runs before the press check.
			if(istuched)
				{
					this.transform.position = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,buttonPosition));
					transform.position = new Vector3(transform.position.x,transform.position.y,buttonPosition);
				}
				if( isPhone && Input.touchCount > 0 ? Input.touches[0].phase == TouchPhase.Began : Input.GetMouseButtonDown(0)){
					istuched = true;
				}
				if(isPhone && Input.touchCount > 0 ? Input.touches[0].phase == TouchPhase.Canceled||Input.touches[0].phase == TouchPhase.Ended : Input.GetMouseButtonUp(0)){
					istuched = false;
					
				}	
		}
	}
}
