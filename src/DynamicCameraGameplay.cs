using UnityEngine;

/// <summary>
/// Dynamic cameraGameplay.
/// </summary>
public class DynamicCameraGameplay : MonoBehaviour {

    /// <summary>
    /// The camera world position.
    /// </summary>
    public GUIText camWorldPos;

    /// <summary>
    /// The camera screen position.
    /// </summary>
    public GUIText camScreenPos;

    /// <summary>
    /// The camera viewpoint position.
    /// </summary>
    public GUIText camViewpointPos;

    /// <summary>
    /// The X position text.
    /// </summary>
    public GUIText xposText;

    /// <summary>
    /// The time text.
    /// </summary>
    public GUIText timeText;

    /// <summary>
    /// The input text.
    /// </summary>
    public GUIText inputText;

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
    public GameObject player;

    /// <summary>
    /// The player script.
    /// </summary>
    private VampGirl playerScript;

    /// <summary>
    /// The x velocity.
    /// </summary>
    float xVelocity = 0.0f;

    /// <summary>
    /// The y velocity.
    /// </summary>
    float yVelocity = 0.0f;

    /// <summary>
    /// The orthographic size the level starts with, the closest zoom.
    /// </summary>
    float startSize;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
        // Throws if the Player lacks VampGirl. Movement speed replaces axis input here.
        playerScript = player.GetComponent<VampGirl>();
        Vector3 localPos = transform.localPosition;
        localPos.x = player.transform.localPosition.x;
        localPos.y = player.transform.localPosition.y;
        transform.localPosition = localPos;
        startSize = camera.orthographicSize;
        FingerManager.OnCameraZoom += zoom;
    }

    /// <summary>
    /// Takes the pointer's zoom, scaled up by CAMERA_ZOOM_FACTOR_SCALAR, into the orthographic size, up to MAX_ZOOM.
    /// </summary>
    void zoom(float zoomFactor) {
        camera.orthographicSize = Mathf.Clamp(camera.orthographicSize + zoomFactor / GamePreferences.CAMERA_ZOOM_FACTOR_SCALAR, startSize, GamePreferences.MAX_ZOOM);
    }

    void OnDestroy () {
        FingerManager.OnCameraZoom -= zoom;
    }

	void Update () {
        Vector3 localPos = transform.localPosition;
        // Only the sign of speed matters to the lead. Any nonzero value, however small, applies
        // the full margin.
        float xInput = (playerScript.getCurrentMovementSpeed()).x;
        float yInput = (playerScript.getCurrentMovementSpeed()).y;

        if (xInput != 0)
        {
            // Local and world positions are treated alike, so this holds only while neither object
            // has a moved parent.
            Vector3 localPlayerPos = player.transform.localPosition;
            localPlayerPos.z = transform.localPosition.z;
            localPlayerPos = camera.WorldToViewportPoint(localPlayerPos);
            // Leads the player by marginHorizontal of the viewport in the direction of travel.
            localPlayerPos.x = localPlayerPos.x + marginHorizontal * Mathf.Sign(xInput);
            localPlayerPos = camera.ViewportToWorldPoint(localPlayerPos);
            // SmoothDamp with cameraSpeed as smooth time. The persistent velocity must not reset
            // between frames.
            localPos.x = Mathf.SmoothDamp(localPos.x, localPlayerPos.x, ref xVelocity, cameraSpeed);

            transform.localPosition = localPos;
        }
        else
        {
            // When stopped, the camera drifts back to centre on the player.
            if (localPos.x != player.transform.localPosition.x)
            {
                localPos.x = Mathf.SmoothDamp(localPos.x, player.transform.localPosition.x, ref xVelocity, cameraSpeed);
                transform.localPosition = localPos;
            }
        }

        // Vertical lead uses marginVertical. The default of 1.0 is a full screen height ahead.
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
                // yVelocity is separate so the two axes ease independently.
                localPos.y = Mathf.SmoothDamp(localPos.y, player.transform.localPosition.y, ref yVelocity, cameraSpeed);
                transform.localPosition = localPos;
            }
        }
	}

}
