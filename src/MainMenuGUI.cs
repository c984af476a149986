using UnityEngine;

/// <summary>
/// Marks the menu camera's GUI; LevelBox switches it off when a level starts loading.
/// </summary>
public class MainMenuGUI : MonoBehaviour {
}
