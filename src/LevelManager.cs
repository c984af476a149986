/*
 * Frees unused assets, then signals level start when the scene starts.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	
	private void Start()
	{
		Resources.UnloadUnusedAssets();

		LevelEventManager.TriggerLevelStart();
	}
}
