/*
 * These tests play a level scene through the HUD and menus of LevelGUIManager the way a player
 * would, then check the level status, the saved progress and the loaded scene. Level resets static
 * game state and registers Build for the level and for the scene after it. It then loads the level
 * and usually clicks through the opening dialog with Talk. Build creates the camera that holds the
 * GUI manager, the managers, the dialog rig and the player, and stores gui and girl for the tests
 * to read. Every reload runs Build again, so these two fields always point at the newest scene.
 * Thing, Item and Touch stand in for level objects and the contacts the engine would report.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelHudTests : SceneTest
{
	/// <summary>
	/// Build reassigns this on every scene load. After a restart or Next it refers to the new
	/// scene's manager, which RestartReloadsTheLevelAsARestart checks with NotSame.
	/// </summary>
	LevelGUIManager gui;
	VampGirl girl;

	// The menu scene writes the default keys: Power0..3 = Q W E R, Item0..1 = Alpha1 Alpha2.
	static void Keys()
	{
		// Scene 0 holds only an Initializer here. The key defaults it writes stay in PlayerPrefs
		// for the level loaded afterwards.
		Load(0, () => Engine.Make("Initializer", typeof(Initializer)));
	}

	// Loads level scene index; the next one is the same level, scene 0 the (empty) menu.
	// Loads level scene index; its start dialog, if any, is clicked through unless talk.
	void Level(int index, int levels = 100, bool talk = false)
	{
		// The levels argument sets the build's scene count. TheLastLevelOfADemoEndsOnTheDemoScreen
		// passes 2, so level 1 is the last playable scene.
		Application.levelCount = levels;
		// Static state outlives scenes, so the inventory, the restart flag, the chosen chapter and
		// both selected powers are reset before each load.
		Inventory.resetInv();
		GlobalVariables.wasRestart = false;
		GlobalVariables.lastSelectedCh = 0;
		VampGirl.selectedStaticPower = BatPowerStatic.BAT_POWER;
		VampGirl.selectedDynamicPower = BatPowerDynamic.BAT_POWER;
		// Scene 0 is registered empty, so exits to the menu build nothing. Scene index + 1 also
		// uses Build, so Next and Skip land in a working level.
		Engine.RegisterScene(0, () => { });
		Engine.RegisterScene(index + 1, Build);
		Load(index, Build);
		if (!talk) Talk();
	}

	void Talk()
	{
		// Space is pressed at most 20 times and stops as soon as the GUI leaves Dialogs. With no
		// dialog open the loop ends at once, and the cap bounds a dialog that stays open.
		for (int i = 0; i < 20 && gui.GUIStatus == GUIStatus.Dialogs; i++) Engine.PressKey(KeyCode.Space);
	}

	void Build()
	{
		// The GUI manager lives on the camera. The MainCamera tag lets Camera.main find it.
		GameObject cam = Engine.Make("Main Camera", typeof(Camera), typeof(LevelGUIManager));
		cam.tag = "MainCamera";
		gui = cam.GetComponent<LevelGUIManager>();
		Engine.Make("LevelManager", typeof(LevelManager));
		Engine.Make("DataManager", typeof(DataManager)).tag = "dataManager";
		Engine.Make("GameVariables", typeof(GameVariables));
		// Each Audio gets a clip array of a set length with empty entries: 2 here, 1 for the
		// dialog and 7 for the player.
		Engine.Make("PackManager", typeof(PackManager), typeof(Audio)).GetComponent<Audio>().clipArray = new AudioClip[2];
		GameObject d = Engine.Make("DialogManager", typeof(Renderer), typeof(AudioSource), typeof(Audio), typeof(DialogManager));
		d.GetComponent<Audio>().clipArray = new AudioClip[1];
		d.GetComponent<Audio>().source = d.GetComponent<AudioSource>();
		DialogManager dm = d.GetComponent<DialogManager>();
		dm.lol = Engine.Make("Text", typeof(GUIText)).GetComponent<GUIText>();
		dm.leftNameGT = Engine.Make("LeftName", typeof(GUIText)).GetComponent<GUIText>();
		dm.centerNameGT = Engine.Make("CenterName", typeof(GUIText)).GetComponent<GUIText>();
		dm.rightNameGT = Engine.Make("RightName", typeof(GUIText)).GetComponent<GUIText>();
		// Each name plate has a child called "Name" that carries the TextMesh the DialogManager
		// writes to.
		dm.leftName = Child(Engine.Make("LeftPlate", typeof(Renderer)), "Name", typeof(Renderer), typeof(TextMesh)).GetComponent<TextMesh>();
		dm.centerName = Child(Engine.Make("CenterPlate", typeof(Renderer)), "Name", typeof(Renderer), typeof(TextMesh)).GetComponent<TextMesh>();
		dm.rightName = Child(Engine.Make("RightPlate", typeof(Renderer)), "Name", typeof(Renderer), typeof(TextMesh)).GetComponent<TextMesh>();
		dm.fadeBackground = Engine.Make("Fade", typeof(Renderer)).transform;
		GameObject p = Engine.Make("VampGirl", typeof(Renderer), typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(Audio), typeof(VampGirl), typeof(LaunchManager));
		p.tag = "Player";
		// A kinematic body is not moved by physics, so her position changes only through game
		// code. The x checks in the tests rely on this.
		p.rigidbody.isKinematic = true;
		p.GetComponent<Audio>().clipArray = new AudioClip[7];
		p.GetComponent<LaunchManager>().ball = Engine.Prefab("Ball").transform;
		p.GetComponent<LaunchManager>().aimRing = Engine.Prefab("AimRing").transform;
		Child(p, "SunblockEffectParticles");
		Child(p, "MagicSmoke", typeof(Renderer), typeof(MagicSmoke));
		Child(p, "Emote", typeof(Renderer), typeof(EmoteManager)).GetComponent<EmoteManager>().emotesTex = new Texture[5];
		girl = p.GetComponent<VampGirl>();
	}

	static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		GameObject c = Engine.Make(name, types);
		c.transform.parent = parent.transform;
		return c;
	}

	/// <summary>
	/// Makes a tagged object and adds a BoxCollider after the listed components. Touch passes the
	/// returned collider to her.
	/// </summary>
	static Collider Thing(string name, string tag, params Type[] types)
	{
		GameObject g = Engine.Make(name, types);
		g.tag = tag;
		return g.AddComponent<BoxCollider>();
	}

	/// <summary>
	/// Makes a pickup tagged pickupitem with a "Window" child holding an ItemTrigger. It then runs
	/// one 30 fps frame, so the item's components have run before she touches it.
	/// </summary>
	static Collider Item(string name)
	{
		Collider c = Thing(name, "pickupitem", typeof(Renderer), typeof(PickUpItems));
		Child(c.gameObject, "Window", typeof(ItemTrigger));
		Engine.Frame(1f / 30f);
		return c;
	}

	// The message the engine sends when she walks into it.
	void Touch(Collider c) { Engine.Call(girl, "OnTriggerEnter", c); }

	/// <summary>
	/// Starts the run and touches sunlight. Talk clears any dialog the fail opens, and the 1.1 s
	/// wait matches the delay every fail check in this class allows before the end screen.
	/// </summary>
	void RunAndBurn()
	{
		Engine.ClickButton("Start");
		Touch(Thing("Light", "light"));
		Engine.Frame(1f / 30f);
		Talk();
		Engine.Seconds(1.1f);
	}

	[Fact]
	public void StartButtonStartsTheRun()
	{
		// Before Start the level is GameStatic. Start switches it to GameDynamic, hides the Start
		// button, and within 5 s moves her right of x = 0.
		Level(1);
		Assert.Equal(LevelStatus.GameStatic, LevelEventManager.LevelStatus);
		Assert.True(Engine.ClickButton("Start"));
		Assert.Equal(LevelStatus.GameDynamic, LevelEventManager.LevelStatus);
		Engine.Seconds(5);
		Assert.True(girl.transform.position.x > 0);
		Assert.False(Engine.Shows("Start"));
	}

	[Fact]
	public void ADialogBlocksTheLevelAndAClickOrKeyMovesItOn()
	{
		// With talk: true the opening dialog stays open and blocks the GUI.
		Level(1, talk: true);
		Assert.Equal(GUIStatus.Dialogs, gui.GUIStatus);
		Assert.True(gui.GUIBlock);
		Assert.False(Engine.Shows("Start"));
		// Two clicks and two Space presses, then one more click, make five advances and the dialog
		// is still open. The sixth, a Space press, reaches the HUD, so clicks and Space count
		// alike.
		for (int i = 0; i < 2; i++) { Engine.Click(Vector2.zero); Engine.PressKey(KeyCode.Space); }
		Engine.Click(Vector2.zero);
		Assert.Equal(GUIStatus.Dialogs, gui.GUIStatus);
		Engine.PressKey(KeyCode.Space);
		Assert.Equal(GUIStatus.HUD, gui.GUIStatus);
		Assert.False(gui.GUIBlock);
		Assert.True(Engine.Shows("Start"));
	}

	[Fact]
	public void FailOffersTheCheckpointAndTheRunGoesOn()
	{
		// On level 4 the checkpoint prompt reports 20 left. No cancels without spending one. Yes
		// saves checkpoint 1 for level 4, spends one of CHECK_START, and restarts the run from x =
		// 0 in GameDynamic.
		Level(4);
		Engine.ClickButton("Start");
		Engine.Seconds(5);
		Touch(Thing("Light", "light"));
		Engine.Seconds(1.1f);
		Assert.True(Engine.Shows("Level failed"));
		Assert.True(Engine.ClickButton("Checkpoint"));
		Assert.True(Engine.Shows("Use a checkpoint? 20 left"));
		Engine.ClickButton("No");
		Engine.ClickButton("Checkpoint");
		Engine.ClickButton("Yes");
		Assert.Equal(1, DataManager.Instance.getCheckpoint(4));
		Assert.Equal(DataConst.CHECK_START - 1, DataManager.Instance.availableCheck());
		Assert.Equal(GUIStatus.HUD, gui.GUIStatus);
		Assert.Equal(LevelStatus.GameDynamic, LevelEventManager.LevelStatus);
		Assert.Equal(0f, girl.transform.position.x);
		Engine.Seconds(5);
		Assert.True(girl.transform.position.x > 0);
	}

	[Fact]
	public void WithNoCheckpointOrSkipLeftTheEndOffersRestartAndExit()
	{
		// Saves CHECK_START used checkpoints on levels 10 onward and fills every skip slot with
		// levels 50 and up. With neither left, the fail screen offers only Restart and Exit.
		for(int i = 0; i < DataConst.CHECK_START; i++) PlayerPrefs.SetInt(DataConst.TAG_CHECKPOINT + (i + 10), 1);
		for(int i = 0; i < DataConst.SKIP_SIZE; i++) PlayerPrefs.SetInt(DataConst.TAG_SKIP + i, 50 + i);
		Level(4);
		RunAndBurn();
		Assert.True(Engine.Shows("Level failed"));
		Assert.False(Engine.Shows("Checkpoint"));
		Assert.False(Engine.Shows("Skip"));
		Assert.True(Engine.Shows("Restart") && Engine.Shows("Exit"));
	}

	[Fact]
	public void RestartReloadsTheLevelAsARestart()
	{
		Level(1);
		int fails = 0;
		// The handler counts OnLevelFail. Across the tutorial fail, the restart and the second
		// fail, the test expects exactly one call.
		LevelEventManager.OnLevelFail += () => fails++;
		RunAndBurn();
		// Level 1 is a tutorial: its first fail opens the menu.
		Assert.Equal(GUIStatus.Menu, gui.GUIStatus);
		LevelGUIManager old = gui;
		Assert.True(Engine.ClickButton("Restart"));
		Assert.True(Engine.Shows("Loading..."));
		Assert.True(GlobalVariables.wasRestart);
		Assert.NotSame(old, gui);
		// One frame after the reload lets the new scene start. Its status is GameStatic again.
		Engine.Frame(1f / 30f);
		Assert.Equal(LevelStatus.GameStatic, LevelEventManager.LevelStatus);
		RunAndBurn();
		Assert.True(Engine.Shows("Level failed"));
		Assert.Equal(1, fails);
	}

	[Fact]
	public void PauseStopsTheRunUntilResume()
	{
		Level(1);
		Engine.ClickButton("Start");
		Engine.Seconds(4);
		// The Menu button pauses. Her x must not change over 2 s, and after Resume it must grow
		// within 1 s.
		Assert.True(Engine.ClickButton("Menu"));
		float x = girl.transform.position.x;
		Engine.Seconds(2);
		Assert.Equal(x, girl.transform.position.x);
		Assert.True(Engine.ClickButton("Resume"));
		Engine.Seconds(1);
		Assert.True(girl.transform.position.x > x);
	}

	[Fact]
	public void EndSavesTheGarlicAndNextLoadsTheFollowingLevel()
	{
		Level(1);
		Engine.ClickButton("Start");
		// One garlic is picked before the end. The save holds 1 + GARLIC_OFFSET for level 1, and
		// level 2 becomes available.
		Touch(Item("Garlic"));
		Touch(Thing("End", GamePreferences.LEVEL_END_TAG));
		Engine.Seconds(1.1f);
		Assert.True(Engine.Shows("Level complete! Garlic: 1"));
		Assert.Equal(1 + DataConst.GARLIC_OFFSET, DataManager.Instance.loadGarlic(1));
		Assert.True(DataManager.Instance.isLevelAval(2));
		// Next loads scene 2 as a normal load, not a restart, and a frame later it waits at
		// GameStatic with Start shown.
		Assert.True(Engine.ClickButton("Next"));
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(GlobalVariables.wasRestart);
		Engine.Frame(1f / 30f);
		Assert.Equal(LevelStatus.GameStatic, LevelEventManager.LevelStatus);
		Assert.True(Engine.Shows("Start"));
	}

	[Fact]
	public void NextFromAChaptersLastLevelOpensTheNextChapter()
	{
		Level(20);
		// Scene 0 is switched to the real menu, so the later exit builds the level grid that
		// MenuTests.Box reads.
		Engine.RegisterScene(0, Scenes.Menu);
		Engine.ClickButton("Start");
		Touch(Thing("End", GamePreferences.LEVEL_END_TAG));
		Engine.Seconds(1.1f);
		Engine.ClickButton("Next");
		Engine.Frame(1f / 30f);
		// Next from level 20 loads scene 21, and the HUD shows with no dialog in between.
		Assert.Equal(21, Application.loadedLevel);
		Assert.Equal(GUIStatus.HUD, gui.GUIStatus);
		Engine.ClickButton("Menu");
		Engine.ClickButton("Exit");
		Engine.ClickButton("Yes");
		Engine.Frame(1f / 30f);
		// Level 20 is done, level 40 is not.
		Assert.True(MenuTests.Locked(MenuTests.Box(20)));
	}

	[Fact]
	public void TheLastLevelOfADemoEndsOnTheDemoScreen()
	{
		// The build has only 2 scenes, so Next from level 1 shows the demo screen and stays on
		// scene 1.
		Level(1, 2);
		Engine.ClickButton("Start");
		Touch(Thing("End", GamePreferences.LEVEL_END_TAG));
		Engine.Seconds(1.1f);
		Engine.ClickButton("Next");
		Assert.True(Engine.Shows("The demo ends here"));
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ExitAsksThenOpensTheLevelGrid()
	{
		Level(1);
		Engine.ClickButton("Menu");
		Engine.ClickButton("Exit");
		// Exit asks first, and No returns to the pause menu with Resume.
		Assert.True(Engine.Shows("Exit to the menu?"));
		Engine.ClickButton("No");
		Assert.True(Engine.Shows("Resume"));
		Engine.ClickButton("Exit");
		// lasPosition is set to MENU beforehand, so the assert proves that Yes changes it to
		// LEVELSELECT. It also loads scene 0 and leaves Time.timeScale at 1.
		BackHelper.lasPosition = BackHelper.LastPosition.MENU;
		Engine.ClickButton("Yes");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(BackHelper.LastPosition.LEVELSELECT, BackHelper.lasPosition);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void SkipSavesTheNextLevelAndLoadsIt()
	{
		Level(4);
		Engine.ClickButton("Menu");
		Assert.True(Engine.ClickButton("Skip"));
		// On level 4 the prompt reports 2 skips. Yes loads scene 5, and the test expects
		// lvlIsSkiped(5) to be true.
		Assert.True(Engine.Shows("Skip this level? 2 skips left"));
		Engine.ClickButton("Yes");
		Assert.Equal(5, Application.loadedLevel);
		Assert.True(DataManager.Instance.lvlIsSkiped(5));
	}

	[Fact]
	public void PowerKeysAndButtonsChooseThePowerOfThePhase()
	{
		Keys();
		Level(1);
		// With the default keys, E picks illusion in the static phase. After Start, R picks
		// teleport, and the Bat button resets only the dynamic choice.
		Engine.PressKey(KeyCode.E);
		Assert.Equal(BatPowerStatic.ILLUSION_POWER, VampGirl.selectedStaticPower);
		Engine.ClickButton("Start");
		Engine.PressKey(KeyCode.R);
		Assert.Equal(BatPowerDynamic.TELEPORT_POWER, VampGirl.selectedDynamicPower);
		Engine.ClickButton("Bat");
		Assert.Equal(BatPowerDynamic.BAT_POWER, VampGirl.selectedDynamicPower);
		Assert.Equal(BatPowerStatic.ILLUSION_POWER, VampGirl.selectedStaticPower);
	}

	[Fact]
	public void APowerInCooldownCannotBeChosen()
	{
		Keys();
		Level(1);
		Engine.ClickButton("Start");
		// Transformation is put into cooldown, so W (Power1) is ignored until COOLTIME[1] seconds
		// have passed.
		gui.setCooldown(BatPowerDynamic.TRANSFORMATION_POWER);
		Engine.PressKey(KeyCode.W);
		Assert.Equal(BatPowerDynamic.BAT_POWER, VampGirl.selectedDynamicPower);
		Engine.Seconds(LevelGUIManager.COOLTIME[1]);
		Engine.PressKey(KeyCode.W);
		Assert.Equal(BatPowerDynamic.TRANSFORMATION_POWER, VampGirl.selectedDynamicPower);
	}

	[Fact]
	public void ItemKeysAndButtonsUseTheItemsHeld()
	{
		Keys();
		Level(4);
		Engine.ClickButton("Start");
		// Alpha1 is pressed once while the inventory is empty. After both pickups it uses the sun
		// block, which turns on her particles and leaves 0.
		Engine.PressKey(KeyCode.Alpha1);
		Touch(Item("SunBlock"));
		Touch(Item("Grenade"));
		Engine.PressKey(KeyCode.Alpha1);
		Assert.True(girl.transform.Find("SunblockEffectParticles").gameObject.active);
		Assert.Equal(0, Inventory.GetItemAmount(Inventory.Items.SunBlock));
		// The grenade button's label carries its count. Pressing it enters Launch, sets
		// grenadeBlock, and removes the button once none are left.
		Assert.True(Engine.ClickButton("Grenade x1"));
		Assert.Equal(GUIStatus.Launch, gui.GUIStatus);
		Assert.True(GameVariables.Instance.grenadeBlock);
		Assert.Equal(0, Inventory.GetItemAmount(Inventory.Items.Grenade));
		Assert.False(Engine.Shows("Grenade"));
		// The sun block shields her from the light; a trap while she aims still ends the run.
		Touch(Thing("Light", "light"));
		Engine.Seconds(1.1f);
		Assert.False(Engine.Shows("Level failed"));
		Touch(Thing("traptrig", "Untagged"));
		Engine.Seconds(1.1f);
		Assert.True(Engine.Shows("Level failed"));
	}

	[Fact]
	public void RebindSavesTheNextKeyPressed()
	{
		Keys();
		Level(1);
		Engine.ClickButton("Menu");
		Engine.ClickButton("Keys");
		Assert.True(Engine.ClickButton("Illusion: E"));
		Assert.True(Engine.Shows("Press a key"));
		Engine.PressKey(KeyCode.I);
		Assert.Equal("I", PlayerPrefs.GetString("Power2"));
		Engine.ClickButton("Back");
		Engine.ClickButton("Resume");
		Engine.PressKey(KeyCode.I);
		Assert.Equal(BatPowerStatic.ILLUSION_POWER, VampGirl.selectedStaticPower);
	}
}
