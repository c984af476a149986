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
			if (b != null && b.transform.position.x == c.x && b.transform.position.y == c.y) return tag;
		}
		return "(" + c.x + ", " + c.y + ")";
	}

	public static int Main()
	{
		Engine.Reset();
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
		Host.Press(Host.Visible("ButtonPlay"));
		Console.WriteLine("Camera on " + Board());

		Step("Chapter 1 (index 0)");
		Host.Press(Host.Visible("ButtonChapter"));
		Console.WriteLine("Camera on " + Board());
		Transform grid = GameObject.FindWithTag("levelsmanager").transform;
		foreach (Transform box in grid)
		{
			LevelBox lb = box.GetComponent<LevelBox>();
			if (lb.Nr > 3) continue;
			bool locked = false;
			foreach (Transform c in box) if (c.renderer != null && c.renderer.material.mainTexture != null && c.renderer.material.mainTexture.name == "lock") locked = true;
			Console.WriteLine("Level " + lb.Nr + ": " + (locked ? "locked" : "open, label " + box.GetComponentInChildren<TextMesh>().text));
		}

		Step("Level 2 pressed");
		Host.Press(Level(grid, 2));
		Console.WriteLine("Loaded scene " + Application.loadedLevel);

		Step("Level 1 pressed");
		Host.Press(Level(grid, 1));
		Console.WriteLine("Loaded scene " + Application.loadedLevel);
		foreach (Exception e in Engine.Exceptions) Console.WriteLine("Game exception: " + e);
		return Application.loadedLevel == 1 && Engine.Exceptions.Count == 0 ? 0 : 1;
	}

	static GameObject Level(Transform grid, int nr)
	{
		foreach (Transform box in grid) if (box.GetComponent<LevelBox>().Nr == nr) return box.gameObject;
		return null;
	}
}
