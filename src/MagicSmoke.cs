/*
 * While turnSmoke is set, shows the renderer and plays one 0.75-second sprite animation driven by
 * the elapsed fraction. It then hides the renderer and clears turnSmoke.
 */
using UnityEngine;

public class MagicSmoke : MonoBehaviour
{
	private const float SMOKE_TIME = 0.75f;


	public bool turnSmoke;

	private AnimationHelper ah;
	private float smokeTimeBuf = SMOKE_TIME;
	// Use this for initialization
	void Start ()
	{
		renderer.enabled = false;
		ah = GetComponent<AnimationHelper>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		checkMagicSmoke();
	}

	private void checkMagicSmoke()
	{
		if(!turnSmoke)
			return;

		// The buffer starts full, so each new trigger restarts the animation at 0.
		if(smokeTimeBuf >= SMOKE_TIME)
		{
			smokeTimeBuf = 0;
			renderer.enabled = true;
		}
		ah.AnimateSprite(4,4,0,0,11,smokeTimeBuf/SMOKE_TIME);

		smokeTimeBuf += Time.deltaTime;

		if(smokeTimeBuf >= SMOKE_TIME)
		{
			turnSmoke = false;
			renderer.enabled = false;
		}
	}
}
