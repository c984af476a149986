/*
 * Holds per-level power flags, reached through the static Instance that each Awake overwrites.
 * isUsed maps a bat power id to its flag.
 */
using UnityEngine;

public class GameVariables : MonoBehaviour {

    public bool grenadeBlock; // super crutch

	public static GameVariables Instance;
	public Transform curElevator;
	public bool isSheeped;
	public bool isTeleported;
	public bool isHologramed;

	void Awake()
	{
		Instance = this;	
	}

    public bool isUsed(int skill)
    {
        switch (skill)
        {
            case (int)BatPowerStatic.SHEEP_POWER:
                return isSheeped;
            case (int)BatPowerStatic.HOLOGRAM_POWER:
                return isHologramed;
            case (int)BatPowerStatic.TELEPORT_POWER:
                return isTeleported;
            // Any other power id reports false.
            default:
                return false;
        }
    }
	
}
