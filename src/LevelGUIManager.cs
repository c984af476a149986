using UnityEngine;

/// <summary>
/// The level's HUD, on the main camera. coolTime counts each power's cooldown down to zero;
/// COOLTIME holds their full lengths, indexed by power. OnGUI draws the screen GUIStatus names.
/// </summary>
public class LevelGUIManager : MonoBehaviour {

	public static LevelGUIManager Instance;
	public static float[] COOLTIME = { 5f, 5f, 10f, 5f };
	public static int ILLUSION_CODE = (int)BatPowerDynamic.ILLUSION_POWER;

	/// <summary>
	/// The win or death animation plays this long before the end screen.
	/// </summary>
	private const float END_WAIT = 1f;
	private const float BUT_WID = 0.3f;
	private const float BUT_HEI = 0.08f;
	private const float HUD_WID = 0.12f;

	// Where the HUD's buttons and their pointer blockers are pinned, as fractions of the screen from its bottom-left.
	private static Vector2 POWER_SPOT = new Vector2(0.08f, 0.5f), START_SPOT = new Vector2(0.05f, 0.1f),
		MENU_SPOT = new Vector2(0.9f, 0.9f), ITEM_SPOT = new Vector2(0.5f, 0.1f);

	// The first four are the powers 0..3, the last two the item slots; KEYS are their saved keys.
	private static string[] LABELS = { "Bat", "Transformation", "Illusion", "Teleport", "Item 1", "Item 2" };
	private static string[] KEYS = { "Power0", "Power1", "Power2", "Power3", "Item0", "Item1" };

	public float[] coolTime = new float[4];
	public GUIStatus GUIStatus;
	public bool GUIBlock;

	private AskStatus askStatus;
	private float endBuf;
	private string rebindKey;
	private int row;
	// The pointer blockers under this camera, which hide themselves in their Awake.
	private GUIPowerBlocker[] powerBlockers;
	private GUIStartBlocker[] startBlockers;

	void Awake()
	{
		Instance = this;
		powerBlockers = gameObject.GetComponentsInChildren<GUIPowerBlocker>(true);
		startBlockers = gameObject.GetComponentsInChildren<GUIStartBlocker>(true);
	}

	void Update()
	{
		for(int i = 0; i < coolTime.Length; i++)
			if(coolTime[i] > 0) coolTime[i] -= Time.deltaTime;

		// A fail or a completion is answered from the HUD (or aiming), so any dialog on it is shown first.
		if((GUIStatus == GUIStatus.HUD || GUIStatus == GUIStatus.Launch)
		   && (LevelEventManager.LevelStatus == LevelStatus.Complete || LevelEventManager.LevelStatus == LevelStatus.Failed))
		{
			GUIStatus = GUIStatus.WaitEnd;
			endBuf = END_WAIT;
		}
		else if(GUIStatus == GUIStatus.WaitEnd && (endBuf -= Time.deltaTime) <= 0)
		{
			GUIStatus = GUIStatus.End;
			if(LevelEventManager.LevelStatus == LevelStatus.Complete)
				DataManager.Instance.saveGarlic(Application.loadedLevel, VampGirl.Instance.garlicCount + DataConst.GARLIC_OFFSET);
		}
	}

	public void setCooldown(BatPowerDynamic power)
	{
		coolTime[(int)power] = COOLTIME[(int)power];
	}

	public bool powerIsEnable(BatPowerDynamic power)
	{
		return coolTime[(int)power] <= 0;
	}

	void OnGUI()
	{
		Event e = Event.current;
		bool won = LevelEventManager.LevelStatus == LevelStatus.Complete;
		row = 0;
		GUI.skin.label.fontSize = Screen.height / 14;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		// The blockers stand in front of the power buttons and Start while the HUD draws them.
		foreach(GUIPowerBlocker b in powerBlockers)
			b.gameObject.SetActive(GUIStatus == GUIStatus.HUD);
		foreach(GUIStartBlocker b in startBlockers)
			b.gameObject.SetActive(GUIStatus == GUIStatus.HUD && LevelEventManager.LevelStatus == LevelStatus.GameStatic);
		switch(GUIStatus)
		{
			case GUIStatus.HUD:
				hud(e);
				break;
			case GUIStatus.Dialogs:
				// The level takes no clicks while a dialog shows; a click or a key moves it on.
				GUIBlock = true;
				if(e.type == EventType.MouseDown || e.type == EventType.KeyDown)
					DialogManager.Instance.tabSpam();
				break;
			case GUIStatus.Menu:
				if(button("Resume"))
				{
					Time.timeScale = 1;
					GUIStatus = GUIStatus.HUD;
					LevelEventManager.TriggerResume();
				}
				if(button("Restart"))
					loadLevel(Application.loadedLevel);
				if(DataManager.Instance.freeSkips() > 0 && button("Skip"))
					ask(AskStatus.MenuSkip);
				if(button("Keys"))
					GUIStatus = GUIStatus.Rebind;
				if(button("Exit"))
					ask(AskStatus.MenuEscape);
				break;
			case GUIStatus.End:
				label(won ? "Level complete! Garlic: " + VampGirl.Instance.garlicCount : "Level failed");
				if(won && button("Next"))
					next();
				if(!won && DataManager.Instance.availableCheck() > 0 && button("Checkpoint"))
					ask(AskStatus.Checkpoint);
				if(button("Restart"))
					loadLevel(Application.loadedLevel);
				if(!won && DataManager.Instance.freeSkips() > 0 && button("Skip"))
					ask(AskStatus.EndSkip);
				if(button("Exit"))
					ask(AskStatus.EndEscape);
				break;
			case GUIStatus.Ask:
				askWindow();
				break;
			case GUIStatus.Loading:
				label("Loading...");
				break;
			case GUIStatus.Demo:
				label("The demo ends here");
				if(button("Exit"))
					toMenu();
				break;
			case GUIStatus.Rebind:
				if(rebindKey != null)
				{
					label("Press a key");
					if(e.type == EventType.KeyDown && e.keyCode != KeyCode.None)
					{
						PlayerPrefs.SetString(rebindKey, e.keyCode.ToString());
						rebindKey = null;
					}
					break;
				}
				for(int i = 0; i < KEYS.Length; i++)
					if(button(LABELS[i] + ": " + PlayerPrefs.GetString(KEYS[i])))
						rebindKey = KEYS[i];
				if(button("Back"))
					GUIStatus = GUIStatus.Menu;
				break;
		}
	}

	protected void hud(Event e)
	{
		bool isStatic = LevelEventManager.LevelStatus == LevelStatus.GameStatic;
		// Power i is BatPowerStatic i in the static phase and BatPowerDynamic i in the dynamic one.
		for(int i = 0; i < 4; i++)
		{
			if((button(LABELS[i], POWER_SPOT, 0, i - 1.5f) || pressed(e, KEYS[i])) && powerIsEnable((BatPowerDynamic)i))
			{
				if(isStatic)
					VampGirl.selectedStaticPower = (BatPowerStatic)i;
				else
					VampGirl.selectedDynamicPower = (BatPowerDynamic)i;
			}
		}
		if(isStatic && button("Start", START_SPOT, 0, 0))
			LevelEventManager.TriggerGameDynamicStart();
		if(button("Menu", MENU_SPOT, 0, 0))
		{
			Time.timeScale = 0;
			GUIStatus = GUIStatus.Menu;
			LevelEventManager.TriggerPause();
		}
		// Item slot i holds the i-th kind of item picked up.
		for(int i = 0; i < 2 && i < Inventory.AvailableItems.Count; i++)
		{
			Inventory.Items item = (Inventory.Items)Inventory.AvailableItems[i];
			if(button(item + " x" + Inventory.GetItemAmount(item), ITEM_SPOT, i - 0.5f, 0) || pressed(e, KEYS[4 + i]))
				useItem(item);
		}
	}

	protected void useItem(Inventory.Items item)
	{
		switch(item)
		{
			case Inventory.Items.Grenade:
				// LaunchManager sets the HUD back once the grenade is thrown.
				GUIStatus = GUIStatus.Launch;
				VampGirl.Instance.GetComponent<LaunchManager>().onSelect();
				break;
			case Inventory.Items.SunBlock:
				VampGirl.Instance.useSunBlock();
				break;
			case Inventory.Items.Invisibility:
				VampGirl.Instance.useInvItem();
				break;
			default:
				return;
		}
		Inventory.RemoveItem(item);
	}

	protected void ask(AskStatus status)
	{
		askStatus = status;
		GUIStatus = GUIStatus.Ask;
	}

	protected void askWindow()
	{
		bool fromMenu = askStatus == AskStatus.MenuEscape || askStatus == AskStatus.MenuSkip;
		if(askStatus == AskStatus.Checkpoint)
			label("Use a checkpoint? " + DataManager.Instance.availableCheck() + " left");
		else if(askStatus == AskStatus.EndSkip || askStatus == AskStatus.MenuSkip)
			label("Skip this level? " + DataManager.Instance.freeSkips() + " skips left");
		else
			label("Exit to the menu?");

		if(button("Yes"))
		{
			switch(askStatus)
			{
				case AskStatus.Checkpoint:
					// The run goes on from where the dynamic phase started.
					DataManager.Instance.setCheckpoint(Application.loadedLevel);
					GUIStatus = GUIStatus.HUD;
					LevelEventManager.TriggerCheckpoint();
					LevelEventManager.TriggerGameDynamicStart();
					break;
				case AskStatus.EndSkip:
				case AskStatus.MenuSkip:
					DataManager.Instance.saveSkip(Application.loadedLevel + 1);
					next();
					break;
				default:
					toMenu();
					break;
			}
		}
		if(button("No"))
			GUIStatus = fromMenu ? GUIStatus.Menu : GUIStatus.End;
	}

	protected void next()
	{
		// A demo build ends on the Demo screen after its last level.
		if(Application.loadedLevel + 1 < Application.levelCount)
			loadLevel(Application.loadedLevel + 1);
		else
			GUIStatus = GUIStatus.Demo;
	}

	protected void toMenu()
	{
		// ButtonBack.Start then shows the level grid.
		BackHelper.lasPosition = BackHelper.LastPosition.LEVELSELECT;
		loadLevel(0);
	}

	protected void loadLevel(int level)
	{
		GlobalVariables.wasRestart = level == Application.loadedLevel;
		// The chapter of the level loaded (scene 20*chapter+n); the menu keeps the last one.
		if(level > 0)
			GlobalVariables.lastSelectedCh = (level - 1) / DataConst.CHAPTERS_SIZE;
		Time.timeScale = 1;
		// Handlers of this level's objects must not run in the next scene.
		LevelEventManager.TriggerLevelFinish();
		LevelEventManager.ClearEvents();
		GUIStatus = GUIStatus.Loading;
		Application.LoadLevelAsync(level);
	}

	protected bool pressed(Event e, string key)
	{
		return e.type == EventType.KeyDown && e.keyCode.ToString() == PlayerPrefs.GetString(key);
	}

	protected void label(string text)
	{
		GUI.Label(new Rect(0, 0.05f * Screen.height, Screen.width, 0.12f * Screen.height), text);
	}

	// Buttons stack down the middle of the screen.
	protected bool button(string text)
	{
		float x = (Screen.width - BUT_WID * Screen.height) / 2;
		return GUI.Button(new Rect(x, (0.2f + 0.1f * row++) * Screen.height, BUT_WID * Screen.height, BUT_HEI * Screen.height), text);
	}

	// A HUD button centred on its spot, moved by whole buttons across and down.
	protected bool button(string text, Vector2 spot, float across, float down)
	{
		float w = HUD_WID * Screen.height, h = BUT_HEI * Screen.height;
		return GUI.Button(new Rect(spot.x * Screen.width + (across - 0.5f) * w, (1 - spot.y) * Screen.height + (1.25f * down - 0.5f) * h, w, h), text);
	}
}
