using UnityEngine;

public class SoundGetter
{
	/// <summary>
	/// Indexes into the player's Audio.clipArray.
	/// </summary>
	public enum sounds { BAT_NO, POWER_ACT, GHOST, BAT, humanize, ITEM, STR_ON_BUBBLE }
}
