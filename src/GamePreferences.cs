using UnityEngine;

/// <summary>
/// Class with all the game parameters, tagNames and constants which can be used before generation motor.
/// Essentials staff.
/// </summary>
public static class GamePreferences
{
	// One of the most important variables in the game.
	// Size of the finger, which figuring out depending from actual screen width and height.
	public const float FINGER_SIZE = 0.1f;
	// Z position of the manuplators. All manipulable objects are blocking by then.
	public const float Z_MANIPULATORS_POSITION = 1.0f;
	// Z positions of lights.
	public const float Z_LIGHT_POSITION = -2.1f;
	/// <summary>
	/// Lights are at -2.1 on z, while their rays sit behind the play plane at 1.1.
	/// </summary>
	public const float Z_LIGHT_RAY_POSITION = 1.1f;
	public const float LIGHT_HEIGHT = 0.1f;
	// Z position, showing far user actualy located from invisible ground.
	public const float INVISIBLE_Z_DISTANS = -14.0f;
	// This z position showed far bat must be for Bat-band level to be visible.
	public const float BAT_BAND_Z_POSITION = 1.05f;
	// Showing far the texture must be turned above given platform.
	public const float BAT_ON_ENEMY_POS = 0.01f;
	// Z position where user will play.
	// User mustn't manipulate on backgorund etc. Manipulable objects might change this variable but NOT RECOMENDED.
	public const float VAMP_Z_POSITION = 0.0f;
	// Z position of the background. All level parts will be spreaded in region between background and user's z position.
	public const float BACKGROUND_Z_POS = 12.0f;

	// Vampire Girl cathegory.
#region VampireGirlSection
	public const string PLAYER_TAG = "Player";
#endregion

	// Bat and dynamic effects
#region BatSecton
	// Duration of the bat power, that will be controlling by player.
	public const float BAT_DYNAMIC_POWER_BAT_DURATION = .0f;
	/// <summary>
	/// Only the time power has a nonzero duration here; the others are 0.
	/// </summary>
	public const float BAT_DYNAMIC_POWER_TIME_DURATION = 5.0f;
	// Tornado power.
	public const float BAT_DYNAMIC_POWER_WIND_FORCE = .0f;
	public const float BAT_DYNAMIC_POWER_SPIDER_DURATION = .0f;
#endregion

	// Camera
#region CameraSection
	public const float CAMERA_Z_NORMAL_POSITION = -10.0f;
	/// <summary>
	/// Camera response tuning for touch and drag; the margins are the part of the view the target
	/// may move in before the camera follows.
	/// </summary>
	public const float CAMERA_TOUCH_FORCE = 6.0f;
	public const float CAMERA_DRAG_FORCE = 2.0f;
	public const float CAMERA_DYNAMIC_SMOOTH_DAMP_MOVEMENT_SPEED = 0.9f;
	public const float CAMERA_DYNAMIC_MARGIN_HORIZONTAL = 0.5f;
	public const float CAMERA_DYNAMIC_MARGIN_VERTICAL = 0.4f;
	public const float CAMERA_ZOOM_FACTOR_SCALAR = 1000.0f;
	public const string CAMERA_BOUNDARY_BOTTOM_NAME = "BottomBoundary";
	public const string CAMERA_BOUNDARY_LEFT_NAME = "LeftBoundary";
	public const string CAMERA_BOUNDARY_RIGHT_NAME = "RightBoundary";
	public const string CAMERA_BOUNDARY_TOP_NAME = "TopBoundary";
	public const string SMOKE_NAME = "Smoke(Clone)";
	public const string CAMERA_BACKGROUND_TAG = "camerabackground";
#endregion


	// Tags & levels & layers etc.
#region TagsAndLevelsStuff
	public static string LEVEL_START_TAG = "levelstart";
	public static string LEVEL_END_TAG = "levelend";
	// unpass
	public const string UNPASS_GROUND_TAG = "unpass";
	// ignoreitem
	public const string IGNORE_ITEM_TAG = "ignoreitem";
	// arrow
	public const string ARROW_TAG = "arrow";
	// elevatorarrow
	public const string ELE_ARROW_TAG = "elevatorarrow";
	/// <summary>
	/// The origin, as a readonly static because a Vector3 cannot be const.
	/// </summary>
	public static readonly Vector3 layerPosition = new Vector3(.0f, .0f, .0f);
	// StairsTrigger
	public const string STAIRS_TRIG_TAG = "stairstrigger";
	// Trap
	public const string TRAP_TAG = "trap";
	public const string TRAP_NAME = "traptrig";
	// EnemyBait
	public const string ENEMY_BAIT = "enemybait";
	//Finger
	public const string FINGER_TAG = "finger";
	//light
	public const string LIGHT_TAG = "light";
#endregion
	// Important properties.
#region ImportantPropertiesSection
	/// <summary>
	/// Camera smooth buffer to determine the critical distans between actual destionatuib 
	/// </summary>
	public const float CAMERA_DYNAMIC_DIFFERENCE_EPSILON = 0.1f;

	/// <summary>
	/// Reaction buffer global offset. This constant specify how much reaction indexes will be left empty after or before specified index.
	/// Пример 1 [1][2][3][4][5]
	/// </summary>
	public const int REACTION_BUFFER_OFFSET = 4;

	// manipulableObject
	public const string MANIPULABLE_OBJECT_TAG = "manipulableObject";
	
	// MainCamera
	public const string MAIN_CAMERA_TAG = "MainCamera";

	// pickupitem
	public const string PICKUP_ITEMS_TAG = "pickupitem";

	// interactiveObject
	public const string INTERACTIVE_OBJECT_TAG = "interactiveObject";

	// window
	public const string WINDOW_OBJECT_TAG = "window";

	// witch attack
	public const string ENEMY_TAG = "enemy";

	// gamevariables
	public const string GAME_VAR_TAG = "gamevariables";

	// stairsArrow
	public const string STAIRS_TAG = "stairs";

	// elevatorArrow
	public const string ELEVATOR_TAG = "elevator";
	
	// absorber
	public const string ABSORBER_TAG = "absorber";

	// enemyPunch
	public const string ENE_PUNCH_TAG = "enemyPunch";
	

	// witcher bait name
	public const string WITCHER_BAIT_NAME = "WitcherBait";

	// Manipulation box modifiers
	/// <summary>
	/// Margin in the horizontal direction .
	/// </summary>
	public const float MANIPULATION_BOX_HORIZONTAL_MOVE_MARGIN = 0.01f;
	public const float STAIRS_ANGLE = 30.0f;
	#endregion

	#region LayersSection
	/// <summary>
	/// Layer 10 matches the 1 &lt;&lt; 10 masks and layer checks used by Sensor and Witcher.
	/// </summary>
	public const int GROUND_LAYER = 10;
	/// <summary>
	/// Layers 11 and 12 must match the project's layer settings.
	/// </summary>
	public const int RAYIGNORE_LAYER = 11;
	public const int ENEMY_DESTROYER_LAYER = 12;
	#endregion

	// itemsStuff
	public const float GROUND_WIDTH = 0.13f;
	/// <summary>
	/// Names objects are looked up by, so renaming them in a scene breaks the lookup.
	/// </summary>
	public const string ENEMY_POINT_NAME = "EnemyPoint";
	public const string COIN_BAG_NAME = "BagCoin";

	public const string DATA_MANAGER_TAG = "dataManager";
	//dialogmanager
	public const string DIALOGS_TAG = "dialogmanager";
	/// <summary>
	/// Duration between switching a wheel.
	/// </summary>
	public const float ELEVATOR_WHEEL_COOLDOWN = 3.0f;
	/// <summary>
	/// Upper bound for camera zoom.
	/// </summary>
	public const float MAX_ZOOM = 3.0f;
}
