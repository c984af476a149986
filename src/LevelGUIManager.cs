using UnityEngine;

/// <summary>
/// The level's HUD, on the main camera. coolTime counts each power's cooldown down to zero;
/// COOLTIME holds their full lengths, indexed by power.
/// </summary>
public class LevelGUIManager : MonoBehaviour {

	public static LevelGUIManager Instance;
	public static float[] COOLTIME = { 5f, 5f, 10f, 5f };
	public static int ILLUSION_CODE = (int)BatPowerDynamic.ILLUSION_POWER;

	public float[] coolTime = new float[4];
	public GUIStatus GUIStatus;
	public bool GUIBlock;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		for(int i = 0; i < coolTime.Length; i++)
			if(coolTime[i] > 0) coolTime[i] -= Time.deltaTime;
	}

	public void setCooldown(BatPowerDynamic power)
	{
		coolTime[(int)power] = COOLTIME[(int)power];
	}

	public bool powerIsEnable(BatPowerDynamic power)
	{
		return coolTime[(int)power] <= 0;
	}
}
