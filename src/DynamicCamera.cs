/*
 * Makes the camera follow the Player-tagged object, leading ahead of it while horizontal or
 * vertical input is held. Start snaps the camera's x and y onto the player and keeps the camera's
 * own z. Update handles x and y independently with the same pattern: with input on an axis, the
 * target is the player shifted by a viewport margin toward the input's sign; without input, the
 * target is the player's own coordinate. Both paths ease through Mathf.SmoothDamp, and xVelocity
 * and yVelocity carry its speed from frame to frame.
 */
using UnityEngine;

/// <summary>
/// Dynamic camera.
/// </summary>
public class DynamicCamera : MonoBehaviour {

    /// <summary>
    /// The margin horizontal.
    /// </summary>
    public float marginHorizontal = 0.7f;

    /// <summary>
    /// The margin vertical.
    /// </summary>
    public float marginVertical = 1.0f;

    /// <summary>
    /// The camera speed.
    /// </summary>
    public float cameraSpeed = 0.5f;

    /// <summary>
    /// The player.
    /// </summary>
    public Transform player;

    /// <summary>
    /// The x velocity.
    /// </summary>
    float xVelocity = 0.0f;

    /// <summary>
    /// The y velocity.
    /// </summary>
    float yVelocity = 0.0f;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start () {
        // Start throws if no object carries the Player tag, since transform is read from the
        // lookup result.
        player = GameObject.FindGameObjectWithTag("Player").transform;

        Vector3 localPos = transform.localPosition;
        localPos.x = player.localPosition.x;
        localPos.y = player.localPosition.y;
        transform.localPosition = localPos;
    }

	void Update () {
        Vector3 localPos = transform.localPosition;
        float xInput = Input.GetAxisRaw("Horizontal");
        float yInput = Input.GetAxisRaw("Vertical");

        if (xInput != 0)
        {
            Vector3 localPlayerPos = player.transform.localPosition;
            localPlayerPos.z = transform.localPosition.z;
            // The player's point, at the camera's depth, goes to viewport space, so the margin
            // below is a fraction of the screen rather than world units.
            localPlayerPos = camera.WorldToViewportPoint(localPlayerPos);
            // For example, a player at viewport x 0.5 with rightward input and margin 0.7 gives a
            // target of 1.2, past the right edge; leftward input gives -0.2.
            localPlayerPos.x = localPlayerPos.x + marginHorizontal * Mathf.Sign(xInput);
            localPlayerPos = camera.ViewportToWorldPoint(localPlayerPos);
            localPos.x = Mathf.SmoothDamp(localPos.x, localPlayerPos.x, ref xVelocity, cameraSpeed);

            transform.localPosition = localPos;
        }
        else
        {
            // Only an exact match skips the write, so easing continues until SmoothDamp lands
            // precisely on the player's x.
            if (localPos.x != player.transform.localPosition.x)
            {
                localPos.x = Mathf.SmoothDamp(localPos.x, player.transform.localPosition.x, ref xVelocity, cameraSpeed);
                transform.localPosition = localPos;
            }
        }

        if (yInput != 0)
        {
            Vector3 localPlayerPos = player.transform.localPosition;
            localPlayerPos.z = transform.localPosition.z;
            localPlayerPos = camera.WorldToViewportPoint(localPlayerPos);
            localPlayerPos.y = localPlayerPos.y + marginVertical * Mathf.Sign(yInput);
            localPlayerPos = camera.ViewportToWorldPoint(localPlayerPos);
            localPos.y = Mathf.SmoothDamp(localPos.y, localPlayerPos.y, ref yVelocity, cameraSpeed);

            transform.localPosition = localPos;
        }
        else
        {
            if (localPos.y != player.transform.localPosition.y)
            {
                localPos.y = Mathf.SmoothDamp(localPos.y, player.transform.localPosition.y, ref yVelocity, cameraSpeed);
                transform.localPosition = localPos;
            }
        }
    }

}
