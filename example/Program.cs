/*
 * Plays a scripted session against the game and prints what happens. It builds the scenes and
 * loads the menu, then waits out the title countdown and presses Play, the first chapter and two
 * level tiles. It clicks through level 1's opening dialog, walks the girl over the garlic to the
 * level end and exits to the menu. The steps must run in this order, since each press acts on the
 * board the camera reached in the step before. Main returns 0 for a passing run and 1 otherwise.
 */
using System;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would: loads scene 0 and plays a short session through the menu.
/// </summary>
public static class Program
{
	const float DT = 1f / 30f;

	static void Step(string s) { Console.WriteLine("== " + s); }

	static string Board()
	{
		Vector3 c = Camera.main.transform.position;
		foreach (string tag in new[] { "titleboard", "pctitleboard", "mapboard", "levelsboard", "settingboard", "creditboard", "demoboard" })
		{
			GameObject b = GameObject.FindWithTag(tag);
			// Exact float equality: a board counts only when the camera sits on its x and y, so
			// while the camera moves between boards none matches. Tags are tried in order and the
			// first match wins.
			if (b != null && b.transform.position.x == c.x && b.transform.position.y == c.y) return tag;
		}
		// Between boards, the camera's raw x and y are printed instead.
		return "(" + c.x + ", " + c.y + ")";
	}

	public static int Main()
	{
		Engine.Reset();
		// The screen size sets the camera aspect that Host.Press uses to turn a button's world
		// position into a mouse position.
		Screen.width = 1280; Screen.height = 720;
		Scenes.Register();
		Step("Scene 0 loads");
		Engine.LoadScene(0);
		Engine.Frame(DT);
		Console.WriteLine("First-run settings: SFX_VOL " + PlayerPrefs.GetFloat("SFX_VOL") + ", Music_VOL " + PlayerPrefs.GetFloat("Music_VOL")
			+ ", language " + PlayerPrefs.GetString("language") + ", DIAL_SPEED " + PlayerPrefs.GetFloat("DIAL_SPEED")
			+ ", VSync " + PlayerPrefs.GetInt("VSync") + ", powers " + PlayerPrefs.GetString("Power0") + PlayerPrefs.GetString("Power1")
			+ PlayerPrefs.GetString("Power2") + PlayerPrefs.GetString("Power3") + ", items " + PlayerPrefs.GetString("Item0") + " " + PlayerPrefs.GetString("Item1"));
		Console.WriteLine("Checkpoints left: " + GameObject.FindWithTag("checkpointInfo").GetComponent<TextMesh>().text
			+ ", garlic: " + GameObject.FindWithTag("garlicInfo").GetComponent<TextMesh>().text);

		Step("Title countdown");
		Console.WriteLine("Camera on " + Board());
		Engine.Seconds(2f, DT);
		Console.WriteLine("after 2 s: camera on " + Board());
		Engine.Seconds(1.2f, DT);
		Console.WriteLine("after 3 s: camera on " + Board() + ", music " + (GameObject.Find("Music").audio.isPlaying ? "playing" : "silent"));

		Step("Play");
		// Host.Visible returns only a button less than 8 units across and 6 up or down from the
		// camera, so a same-named object on another board is never pressed.
		Host.Press(Host.Visible("ButtonPlay"));
		Console.WriteLine("Camera on " + Board());

		Step("Chapter 1 (index 0)");
		Host.Press(Host.Visible("ButtonChapter"));
		Console.WriteLine("Camera on " + Board());
		Transform grid = GameObject.FindWithTag("levelsmanager").transform;
		PrintGrid(grid);

		// Level 2 is pressed before level 1, and the loaded scene is printed after each press, so
		// the output shows what the press on the second tile did.
		Step("Level 2 pressed");
		Host.Press(Level(grid, 2));
		Console.WriteLine("Loaded scene " + Application.loadedLevel);

		Step("Level 1 pressed");
		Host.Press(Level(grid, 1));
		Console.WriteLine("Loaded scene " + Application.loadedLevel);
		Engine.Frame(DT);

		Step("Level 1: the start dialog");
		DialogManager dm = DialogManager.Instance;
		LevelGUIManager hud = LevelGUIManager.Instance;
		Console.WriteLine("HUD screen: " + hud.GUIStatus);
		string last = "", printed = null;
		// At most 900 frames, which is 30 s at DT; the loop also ends as soon as the HUD leaves
		// its Dialogs screen.
		for (int i = 0, still = 0; i < 900 && hud.GUIStatus == GUIStatus.Dialogs; i++)
		{
			Engine.Frame(DT);
			// still counts frames in a row with unchanged text; any change, such as one more typed
			// letter, resets it to 0.
			still = dm.lol.text == last ? still + 1 : 0;
			last = dm.lol.text;
			// A statement typed out in full: show it, then click on to the next.
			if (still == 10 && last.Length > 0 && last != printed)
			{
				// Only the frame where still reaches exactly 10 acts, a third of a second
				// unchanged. printed keeps a statement that stays on screen after its click from
				// being clicked again.
				printed = last;
				Console.WriteLine("  \"" + last.Replace("\n", " ") + "\"  (click)");
				Engine.Click(Vector2.zero);
			}
		}
		Console.WriteLine("HUD screen: " + hud.GUIStatus);

		Step("Start the run");
		Engine.ClickButton("Start");
		Console.WriteLine("Level status: " + LevelEventManager.LevelStatus);
		VampGirl girl = VampGirl.Instance;
		Walk(girl, GameObject.Find("Garlic"));
		Console.WriteLine("Garlic picked: " + girl.garlicCount);
		Walk(girl, GameObject.FindWithTag(GamePreferences.LEVEL_END_TAG));
		Console.WriteLine("Level status: " + LevelEventManager.LevelStatus);
		// 1.2 s outlasts LevelGUIManager's 1 s END_WAIT, so the End screen is up and, on a
		// completed level, the garlic has been saved.
		Engine.Seconds(1.2f, DT);
		Console.WriteLine("End screen: " + string.Join(" | ", Engine.Shown.ConvertAll(g => g.Text)));
		Console.WriteLine("Saved garlic of level 1: " + PlayerPrefs.GetInt("numberofgarlic0"));

		Step("Exit to the menu");
		// Exit on the End screen opens the ask window; Yes then goes through toMenu, which loads
		// scene 0 with the menu set to reopen the level grid.
		Engine.ClickButton("Exit");
		Console.WriteLine(string.Join(" | ", Engine.Shown.ConvertAll(g => g.Text)));
		Engine.ClickButton("Yes");
		Engine.Frames(2, DT);
		Console.WriteLine("Loaded scene " + Application.loadedLevel + ", camera on " + Board());
		// The reload built new objects, so the grid is looked up again.
		grid = GameObject.FindWithTag("levelsmanager").transform;
		PrintGrid(grid);
		foreach (Exception e in Engine.Exceptions) Console.WriteLine("Game exception: " + e);
		// Returns 0 only when scene 0 is loaded, level 1's saved garlic reads 2 and the game threw
		// nothing; otherwise it returns 1.
		return Application.loadedLevel == 0 && PlayerPrefs.GetInt("numberofgarlic0") == 2 && Engine.Exceptions.Count == 0 ? 0 : 1;
	}

	/// <summary>Runs frames while she walks; when she reaches the object, sends the engine's trigger message.</summary>
	static void Walk(VampGirl girl, GameObject to)
	{
		// Stops when her x reaches the target's x or after 600 frames (20 s); the trigger below is
		// sent either way.
		for (int i = 0; i < 600 && girl.transform.position.x < to.transform.position.x; i++) Engine.Frame(DT);
		Console.WriteLine("She reached " + to.name + " at x " + girl.transform.position.x.ToString("0.00") + ", t " + Time.timeSinceLevelLoad.ToString("0.0") + " s");
		girl.SendMessage("OnTriggerEnter", to.collider);
	}

	/// <summary>Prints the first tiles of the grid: locked, or open with its label and whether it is done.</summary>
	static void PrintGrid(Transform grid)
	{
		foreach (Transform box in grid)
		{
			LevelBox lb = box.GetComponent<LevelBox>();
			// Only tiles numbered 3 or less are printed.
			if (lb.Nr > 3) continue;
			bool locked = false, done = false;
			foreach (Transform c in box)
			{
				// A tile's state comes from its children's textures. "lock" is LevelBoxPrefab's
				// lockTex, and names starting with "garlic" are its passedTex.
				Texture t = c.renderer != null ? c.renderer.material.mainTexture : null;
				if (t != null && t.name == "lock") locked = true;
				if (t != null && t.name.StartsWith("garlic")) done = true;
			}
			// The label is the first TextMesh found among the tile's children.
			Console.WriteLine("Level " + lb.Nr + ": " + (locked ? "locked" : "open, label " + box.GetComponentInChildren<TextMesh>().text + (done ? ", done" : "")));
		}
	}

	static GameObject Level(Transform grid, int nr)
	{
		// Returns null when no tile has that number.
		foreach (Transform box in grid) if (box.GetComponent<LevelBox>().Nr == nr) return box.gameObject;
		return null;
	}
}
