/*
 * Moves the object in its local XY plane from the horizontal and vertical input axes. Each GUI
 * pass writes three values to labels: its local x, and that point's screen x and viewport x
 * through the assigned camera.
 */
using UnityEngine;

public class MoveBlock : MonoBehaviour {

    public GUIText worldPos;
    public GUIText screenPos;
    public GUIText world2Viewport;

    public Camera camera;

    public float MovementSpeed = 5f;
	
	// Update is called once per frame
	void Update () {
        // Reading into a Vector2 drops z, so writing it back sets local z to 0.
        Vector2 position = transform.localPosition;
	    position.x += getDeltaX();
        position.y += getDeltaY();
        transform.localPosition = position;
	}


    public void OnGUI()
    {
        worldPos.text = "X Position: " + transform.localPosition.x;
        
        screenPos.text = "Screen X Position: " + camera.WorldToScreenPoint(transform.localPosition).x;
        world2Viewport.text = "World 2 Viewport: " + camera.WorldToViewportPoint(transform.localPosition).x;
    }

    public float getDeltaX()
    {
        return Input.GetAxis("Horizontal") * MovementSpeed * Time.deltaTime;
    }

    public float getDeltaY()
    {
        return Input.GetAxis("Vertical") * MovementSpeed * Time.deltaTime;
    }
}
