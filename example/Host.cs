using UnityEngine;

/// <summary>
/// What the engine does for a player at the menu: the pointer reaches a button and the button is released.
/// </summary>
public static class Host
{
	const float DT = 1f / 30f;

	/// <summary>
	/// Presses the mouse, moves it onto the button (the pointer follows it), sends the pointer's trigger
	/// to the button once they overlap, releases the mouse and lets the pointer leave.
	/// </summary>
	public static bool Press(GameObject button)
	{
		Collider finger = GameObject.FindWithTag("finger").collider;
		Vector3 screen = Camera.main.WorldToScreenPoint(button.transform.position);
		Input.mousePosition = new Vector3(screen.x, screen.y, 0);
		Input.SetButton(0, true);
		Engine.Frames(2, DT);
		bool touching = finger.bounds.Intersects(button.collider.bounds);
		if (touching) button.SendMessage("OnTriggerEnter", finger, SendMessageOptions.DontRequireReceiver);
		Input.SetButton(0, false);
		Engine.Frame(DT);
		if (touching && button) button.SendMessage("OnTriggerExit", finger, SendMessageOptions.DontRequireReceiver);
		Engine.Frame(DT);
		return touching;
	}

	/// <summary>The active button of that name on the board the camera shows.</summary>
	public static GameObject Visible(string name)
	{
		Vector3 cam = Camera.main.transform.position;
		foreach (Object o in Object.FindObjectsOfType(typeof(Transform)))
		{
			Transform t = (Transform)o;
			if (t.name == name && Mathf.Abs(t.position.x - cam.x) < 8 && Mathf.Abs(t.position.y - cam.y) < 6) return t.gameObject;
		}
		return null;
	}
}
