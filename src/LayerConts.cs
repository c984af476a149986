using UnityEngine;

/// <summary>
/// The physics layers that other scripts write as numbers: 10 ground, 11 dead enemies, 12 the
/// objects that crush an enemy from above.
/// </summary>
public class LayerConts
{
	public const int LEVEL_GROUND = 10;
	public const int DEAD = 11;
	public const int LEVEL_MAIN = 12;
}
