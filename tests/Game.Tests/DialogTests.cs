/*
 * Builds a level scene laid out for dialogs: a HUD camera with LevelGUIManager, a PackManager with
 * music, a LevelManager, and a dialog board with left, center and right portraits, plates and name
 * texts, plus a separate fade background. It then steps through conversations with tabSpam and
 * checks typing, name highlights, background swaps, music blocking, the after-fail dialog and
 * language selection. Level resets static globals and level events before each load, so it must
 * run before dm, gui, pack or fade are used. A further test writes script bytes to a file for
 * DeserializationTest and checks what it logs.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class DialogTests : SceneTest
{
	const string Line1 = "Wake up, Mina. The sun has set and the castle is quiet at last.";
	DialogManager dm;
	LevelGUIManager gui;
	PackManager pack;
	Transform fade;
	Texture night = new Texture2D();

	/// <summary>
	/// The MeshRenderer is always added first, ahead of the extra types. With a null parent, the
	/// object stays at the root.
	/// </summary>
	static Renderer Part(string name, Transform parent, params System.Type[] more)
	{
		GameObject g = Engine.Make(name, more.Prepend(typeof(MeshRenderer)).ToArray());
		if (parent != null) g.transform.parent = parent;
		return g.renderer;
	}

	/// <summary>
	/// Gives the Audio component the requested number of fresh clips and uses the object's own
	/// AudioSource as its source.
	/// </summary>
	static Audio Sound(GameObject g, int clips)
	{
		Audio a = g.GetComponent<Audio>();
		a.clipArray = Enumerable.Range(0, clips).Select(i => new AudioClip()).ToArray();
		a.source = g.audio;
		return a;
	}

	// Level scene as its file holds it: the HUD camera, the music, the level start and the dialog board.
	void Level(int index, bool changer = false)
	{
		// These statics live across tests, so stale character, restart or event state from an
		// earlier test would leak into this scene.
		GlobalVariables.lastSelectedCh = 0;
		GlobalVariables.wasRestart = false;
		LevelEventManager.ClearEvents();
		Load(index, () =>
		{
			GameObject cam = Engine.Make("Main Camera", typeof(Camera), typeof(LevelGUIManager));
			cam.tag = "MainCamera";
			gui = cam.GetComponent<LevelGUIManager>();
			GameObject p = Engine.Make("PackManager", typeof(PackManager), typeof(Audio));
			Sound(p, 2);
			pack = p.GetComponent<PackManager>();
			pack.mp = new AudioClip();
			Engine.Make("LevelManager", typeof(LevelManager));
			GameObject d = Engine.Make("Dialog", typeof(MeshRenderer), typeof(AudioSource), typeof(Audio), typeof(DialogManager));
			d.tag = "dialogmanager";
			// The board starts at z = -22. The first test expects it at -8 while a dialog is open
			// and back at -22 once the dialog closes.
			d.transform.position = new Vector3(0, 0, -22);
			Sound(d, 1);
			dm = d.GetComponent<DialogManager>();
			foreach (string side in new[] { "Left", "Center", "Right" })
			{
				Part(side + "Character", d.transform);
				TextMesh name = Part(side + "Name", Part(side + "Plate", d.transform).transform, typeof(TextMesh)).GetComponent<TextMesh>();
				GUIText label = Engine.Make(side + "NameText", typeof(GUIText)).GetComponent<GUIText>();
				if (side == "Left") { dm.leftName = name; dm.leftNameGT = label; }
				if (side == "Center") { dm.centerName = name; dm.centerNameGT = label; }
				if (side == "Right") { dm.rightName = name; dm.rightNameGT = label; }
			}
			dm.lol = Engine.Make("DialogText", typeof(GUIText)).GetComponent<GUIText>();
			// The fade background is left unparented, outside the dialog board.
			fade = Part("DialogBackground", null).transform;
			// A grouping child with no renderer of its own; the fades pass over it.
			Engine.Make("Group").transform.parent = d.transform;
			dm.fadeBackground = fade;
			if (changer)
			{
				// The changer acts at the level's START status on conversation 2 and carries the
				// night texture that the test later expects on the fade and on the board.
				DialogChanger c = d.AddComponent<DialogChanger>();
				c.levelStatus = LevelStatus.START;
				c.convStarted = 2;
				c.background = night;
			}
		});
	}

	[Fact]
	public void Level1StartDialogTypesAdvancesSwapsBackgroundAndCloses()
	{
		// Speed 0 gives the timings checked below.
		PlayerPrefs.SetFloat("DIAL_SPEED", 0f);
		Level(1, true);
		gui.GUIBlock = true;
		Assert.Equal(GUIStatus.Dialogs, gui.GUIStatus);
		Assert.Equal(-8f, dm.transform.position.z);
		Assert.True(pack.blockMusic);
		// At speed 0 the portraits wait 2 s and fade in over 1 s, then the text types at 20 characters a second.
		Engine.Seconds(2.9f);
		Assert.Equal("", dm.lol.text ?? "");
		Engine.Seconds(1.1f);
		// By 4.0 s, typing has run about 1 s at 20 characters a second, so about 20 characters
		// show; the range allows 17 to 22 for frame rounding.
		Assert.InRange(dm.lol.text.Length, 17, 22);
		// The argument order checks that the typed text is a prefix of Line1.
		Assert.StartsWith(dm.lol.text, Line1);
		Assert.True(dm.leftNameGT.enabled);
		Assert.False(dm.rightNameGT.enabled);
		// One tap finishes the line at once, shown wrapped over two lines.
		dm.tabSpam();
		Engine.Frame(1f / 30f);
		Assert.Equal("Wake up, Mina. The sun has set and the castle is\nquiet at last.", dm.lol.text);
		// The changer for the second statement fades the board out and swaps its background.
		dm.tabSpam();
		Assert.Same(night, fade.renderer.material.mainTexture);
		dm.tabSpam();
		Engine.Seconds(2.1f);
		Assert.Same(night, dm.renderer.material.mainTexture);
		Assert.True(dm.rightNameGT.enabled);
		// The remaining statements each take a tap, and the last tap closes the dialog.
		dm.tabSpam();
		dm.tabSpam();
		Assert.True(dm.leftNameGT.enabled);
		dm.tabSpam();
		dm.tabSpam();
		Assert.Equal(GUIStatus.HUD, gui.GUIStatus);
		Assert.False(gui.GUIBlock);
		Assert.Equal(-22f, dm.transform.position.z);
		Assert.False(pack.blockMusic);
		// One frame after closing, the pack's music resumes at 0.5.
		Engine.Frame(1f / 30f);
		Assert.True(pack.audio.isPlaying);
		Assert.Equal(0.5f, pack.audio.volume);
	}

	[Fact]
	public void FailShowsAfterFailDialogThenTutorialMenuUnlessRestarted()
	{
		Level(1);
		// Six taps close the start dialog, so the fail below meets the HUD state.
		for (int i = 0; i < 6; i++) dm.tabSpam();
		Assert.Equal(GUIStatus.HUD, gui.GUIStatus);
		LevelEventManager.TriggerLevelFail();
		// The after-fail dialog opens on the next frame, not during TriggerLevelFail itself.
		Engine.Frame(1f / 30f);
		Assert.Equal(GUIStatus.Dialogs, gui.GUIStatus);
		dm.tabSpam();
		Engine.Frame(1f / 30f);
		Assert.Equal("Ouch! That did not go as planned.", dm.lol.text);
		for (int i = 0; i < 3; i++) dm.tabSpam();
		// Level 1 has a tutorial: closing the after-fail dialog opens its menu.
		Assert.Equal(GUIStatus.Menu, gui.GUIStatus);

		Level(1);
		// wasRestart is set after the load but before the fail. With it set, the fail skips the
		// dialog and releases the music block that was set just before.
		GlobalVariables.wasRestart = true;
		for (int i = 0; i < 6; i++) dm.tabSpam();
		pack.blockMusic = true;
		LevelEventManager.TriggerLevelFail();
		Engine.Frame(1f / 30f);
		Assert.NotEqual(GUIStatus.Dialogs, gui.GUIStatus);
		Assert.False(pack.blockMusic);
		// This is reset so later tests start without a restart.
		GlobalVariables.wasRestart = false;
	}

	[Fact]
	public void NoDialogWithoutConversationOrScriptAndOtherLanguagesReadEnglish()
	{
		// Level 2 opens no dialog, and the music stays unblocked.
		Level(2);
		Assert.Equal(GUIStatus.HUD, gui.GUIStatus);
		Assert.False(pack.blockMusic);

		// With Polish selected no script loads at all, so Chapters stays null; with Italian the
		// English script's 5 chapters load.
		PlayerPrefs.SetString("language", "Polish");
		Level(1);
		Assert.Equal(GUIStatus.HUD, gui.GUIStatus);
		Assert.False(pack.blockMusic);
		Assert.Null(dm.Chapters);

		PlayerPrefs.SetString("language", "Italian");
		Level(1);
		Assert.Equal(GUIStatus.Dialogs, gui.GUIStatus);
		Assert.Equal(5, dm.Chapters.Count);
	}

	const string FixedName = "C:\\Users\\devuser\\Desktop\\converted.uvtddir ";

	/// <summary>
	/// The bytes are written before the scene that holds DeserializationTest is loaded. The finally
	/// block deletes the file even if loading throws.
	/// </summary>
	void RunDeserializationTest(byte[] file)
	{
		File.WriteAllBytes(FixedName, file);
		try { Load(0, () => Engine.Make("DeserializationTest", typeof(DeserializationTest))); }
		finally { File.Delete(FixedName); }
	}

	[Fact]
	public void DeserializationTestLogsEveryStatementAndRefusesForeignTypes()
	{
		// Each statement of the English script is logged once, in order, and nothing else is
		// logged.
		RunDeserializationTest(File.ReadAllBytes(Path.Combine(Resources.Root, "convertedENG.bytes")));
		Assert.Equal(new[] { Line1, "Ren? Where are we?", "Walk on. I will clear the way for you.",
			"Ouch! That did not go as planned.", "Let us try again. I will be more careful." }, Engine.Log);

		Engine.Log.Clear();
		MemoryStream foreign = new MemoryStream();
#pragma warning disable SYSLIB0011
		new BinaryFormatter().Serialize(foreign, new System.Collections.ArrayList { "x" });
#pragma warning restore SYSLIB0011
		RunDeserializationTest(foreign.ToArray());
		Assert.Equal(new[] { "Type not allowed: System.Collections.ArrayList" }, Engine.Log);
	}
}
