/*
 * Builds the game's two scenes in code and registers them with the engine: index 0 is the menu and
 * index 1 is level 1. Make creates a named, tagged, positioned object with the given components.
 * Sound, Button, Counter and Child build the common shapes on top of Make. Menu lays its boards
 * out at fixed world positions and places their buttons, counters and the pointer on them. Level
 * sets up the HUD camera, the managers, the dialog board, the girl, one garlic and the level end.
 * Host and Program find objects by the names and tags set here.
 */
using System;
using UnityEngine;

/// <summary>
/// The engine's part: the scenes as the game's scene files would hold them, built in code with the
/// plainest objects, names, tags and fields the game's classes look up. No art.
/// </summary>
public static class Scenes
{
	/// <summary>Registers the scenes and sets the build to the menu and 100 levels.</summary>
	public static void Register()
	{
		// With 101 scenes, LevelGUIManager.next moves level 99 on to 100 but sends level 100 to
		// the Demo screen, because 100 + 1 is not below 101.
		Application.levelCount = 101;
		Engine.RegisterScene(0, Menu);
		Engine.RegisterScene(1, Level);
	}

	public static GameObject Make(string name, string tag, Vector3 pos, params Type[] components)
	{
		GameObject g = Engine.Make(name, components);
		// A null tag leaves the object's default tag.
		if (tag != null) g.tag = tag;
		// This is a world position; Child sets a local one after parenting instead.
		g.transform.position = pos;
		return g;
	}

	/// <summary>An Audio component with its own source and the given number of clips.</summary>
	public static Audio Sound(GameObject g, int clips)
	{
		// An AudioSource already on the object is reused, so Audio plays through it rather than
		// through a second source.
		AudioSource s = g.GetComponent<AudioSource>() ?? g.AddComponent<AudioSource>();
		Audio a = g.AddComponent<Audio>();
		a.source = s;
		a.clipArray = new AudioClip[clips];
		// Clips are named after the object and index, for example "VampGirl0" to "VampGirl6" for
		// the girl's seven.
		for (int i = 0; i < clips; i++) a.clipArray[i] = new AudioClip { name = g.name + i };
		return a;
	}

	/// <summary>A pressable board button: a box trigger, a renderer and its click sound.</summary>
	public static T Button<T>(string name, Vector3 pos) where T : Component
	{
		// The box is a trigger so the pointer's trigger sphere can overlap it; Host.Press tests
		// these bounds before sending OnTriggerEnter.
		GameObject g = Make(name, null, pos, typeof(BoxCollider), typeof(MeshRenderer));
		g.GetComponent<BoxCollider>().isTrigger = true;
		Sound(g, 1);
		return g.AddComponent<T>();
	}

	static TextMesh Counter<T>(string tag, Vector3 pos) where T : Component
	{
		// Name and tag are both the given tag string, which is how Program finds checkpointInfo
		// and garlicInfo by tag.
		GameObject g = Make(tag, tag, pos, typeof(TextMesh), typeof(T));
		return g.GetComponent<TextMesh>();
	}

	// Board positions: the title countdown runs while the camera is at (-30, 0, -10).
	public static readonly Vector3 Title = new Vector3(-30, 0, 0), PCTitle = new Vector3(0, 0, 0), Map = new Vector3(20, 0, 0),
		Levels = new Vector3(40, 0, 0), Settings = new Vector3(0, 20, 0), Credits = new Vector3(20, 20, 0), Demo = new Vector3(40, 20, 0);

	public static void Menu()
	{
		// The camera starts on the title board's x and y, so Board reports titleboard first.
		GameObject cam = Make("Main Camera", "MainCamera", new Vector3(-30, 0, -10), typeof(Camera), typeof(AskMenu), typeof(GrayscaleEffect), typeof(MainMenuGUI));
		// Size 5 shows 10 units high. At 1280 by 720 it shows about 17.8 units wide, about 8.9
		// each side, the view against which Host.Visible's 8-across, 6-up-or-down window is
		// measured.
		cam.GetComponent<Camera>().orthographicSize = 5;
		cam.GetComponent<GrayscaleEffect>().enabled = false;
		Sound(cam, 1);
		GameObject loading = Make("LoadingScreen", null, Vector3.zero);
		loading.transform.parent = cam.transform;
		loading.SetActive(false);

		Make("Initializer", null, Vector3.zero, typeof(Initializer));
		Make("DataManager", "dataManager", Vector3.zero, typeof(DataManager));
		GameObject music = Make("Music", null, Vector3.zero, typeof(MusicSwitch));
		// Music starts with its source and switch turned off; Program later prints whether that
		// source is playing.
		music.GetComponent<AudioSource>().enabled = false;
		music.GetComponent<MusicSwitch>().enabled = false;
		music.GetComponent<MusicSwitch>().mp = new AudioClip { name = "menu theme" };
		Make("SplashMenu", null, Vector3.zero, typeof(SplashMenu));

		Make("TitleBoard 1", "titleboard", Title, typeof(MenuBoard), typeof(MeshRenderer));
		Make("PC TitleBoard", "pctitleboard", PCTitle, typeof(MenuBoard), typeof(MeshRenderer));
		Make("SettingsBoard", "settingboard", Settings, typeof(MenuBoard), typeof(MeshRenderer));
		// This untagged board sits 20 units above SettingsBoard, at (0, 40). The sound, music and
		// erase buttons are placed here, not on the tagged board.
		Make("PCSettingsBoard", null, Settings + new Vector3(0, 20, 0), typeof(MenuBoard), typeof(MeshRenderer));
		Make("CreditBoard", "creditboard", Credits, typeof(MenuBoard), typeof(MeshRenderer));
		Make("DemoScreen", "demoboard", Demo, typeof(MenuBoard), typeof(MeshRenderer));

		MapBoard map = Make("MapBoard", "mapboard", Map, typeof(MapBoard)).GetComponent<MapBoard>();
		map.planes = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			// Plane x offsets run -4, -2, 0, 2, 4 across the map, 6 in front, stored in planes by
			// chapter index; each plane carries a Seal at its own position.
			GameObject p = Make("Chapter" + i, null, Map + new Vector3(-4 + 2 * i, 0, 6), typeof(Animation), typeof(MeshRenderer));
			p.transform.parent = map.transform;
			Make("Seal", null, p.transform.position, typeof(Animation)).transform.parent = p.transform;
			map.planes[i] = p.transform;
		}
		// Sits 2 below plane 0 (x offset -4) and also carries ButtonDemo.
		GameObject chapter = Button<ButtonChapter>("ButtonChapter", Map + new Vector3(-4, -2, 0)).gameObject;
		chapter.AddComponent<ButtonDemo>();

		GameObject levels = Make("LevelsBoard", "levelsboard", Levels, typeof(LevelsBoard), typeof(MeshRenderer));
		// Scaled to 10 by 8 units; its five texture slots stay empty.
		levels.transform.localScale = new Vector3(10, 8, 1);
		levels.GetComponent<LevelsBoard>().tex = new Texture[5];
		GameObject manager = Make("LevelsManager", "levelsmanager", Levels, typeof(LevelsManager));
		// The manager shares the board's position and is handed the tile template.
		manager.GetComponent<LevelsManager>().levelBox = LevelBoxPrefab();

		// With the camera on PCTitle at (0, 0), ButtonPlay lies 1 up, inside Host.Visible's
		// window.
		Button<ButtonPlay>("ButtonPlay", PCTitle + new Vector3(0, 1, 0));
		Button<PCButtonSettings>("ButtonSettings", PCTitle + new Vector3(0, -0.5f, 0));
		Button<ButtonCredits>("ButtonCredits", PCTitle + new Vector3(0, -2, 0));
		Button<ButtonExit>("ButtonExit", PCTitle + new Vector3(3, -4, 0));
		Button<ButtonFacebook>("ButtonFacebook", PCTitle + new Vector3(-4, -4, 0));
		Button<ButtonTwitter>("ButtonTwitter", PCTitle + new Vector3(-3, -4, 0));
		Button<ButtonWeb>("ButtonWeb", PCTitle + new Vector3(-2, -4, 0));
		Counter<CheckInfo>("checkpointInfo", PCTitle + new Vector3(4, 4, 0));
		Counter<GarlicInfo>("garlicInfo", PCTitle + new Vector3(3, 4, 0));
		// The three counters are set to chapters 2, 3 and 5.
		Counter<GarlicCount>("garlicCount1", Map + new Vector3(-2, 2, 0)).GetComponent<GarlicCount>().chapter = 2;
		Counter<GarlicCount>("garlicCount2", Map + new Vector3(0, 2, 0)).GetComponent<GarlicCount>().chapter = 3;
		Counter<GarlicCount>("garlicCount3", Map + new Vector3(2, 2, 0)).GetComponent<GarlicCount>().chapter = 5;

		// Same position as PCSettingsBoard.
		Vector3 set = Settings + new Vector3(0, 20, 0);
		Button<ButtonSound>("ButtonSound", set + new Vector3(-1, 0, 0));
		Button<ButtonMusic>("ButtonMusic", set + new Vector3(1, 0, 0));
		Button<EraseButton>("EraseButton", set + new Vector3(0, -2, 0));
		Button<ButtonDemoBuy>("ButtonDemoBuy", Demo);
		GameObject ads = Make("AdvertisementManager", null, Vector3.zero, typeof(AdvertisementManager), typeof(DemoManager));
		// Only AdvertisementManager is disabled; DemoManager on the same object stays enabled.
		ads.GetComponent<AdvertisementManager>().enabled = false;

		// Host.Press finds the pointer by the "finger" tag and compares its collider's bounds with
		// a button's. The kinematic rigidbody is not moved by physics.
		GameObject finger = Make("Finger", "finger", Vector3.zero, typeof(SphereCollider), typeof(Rigidbody), typeof(Finger));
		finger.GetComponent<SphereCollider>().isTrigger = true;
		finger.GetComponent<Rigidbody>().isKinematic = true;
		finger.GetComponent<Finger>().camera = cam.GetComponent<Camera>();
		// One back button, carried by the camera onto every board; it starts after the boards it restores.
		Transform back = Button<ButtonBack>("ButtonBack", Vector3.zero).transform;
		back.parent = cam.transform;
		// With the camera at z -10, local z 10 puts the back button on the boards' plane at world
		// z 0. It sits 4.5 right and 4 down of the view's centre, inside the 8.9 by 5
		// half-extents.
		back.localPosition = new Vector3(4.5f, -4, 10);
	}

	static GameObject Child(GameObject parent, string name, Vector3 local, params Type[] components)
	{
		GameObject g = Make(name, null, Vector3.zero, components);
		g.transform.parent = parent.transform;
		g.transform.localPosition = local;
		return g;
	}

	/// <summary>Level 1: the HUD camera, the level's managers, the dialog board, the girl, a garlic and the level's end.</summary>
	public static void Level()
	{
		// At 1280 by 720, size 3 shows 6 units high and about 10.7 wide; LevelGUIManager on this
		// camera runs the HUD.
		GameObject cam = Make("Main Camera", "MainCamera", new Vector3(0, 0, -10), typeof(Camera), typeof(LevelGUIManager));
		cam.GetComponent<Camera>().orthographicSize = 3;
		// The pointer blockers in front of the HUD's buttons; they pin themselves to their screen spots.
		foreach (Type blocker in new[] { typeof(GUIMenuBlocker), typeof(GUIPCHUDBlocker), typeof(GUIPowerBlocker), typeof(GUIStartBlocker) })
			Child(cam, blocker.Name, Vector3.zero, typeof(BoxCollider), blocker);
		Make("LevelManager", null, Vector3.zero, typeof(LevelManager));
		Make("DataManager", "dataManager", Vector3.zero, typeof(DataManager));
		Make("GameVariables", null, Vector3.zero, typeof(GameVariables));
		GameObject pack = Make("PackManager", null, Vector3.zero, typeof(PackManager));
		// Two clips, plus the level theme as mp.
		Sound(pack, 2);
		pack.GetComponent<PackManager>().mp = new AudioClip { name = "level theme" };

		// The board gets its click sound before DialogManager is added.
		GameObject board = Make("Dialog", "dialogmanager", new Vector3(0, 0, -22), typeof(MeshRenderer));
		Sound(board, 1);
		DialogManager dm = board.AddComponent<DialogManager>();
		foreach (string side in new[] { "Left", "Center", "Right" })
		{
			Child(board, side + "Character", Vector3.zero, typeof(MeshRenderer));
			// Each side's name is a TextMesh two levels down the board's tree (board, Plate,
			// Name), paired with a separate top-level GUIText for the same name.
			TextMesh plate = Child(Child(board, side + "Plate", Vector3.zero, typeof(MeshRenderer)), side + "Name", Vector3.zero, typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>();
			GUIText label = Make(side + "NameText", null, Vector3.zero, typeof(GUIText)).GetComponent<GUIText>();
			if (side == "Left") { dm.leftName = plate; dm.leftNameGT = label; }
			if (side == "Center") { dm.centerName = plate; dm.centerNameGT = label; }
			if (side == "Right") { dm.rightName = plate; dm.rightNameGT = label; }
		}
		// lol is the GUIText that Program polls each frame to spot a fully typed statement.
		dm.lol = Make("DialogText", null, Vector3.zero, typeof(GUIText)).GetComponent<GUIText>();
		dm.fadeBackground = Make("DialogBackground", null, Vector3.zero, typeof(MeshRenderer)).transform;

		// Tagged Player and kinematic; seven clips, one per SoundGetter.sounds index from BAT_NO
		// to STR_ON_BUBBLE.
		GameObject girl = Make("VampGirl", "Player", Vector3.zero, typeof(MeshRenderer), typeof(Rigidbody), typeof(CapsuleCollider), typeof(VampGirl), typeof(LaunchManager));
		girl.rigidbody.isKinematic = true;
		Sound(girl, 7);
		girl.GetComponent<LaunchManager>().ball = Engine.Prefab("Ball").transform;
		girl.GetComponent<LaunchManager>().aimRing = Engine.Prefab("AimRing").transform;
		Child(girl, "SunblockEffectParticles", Vector3.zero);
		Child(girl, "MagicSmoke", Vector3.zero, typeof(MeshRenderer), typeof(MagicSmoke));
		// One unit above her, with five empty emote texture slots.
		Child(girl, "Emote", Vector3.up, typeof(MeshRenderer), typeof(EmoteManager)).GetComponent<EmoteManager>().emotesTex = new Texture[5];

		// Garlic at x 2 and the end at x 4 lie ahead of her start at 0, so Program.Walk reaches
		// them in that order.
		GameObject garlic = Make("Garlic", "pickupitem", new Vector3(2, 0, 0), typeof(BoxCollider), typeof(MeshRenderer), typeof(PickUpItems));
		Child(garlic, "Window", Vector3.zero, typeof(ItemTrigger));
		Make("LevelEnd", GamePreferences.LEVEL_END_TAG, new Vector3(4, 0, 0), typeof(BoxCollider));
	}

	/// <summary>The grid's tile: a face, its number label, its checkpoint mark and the overlay plane it copies.</summary>
	static GameObject LevelBoxPrefab()
	{
		// Menu hands this box to LevelsManager as the template for its tiles.
		GameObject box = Engine.Prefab("LevelBox");
		box.AddComponent<BoxCollider>().isTrigger = true;
		box.AddComponent<MeshRenderer>();
		Sound(box, 1);
		LevelBox lb = box.AddComponent<LevelBox>();
		GameObject label = Engine.Prefab("Label");
		label.AddComponent<TextMesh>();
		// The label is a child so PrintGrid's GetComponentInChildren<TextMesh> finds it as the
		// tile's number.
		label.transform.parent = box.transform;
		GameObject check = Engine.Prefab("UsedCheck");
		check.AddComponent<MeshRenderer>();
		check.transform.parent = box.transform;
		lb.usedCheck = check.transform;
		// The plane is not parented to the box; LevelBox holds it only by reference.
		GameObject plane = Engine.Prefab("Plane");
		plane.AddComponent<MeshRenderer>();
		lb.plane = plane.transform;
		lb.passedTex = new Texture[DataConst.MAX_GARLIC];
		// One texture per garlic count up to DataConst.MAX_GARLIC, named "garlic1", "garlic2" and
		// so on; PrintGrid treats any "garlic" name as a finished level.
		for (int i = 0; i < lb.passedTex.Length; i++) lb.passedTex[i] = new Texture2D { name = "garlic" + (i + 1) };
		// PrintGrid tests for the name "lock" to spot a locked tile.
		lb.lockTex = new Texture2D { name = "lock" };
		return box;
	}
}
