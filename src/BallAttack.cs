/*
 * Moves the ball along x at ballSpd units per second. initialize plays its sound and deactivates
 * the ball and its children 4 seconds later.
 */
using UnityEngine;
using System.Collections;

public class BallAttack : MonoBehaviour, IWitchAttack
{
	private float SFX_volume;
	public float ballSpd = 1f;

	void Awake()
	{
		if(!PlayerPrefs.HasKey("SFX_VOL"))
			SFX_volume = 0.5f;
		else
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
	}

	void Update()
	{
		Vector3 pos = transform.position;
		pos.x += Time.deltaTime * ballSpd;
		transform.position = pos;
	}

	public void initialize()
	{
		StartCoroutine(shotDownAfter(4));
		attackSound();
	}

	IEnumerator shotDownAfter(float time)
	{
		yield return new WaitForSeconds(time);
		gameObject.SetActiveRecursively(false);
	}

	public void attackSound()
	{
		// Re-read on each attack so a changed volume setting applies; the Awake value, 0.5 by
		// default, is the fallback.
		SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
		GetComponent<Audio>().playDelayed(0, 0.2f, SFX_volume);
	}
}
