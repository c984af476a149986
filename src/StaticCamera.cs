/*
 * Pans the camera by touch through its rigidbody and writes touch and camera values to GUIText
 * fields for tuning. Update follows one finger at a time in touchID: a touch that begins takes it
 * over and clears drag, and ending or cancelling that finger sets it to -1. While a finger is
 * tracked, moving touches set velocity and still touches stop the camera; once released, drag
 * builds up so the rigidbody slows to rest. Holding LeftControl pauses touch handling and lets
 * OnGUI show sliders that change touchForce and dragForce.
 */
using UnityEngine;

public class StaticCamera : MonoBehaviour {

    /// <summary>
    /// Starts at 0, so finger 0 counts as tracked before any touch has begun; -1 means none.
    /// </summary>
    private int touchID;

    public float dragForce = 6f;

    public float touchForce = 0.5f;

    /// <summary>
    /// The touch count.
    /// </summary>
    public GUIText touchCount;

    /// <summary>
    /// The touch text.
    /// </summary>
    public GUIText touchText;

    /// <summary>
    /// The camera world position.
    /// </summary>
    public GUIText camWorldPos;

    /// <summary>
    /// The camera velocity.
    /// </summary>
    public GUIText camVelocity;

    /// <summary>
    /// The touch force text.
    /// </summary>
    public GUIText touchForceText;

    /// <summary>
    /// The drag force text.
    /// </summary>
    public GUIText dragForceText;

    public void Update () {
        if (Input.touchCount > 0 && !Input.GetKey(KeyCode.LeftControl))
        {
            foreach (Touch currentTouch in Input.touches)
            {
                if (currentTouch.phase == TouchPhase.Began)
                {
                    this.touchID = currentTouch.fingerId;
                    rigidbody.drag = 0;
                }
                if (currentTouch.fingerId == this.touchID)
                {
                    if (currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled)
                    {
                        this.touchID = -1;
                    }
                }
                if (this.touchID != -1)
                {
                    if (currentTouch.phase == TouchPhase.Moved)
                    {
                        // Velocity opposes the finger's per-frame motion: deltaPosition (10, -4)
                        // at touchForce 0.5 gives (-5, 2, 0), so the scene moves along with the
                        // finger.
                        rigidbody.velocity = touchForce * currentTouch.deltaPosition * -1;
                    }
                    if (currentTouch.phase == TouchPhase.Stationary)
                    {
                        rigidbody.velocity = Vector3.zero;
                    }
                }
                // This runs per touch in the frame and only while touches exist, so with a single
                // finger the frame it lifts adds dragForce once, 6 by default.
                if (this.touchID == -1 && rigidbody.drag < float.MaxValue)
                {
                    if (rigidbody.drag + dragForce <= float.MaxValue)
                    {
                        rigidbody.drag += dragForce;
                    }
                    else
                    {
                        rigidbody.drag = float.MaxValue;
                    }
                }
            }
        }
    }

    public void OnGUI()
    {
		this.touchCount.text = "Touch Count: " + Input.touchCount;
		// Each touch overwrites the text, so only the last one in Input.touches is shown.
		foreach (Touch currentTouch in Input.touches) {
				

				touchText.text = "Id: " + currentTouch.fingerId
										+ "\nPos X: " + currentTouch.position.x
										+ "\nPos Y: " + currentTouch.position.y
										+ "\nPhase: " + currentTouch.phase
										+ "\nTap count: " + currentTouch.tapCount
										+ "\nDeltaTime: " + currentTouch.deltaTime
										+ "\nDeltaPosition X: " + currentTouch.deltaPosition.x
										+ "\nDeltaPosition Y: " + currentTouch.deltaPosition.y;
            }

        this.camWorldPos.text = "Camera World Pos: " + transform.localPosition.x + 'x' + transform.localPosition.y + 'x'
            + transform.localPosition.z;

        this.camVelocity.text = "Camera Velocity: " + rigidbody.velocity.x + 'x' + rigidbody.velocity.y + 'x'
            + rigidbody.velocity.z;

        this.touchForceText.text = "Touch force: " + this.touchForce;

        this.dragForceText.text = "Drag force: " + this.dragForce;

        if (Input.GetKey(KeyCode.LeftControl))
        {
            // The slider fills the middle third of the screen height and spans 0 to 1.
            touchForce = GUI.HorizontalSlider(new Rect(50, 1 * Screen.height / 3, Screen.width - 100, 1 * Screen.height / 3), touchForce, 0f, 1f);
        }
        if (Input.GetKey(KeyCode.LeftControl))
        {
            dragForce = GUI.HorizontalSlider(new Rect(50, 2 * Screen.height / 3, Screen.width - 100, 1 * Screen.height / 3), dragForce, 0f, 10f);
        }
    }
}
