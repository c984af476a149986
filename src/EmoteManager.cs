/*
 * Shows a timed emote texture above and to the right of the parent. setEmote stores a duration per
 * EmoteStatus index. Each frame, Update counts down every running slot, shows the renderer while
 * any slot runs, and uses the last running slot's texture.
 */
using UnityEngine;
using WpfModels;

public class EmoteManager : MonoBehaviour
{

	public Texture[] emotesTex;
	private float[] timeRem;

	private int EMOTE_LENGTH;

	public float Y_ABOVE = 0.1f;
	public float X_ABOVE = 0.1f;

	void Awake ()
	{
		EMOTE_LENGTH = emotesTex.Length;
		timeRem = new float[EMOTE_LENGTH];
		for (int i = 0; i < EMOTE_LENGTH; i++) {
			timeRem [i] = 0;
		}
		renderer.enabled = false;
	}

	// Use this for initialization
	void Start ()
	{
	
		setPosition ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool isActive = false;
		for (int i = 0; i < EMOTE_LENGTH; i++) {
			if (timeRem [i] > 0) {
				isActive = true;
				timeRem [i] -= Time.deltaTime;
				renderer.material.mainTexture = emotesTex [i];
			}
		}

		renderer.enabled = isActive;
	}

	public void setEmote (EmoteStatus es, float time)
	{
		// The enum value indexes emotesTex directly, so the enum order must match the texture
		// array.
		timeRem [(int)es] = time;
	}

	public void resetEmote ()
	{
		for (int i = 0; i < EMOTE_LENGTH; i++) {
			timeRem [i] = 0;
		}

	}

	public void setPosition ()
	{
		Vector3 thisPosition = transform.parent.position;
		// Adding half the parent's collider size plus the margins places the emote beyond the
		// collider's top-right corner.
		thisPosition.y += transform.parent.collider.bounds.size.y * 0.5f + Y_ABOVE;
		thisPosition.x += transform.parent.collider.bounds.size.x * 0.5f + X_ABOVE;
		transform.position = thisPosition;
	}

}
