/*
 * Centres the emitter between LeftBoundary and RightBoundary and stretches it across the gap. For
 * example, bounds -10 and 30 give x 10, x scale 40 and an emission rate of 8.
 */
using UnityEngine;

public class RainParticleManager : MonoBehaviour
{
	private const float EMIS_MULTI = 0.2f;
	// Use this for initialization
	void Start ()
	{
		float leftBoundLim = GameObject.Find("LeftBoundary").transform.position.x;
		float rightBoundLim = GameObject.Find("RightBoundary").transform.position.x;

		Vector3 newPos = transform.position;
		newPos.x = leftBoundLim + (rightBoundLim - leftBoundLim) * 0.5f;
		transform.position = newPos;

		Vector3 newScl = transform.localScale;
		newScl.x = rightBoundLim - leftBoundLim;
		transform.localScale = newScl;
		particleSystem.emissionRate = newScl.x * EMIS_MULTI;
	}

	void Update () { }
}
