/*
 * Plain component holding a LevelStatus, an int convStarted and a background Texture.
 */
using UnityEngine;

public class DialogChanger : MonoBehaviour
{
	public LevelStatus levelStatus;

	public int convStarted;

	public Texture background;
}
