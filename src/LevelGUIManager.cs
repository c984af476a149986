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

	void Awake()
	{
		Instance = this;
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
			if((button(LABELS[i]) || pressed(e, KEYS[i])) && powerIsEnable((BatPowerDynamic)i))
			{
				if(isStatic)
					VampGirl.selectedStaticPower = (BatPowerStatic)i;
				else
					VampGirl.selectedDynamicPower = (BatPowerDynamic)i;
			}
		}
		if(isStatic && button("Start"))
			LevelEventManager.TriggerGameDynamicStart();
		if(button("Menu"))
		{
			Time.timeScale = 0;
			GUIStatus = GUIStatus.Menu;
			LevelEventManager.TriggerPause();
		}
		// Item slot i holds the i-th kind of item picked up.
		for(int i = 0; i < 2 && i < Inventory.AvailableItems.Count; i++)
		{
			Inventory.Items item = (Inventory.Items)Inventory.AvailableItems[i];
			if(button(item + " x" + Inventory.GetItemAmount(item)) || pressed(e, KEYS[4 + i]))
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

	// Buttons stack down the screen: at the left in the HUD, in the middle on the other screens.
	protected bool button(string text)
	{
		float x = GUIStatus == GUIStatus.HUD ? 0.02f * Screen.width : (Screen.width - BUT_WID * Screen.height) / 2;
		return GUI.Button(new Rect(x, (0.2f + 0.1f * row++) * Screen.height, BUT_WID * Screen.height, BUT_HEI * Screen.height), text);
	}
}
