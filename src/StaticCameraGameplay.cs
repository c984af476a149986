/*
 * Gives the same one-finger touch panning as StaticCamera but without any GUI output, and with a
 * smaller default touchForce of 0.25. A touch that begins takes over tracking and zeroes drag;
 * while tracked, moving touches set velocity against the finger and still touches stop it; after
 * release, drag grows by dragForce per handled touch up to float.MaxValue.
 */
using UnityEngine;


/// <summary>
/// Static cameraGameplay.
/// </summary>
public class StaticCameraGameplay : MonoBehaviour {

    /// <summary>
    /// The touch identifier.
    /// </summary>
    private int touchID;

    /// <summary>
    /// The drag force.
    /// </summary>
    public float dragForce = 6f;

    /// <summary>
    /// The touch force.
    /// </summary>
    public float touchForce = 0.25f;

    /// <summary>
    /// Update this instance.
    /// </summary>
    public void Update () {
        // Holding LeftControl suspends panning here too, though this class offers no sliders.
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
                        // At touchForce 0.25, a deltaPosition of (8, 0) gives velocity (-2, 0, 0).
                        rigidbody.velocity = touchForce * currentTouch.deltaPosition * -1;
                    }
                    if (currentTouch.phase == TouchPhase.Stationary)
                    {
                        rigidbody.velocity = Vector3.zero;
                    }
                }
                if (this.touchID == -1 && rigidbody.drag < float.MaxValue)
                {
                    // The sum is checked first so drag lands exactly on float.MaxValue rather than
                    // exceeding it.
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
}
