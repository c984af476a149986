/*
 * Once inTrap is set, swings the blade around a nearby pivot at 720 degrees per second and stops
 * after 75 degrees in total. Checkpoints put a non-enemy blade back.
 */
using UnityEngine;

public class Blade : MonoBehaviour
{
	private const float XD = 0.1f;
	private const float YD = -0.024f;
	private const float ROT_SPD = 720;
	private const float MAX_ROT = 75;

	private bool isRight;
	private Vector3 pos;
	private Vector3 startPos;
	private Quaternion startQuat;
	private float angBuf;

	public bool isEnemy;
	public bool inTrap;
	// Use this for initialization
	void Start ()
	{
		LevelEventManager.OnCheckpoint += this.OnCheckpoint;
		LevelEventManager.OnLevelFinish += this.OnFinish;

		isRight = transform.localScale.x > 0 ? false : true;

		Vector3 pos = this.transform.position;
		// The pivot sits 0.1 units left when isRight (right otherwise) and 0.024 units down.
		this.pos = new Vector3(pos.x + (isRight ? -XD : XD),pos.y + YD, pos.z);
		startPos = transform.position;
		startQuat = transform.rotation;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!inTrap)
			return;
		rotateBlade((isRight ? ROT_SPD : -ROT_SPD) * Time.deltaTime);
	}

	protected void rotateBlade(float angle)
	{
		angBuf += Mathf.Abs(angle);
		if(angBuf > MAX_ROT)
		{
			inTrap = false;
			// The overshoot is trimmed so the total is exactly 75: angBuf 70 plus a 12-degree step
			// gives 82, and the step shrinks to 5. angBuf is kept, so later triggers rotate by 0
			// until OnCheckpoint zeroes it.
			angle += isRight ? -(angBuf - MAX_ROT) : angBuf - MAX_ROT;
		}
		transform.RotateAround(pos, Vector3.forward, angle);
	}

    public void OnCheckpoint()
    {
		if(isEnemy)
			return;
		angBuf = 0;
        transform.position = startPos;
        transform.rotation = startQuat;
		inTrap = false;
    }

	public void OnFinish()
	{
		LevelEventManager.OnCheckpoint -= this.OnCheckpoint;
		LevelEventManager.OnLevelFinish -= this.OnFinish;
	}
}
