/*
 * These tests run the menu scene built by Scenes.Register and check first-run defaults, the title
 * and board camera moves, level grid locks and counters, confirm dialogs, sound toggles, links and
 * the layout for narrow screens. Menu sets the scene count, where 101 gives the full build and 20
 * the demo, then loads scene 0 and runs one frame before any check. Show moves the camera onto a
 * board, and Press clicks a visible object through Host and fails with its name. Box and Locked
 * are shared with LevelHudTests. Some tests register their own scene 0 with only the components
 * under test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene (scene 0) as the example builds it; the pointer presses buttons as the engine would.
/// </summary>
public class MenuTests : SceneTest
{
	static void Menu(int levelCount = 101)
	{
		Scenes.Register();
		Application.levelCount = levelCount;
		Engine.LoadScene(0);
		Engine.Frame(1f / 30f);
	}

	static void Show(Vector3 board) { Camera.main.transform.position = new Vector3(board.x, board.y, -10); }
	static Vector3 Cam() { return Camera.main.transform.position; }
	/// <summary>
	/// The assert fails when Host cannot press the named object, and its message names the object.
	/// </summary>
	static void Press(string name) { Assert.True(Host.Press(Host.Visible(name)), name + " not reached"); }
	static TextMesh Text(string tag) { return GameObject.FindWithTag(tag).GetComponent<TextMesh>(); }
	/// <summary>
	/// Returns the first LevelBox with that number under the levelsmanager object. First throws
	/// when none matches.
	/// </summary>
	internal static LevelBox Box(int nr) { return GameObject.FindWithTag("levelsmanager").GetComponentsInChildren<LevelBox>().First(b => b.Nr == nr); }
	/// <summary>
	/// A box counts as locked when any of its renderers shows a texture named "lock".
	/// </summary>
	internal static bool Locked(LevelBox b) { return b.GetComponentsInChildren<MeshRenderer>().Any(r => r.material.mainTexture != null && r.material.mainTexture.name == "lock"); }
	static void ClickAsk(int i)
	{
		// i counts shown GUI buttons in display order: the J8 tests use 0 to confirm and 1 to
		// abort. GUI rects count y from the top, so y is flipped for the screen click.
		Rect r = Engine.Shown.Where(g => g.Kind == "Button").ElementAt(i).Rect;
		Engine.Click(new Vector2(r.center.x, Screen.height - r.center.y));
	}

	[Fact]
	public void J1_FirstRunWritesOnlyMissingDefaults()
	{
		// Values already set are kept: SFX 0.2, VSync 30, Power1 "X". Everything else gets its
		// default, which is why the key string reads QXER.
		PlayerPrefs.SetFloat("SFX_VOL", 0.2f);
		PlayerPrefs.SetInt("VSync", 30);
		PlayerPrefs.SetString("Power1", "X");
		Menu();
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("SFX_VOL"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Music_VOL"));
		Assert.Equal("English", PlayerPrefs.GetString("language"));
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("DIAL_SPEED"));
		Assert.Equal(1, PlayerPrefs.GetInt("Edge_Camera") * PlayerPrefs.GetInt("Tutorials_Switch") * PlayerPrefs.GetInt("Smooth_Camera"));
		Assert.Equal("QXER", string.Concat(Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetString("Power" + i))));
		Assert.Equal("Alpha1Alpha2", PlayerPrefs.GetString("Item0") + PlayerPrefs.GetString("Item1"));
		// A saved VSync of 30 becomes the target frame rate with vSync off. The default of 60, in
		// the next test, turns vSync on.
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(0, QualitySettings.vSyncCount);
	}

	[Fact]
	public void J1_DefaultVSyncTurnsItOn()
	{
		Menu();
		Assert.Equal(60, PlayerPrefs.GetInt("VSync"));
		Assert.Equal(1, QualitySettings.vSyncCount);
	}

	[Fact]
	public void J2_SplashLoadsNextSceneAfterThreeSeconds()
	{
		Engine.RegisterScene(0, () => Engine.Make("Splash", typeof(Splash)));
		Engine.LoadScene(0);
		// At 2.8 s the splash is still scene 0, and by 3.2 s scene 1 has loaded.
		Engine.Seconds(2.8f);
		Assert.Equal(0, Application.loadedLevel);
		Engine.Seconds(0.4f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void J3_TitleWaitsThenShowsBoardWithMusic()
	{
		Menu();
		GameObject music = GameObject.Find("Music");
		// At 2.5 s the camera is still on the title and the music is silent. By 3.1 s it shows
		// PCTitle with the music playing at 0.5.
		Engine.Seconds(2.5f);
		Assert.Equal(Scenes.Title.x, Cam().x);
		Assert.False(music.audio.isPlaying);
		Engine.Seconds(0.6f);
		Assert.Equal(Scenes.PCTitle.x, Cam().x);
		Assert.Equal(-10f, Cam().z);
		Assert.True(music.GetComponent<MusicSwitch>().enabled);
		Assert.True(music.audio.isPlaying);
		Assert.Equal(0.5f, music.audio.volume);
	}

	[Fact]
	public void J3_AnyKeySkipsTheTitle()
	{
		Menu();
		Engine.PressKey(KeyCode.Space);
		Assert.Equal(Scenes.PCTitle.x, Cam().x);
	}

	[Fact]
	public void J4_PointerFollowsMouseAndButtonsMoveBetweenBoards()
	{
		Menu();
		Show(Scenes.PCTitle);
		// While button 0 is held the finger follows the mouse through ScreenToWorldPoint. After
		// release its z is 3.
		Input.mousePosition = new Vector3(100, 200, 0);
		Input.SetButton(0, true);
		Engine.Frames(2);
		Vector3 want = Camera.main.ScreenToWorldPoint(new Vector3(100, 200, 0));
		Vector3 f = GameObject.FindWithTag("finger").transform.position;
		Assert.Equal(want.x, f.x, 3);
		Assert.Equal(want.y, f.y, 3);
		Input.SetButton(0, false);
		Engine.Frame(1f / 30f);
		Assert.Equal(3f, GameObject.FindWithTag("finger").transform.position.z);

		// With the saved volume deleted, as the sound panel's DELETE leaves it, the click sound keeps its 0.5.
		PlayerPrefs.DeleteKey("SFX_VOL");
		// Play, Back, Settings, Credits and Back move the camera between boards. A final Back on
		// the title opens the AskMenu window.
		Press("ButtonPlay");
		Assert.Equal(Scenes.Map.x, Cam().x);
		Assert.Equal(0.5f, GameObject.Find("ButtonPlay").audio.ShotVolume);
		Press("ButtonBack");
		Assert.Equal(Scenes.PCTitle.x, Cam().x);
		Press("ButtonSettings");
		Assert.Equal(GameObject.Find("PCSettingsBoard").transform.position.y, Cam().y);
		Press("ButtonBack");
		Press("ButtonCredits");
		Assert.Equal(Scenes.Credits, new Vector3(Cam().x, Cam().y, 0));
		Press("ButtonBack");
		Assert.Equal(Scenes.PCTitle.x, Cam().x);
		Press("ButtonBack");
		Assert.True(Camera.main.GetComponent<AskMenu>().onAskWindow);
	}

	[Fact]
	public void J4_ButtonFiresOnlyWhenReleasedOnIt()
	{
		Menu();
		Show(Scenes.PCTitle);
		GameObject play = Host.Visible("ButtonPlay");
		Collider finger = GameObject.FindWithTag("finger").collider;
		Input.SetButton(0, true);
		Engine.Frame(1f / 30f);
		// The press starts over the button, but the finger leaves before release, so nothing
		// fires.
		play.SendMessage("OnTriggerEnter", finger);
		play.SendMessage("OnTriggerExit", finger);
		Input.SetButton(0, false);
		Engine.Frame(1f / 30f);
		Assert.Equal(Scenes.PCTitle.x, Cam().x);
	}

	[Fact]
	public void J4_BackStartRestoresTheLevelGrid()
	{
		// Starting from LEVELSELECT, the menu opens on the 20-box grid and switches to MAP, so
		// Back goes to the map.
		BackHelper.lasPosition = BackHelper.LastPosition.LEVELSELECT;
		GlobalVariables.lastSelectedCh = 0;
		Menu();
		Assert.Equal(Scenes.Levels.x, Cam().x);
		Assert.Equal(20, GameObject.FindWithTag("levelsmanager").transform.childCount);
		Assert.Equal(BackHelper.LastPosition.MAP, BackHelper.lasPosition);
		Press("ButtonBack");
		Assert.Equal(Scenes.Map.x, Cam().x);
	}

	[Fact]
	public void J5_ChapterUnlocksAtItsGateAndAnimatesOnce()
	{
		Menu();
		DataManager dm = DataManager.Instance;
		// After the first pass chapter 1's plane stays at z 6. After the second, with garlicCount
		// at 40, it moves to z 4 and both animations play.
		for (int l = 1; l <= 20; l++) dm.saveGarlic(l, 2);
		MapBoard.Instance.setChapters();
		Assert.Equal(6f, MapBoard.Instance.planes[1].position.z);
		for (int l = 1; l <= 20; l++) dm.saveGarlic(l, 3);
		Assert.Equal(40, dm.garlicCount());
		MapBoard.Instance.setChapters();
		Transform ch1 = MapBoard.Instance.planes[1];
		Assert.Equal(4f, ch1.position.z);
		Assert.True(ch1.animation.isPlaying && ch1.GetChild(0).animation.isPlaying);
		// The seen animation is saved, so after it is stopped the next setChapters does not play
		// it again. Chapter 2 stays at z 6.
		Assert.True(dm.loadCheckAnim(1));
		Assert.Equal(6f, MapBoard.Instance.planes[2].position.z);
		ch1.animation.Stop();
		MapBoard.Instance.setChapters();
		Assert.False(ch1.animation.isPlaying);
	}

	[Fact]
	public void J6_GridShowsNumbersLocksGarlicAndCheckpoints()
	{
		// Garlic and a used checkpoint saved under key 0 show on box 1 as garlic1 and garlic3
		// textures and an active usedCheck. Boxes 2 and 3 stay locked.
		PlayerPrefs.SetInt("numberofgarlic0", 3);
		PlayerPrefs.SetInt("checkpoint0", 1);
		Menu();
		Show(Scenes.Map);
		Press("ButtonChapter");
		Assert.Equal(Scenes.Levels.x, Cam().x);
		Assert.Equal(20, GameObject.FindWithTag("levelsmanager").transform.childCount);
		LevelBox one = Box(1), two = Box(2), three = Box(3);
		Assert.Equal("1", one.GetComponentInChildren<TextMesh>().text);
		Assert.False(Locked(one));
		Assert.True(Locked(two) && Locked(three));
		Assert.Equal(new[] { "garlic1", "garlic3" }, one.GetComponentsInChildren<MeshRenderer>().Where(r => r.material.mainTexture != null).Select(r => r.material.mainTexture.name).Where(n => n.StartsWith("garlic")).ToArray());
		Assert.True(one.usedCheck.gameObject.activeSelf);
		Assert.False(two.usedCheck.gameObject.activeSelf);
	}

	[Fact]
	public void J6_LockedChapterDoesNotOpen()
	{
		Menu();
		Show(Scenes.Map);
		// Pointing the button at chapter 1, which is locked here, leaves the camera on the map.
		Host.Visible("ButtonChapter").GetComponent<ButtonChapter>().nrchapter = 1;
		Press("ButtonChapter");
		Assert.Equal(Scenes.Map.x, Cam().x);
	}

	[Fact]
	public void J7_OpenLevelLoadsItsSceneLockedDoesNothing()
	{
		// With chapter 1's animation marked as seen and garlic saved under key 22, box 5 of
		// chapter 1 is locked and box 3 loads scene 23.
		PlayerPrefs.SetInt("checkanim1", 1);
		PlayerPrefs.SetInt("numberofgarlic22", 2);
		Menu();
		Show(Scenes.Map);
		Host.Visible("ButtonChapter").GetComponent<ButtonChapter>().nrchapter = 1;
		Press("ButtonChapter");
		Assert.True(Host.Press(Box(5).gameObject));
		Assert.Equal(0, Application.loadedLevel);
		GameObject loading = Camera.main.transform.Find("LoadingScreen").gameObject;
		Assert.True(Host.Press(Box(3).gameObject));
		// The loading screen goes away with the old scene, so Unity's == reports it as null.
		Assert.True(loading == null && Application.loadedLevel == 23);
		Assert.Equal(BackHelper.LastPosition.LEVELSELECT, BackHelper.lasPosition);
	}

	[Fact]
	public void J7_LaunchShowsLoadingAndSwitchesMenuGuiOff()
	{
		Menu();
		Show(Scenes.Map);
		Press("ButtonChapter");
		Camera cam = Camera.main;
		// Launching shows the loading screen and disables MainMenuGUI at once, and the level loads
		// one frame later.
		Box(1).buttonFunction();
		Assert.True(cam.transform.Find("LoadingScreen").gameObject.activeSelf);
		Assert.False(cam.GetComponent<MainMenuGUI>().enabled);
		Engine.Frame(1f / 30f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void J8_ExitAsksAndQuits()
	{
		Menu();
		Show(Scenes.PCTitle);
		Press("ButtonExit");
		Engine.Frame(1f / 30f);
		Assert.True(Engine.Shows("Exit game?"));
		// The exit question greys the screen, and its first button requests quit.
		Assert.True(Camera.main.GetComponent<GrayscaleEffect>().enabled);
		ClickAsk(0);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void J8_EraseClearsEveryLevelAndResetsCounters()
	{
		PlayerPrefs.SetInt("numberofgarlic0", 4);
		PlayerPrefs.SetInt("numberofgarlic99", 4);
		PlayerPrefs.SetInt("checkpoint99", 1);
		Menu();
		// The counter reads "6" from the two saved garlic keys. The settings board's upper half
		// holds the erase button.
		Assert.Equal("6", Text("garlicInfo").text);
		Show(Scenes.Settings + new Vector3(0, 20, 0));
		Press("EraseButton");
		Engine.Frame(1f / 30f);
		Assert.True(Engine.Shows("reset all progress"));
		// Confirming removes every progress key and resets the counters to 0 garlic, 20
		// checkpoints and "0/30". It closes the window and grey effect without quitting.
		ClickAsk(0);
		Assert.False(PlayerPrefs.HasKey("numberofgarlic99") || PlayerPrefs.HasKey("checkpoint99") || PlayerPrefs.HasKey("numberofgarlic0"));
		Assert.Equal("0", Text("garlicInfo").text);
		Assert.Equal("20", Text("checkpointInfo").text);
		Assert.Equal("0/30", Text("garlicCount1").text);
		Assert.False(Camera.main.GetComponent<AskMenu>().onAskWindow);
		Assert.False(Camera.main.GetComponent<GrayscaleEffect>().enabled);
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void J8_AbortClosesWithoutErasing()
	{
		PlayerPrefs.SetInt("numberofgarlic0", 4);
		Menu();
		AskMenu ask = Camera.main.GetComponent<AskMenu>();
		ask.onAskWindow = true;
		ask.askStatus = AskStatus.Erase;
		Engine.Frame(1f / 30f);
		// The second button aborts: the window closes, the grey effect ends and the saved garlic
		// stays.
		ClickAsk(1);
		Assert.False(ask.onAskWindow);
		Assert.Equal(4, PlayerPrefs.GetInt("numberofgarlic0"));
		Assert.False(Camera.main.GetComponent<GrayscaleEffect>().enabled);
	}

	[Fact]
	public void J9_CountersShowCheckpointsAndGarlic()
	{
		PlayerPrefs.SetInt("numberofgarlic0", 4);
		PlayerPrefs.SetInt("numberofgarlic1", 2);
		PlayerPrefs.SetInt("checkpoint0", 1);
		Menu();
		// One used checkpoint leaves 19 of 20. Each chapter counter shows the same garlic total
		// over its own figure.
		Assert.Equal("19", Text("checkpointInfo").text);
		Assert.Equal("4", Text("garlicInfo").text);
		Assert.Equal("4/30", Text("garlicCount1").text);
		Assert.Equal("4/90", Text("garlicCount2").text);
		Assert.Equal("4/160", Text("garlicCount3").text);
	}

	[Fact]
	public void J10_SoundAndMusicTogglesSilenceThem()
	{
		Menu();
		// Space skips the title so the music starts.
		Engine.PressKey(KeyCode.Space);
		Engine.Frame(1f / 30f);
		AudioSource music = GameObject.Find("Music").audio;
		Assert.True(music.isPlaying);
		Show(Scenes.Settings + new Vector3(0, 20, 0));
		Press("ButtonMusic");
		Assert.False(SoundsManager.Musics);
		Engine.Frame(1f / 30f);
		Assert.False(music.isPlaying);
		Press("ButtonSound");
		Assert.False(SoundsManager.Sounds);
		// With sounds off, turning music back on must not play the click, so the Played count is
		// unchanged.
		AudioSource click = Host.Visible("ButtonMusic").audio;
		int played = click.Played.Count;
		Press("ButtonMusic");
		Assert.Equal(played, click.Played.Count);
		Assert.True(SoundsManager.Musics);
		Engine.Frame(1f / 30f);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void J11_LinksOpenTheirPages()
	{
		Menu();
		Show(Scenes.PCTitle);
		Press("ButtonFacebook");
		Press("ButtonTwitter");
		Press("ButtonWeb");
		Show(Scenes.Demo);
		Press("ButtonDemoBuy");
		// Each press opens one page, in press order, and the demo's buy button is reached on the
		// Demo board.
		Assert.Equal(new[] { "https://social.example/pages/studio", "http://twitter.com/SampleStudio", "http://www.studio.example/", "https://store.example/android/com.example.game" }, Engine.OpenedUrls);
	}

	[Fact]
	public void J11_DemoBuildShowsTheDemoPath()
	{
		// With 20 scenes the chapter button is swapped for the demo button and ads are enabled.
		// Pressing it shows the Demo board and no level boxes.
		Menu(20);
		GameObject chapter = GameObject.Find("ButtonChapter");
		Assert.False(chapter.GetComponent<ButtonChapter>().enabled);
		Assert.True(chapter.GetComponent<ButtonDemo>().enabled);
		Assert.True(GameObject.Find("AdvertisementManager").GetComponent<AdvertisementManager>().enabled);
		Show(Scenes.Map);
		Press("ButtonChapter");
		Assert.Equal(Scenes.Demo.x, Cam().x);
		Assert.Equal(0, GameObject.FindWithTag("levelsmanager").transform.childCount);
	}

	[Fact]
	public void J11_FullBuildHidesTheDemo()
	{
		Menu();
		Assert.False(GameObject.Find("ButtonChapter").GetComponent<ButtonDemo>().enabled);
		Assert.False(GameObject.Find("AdvertisementManager").GetComponent<AdvertisementManager>().enabled);
	}

	[Fact]
	public void J12_SoundPanelChangesSavesAndDeletes()
	{
		PlayerPrefs.SetString("language", "Chinese");
		Engine.RegisterScene(0, () =>
		{
			AudioManager am = Engine.Make("Audio", typeof(AudioManager)).GetComponent<AudioManager>();
			am.source = am.gameObject.AddComponent<AudioSource>();
			am.clipArray = new[] { new AudioClip() };
		});
		Engine.LoadScene(0);
		Engine.Frame(1f / 30f);
		// Starting from Chinese, NEXT gives English and PREV twice gives Japanese.
		Assert.True(Engine.ClickButton("NEXT"));
		Assert.True(Engine.Shows("English"));
		Assert.True(Engine.ClickButton("PREV"));
		Assert.True(Engine.ClickButton("PREV"));
		Assert.True(Engine.Shows("Japanese"));
		// The click lands 80% along a span of 0.3 × Screen.height that starts at x = 25. APPLY
		// then saves 0.8 as SFX_VOL.
		Engine.Click(new Vector2(25 + Screen.height * .3f * 0.8f, Screen.height - 155));
		Assert.True(Engine.ClickButton("APPLY"));
		Assert.Equal("Japanese", PlayerPrefs.GetString("language"));
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("SFX_VOL"), 2);
		// DELETE removes both saved keys.
		Assert.True(Engine.ClickButton("DELETE"));
		Assert.False(PlayerPrefs.HasKey("language") || PlayerPrefs.HasKey("SFX_VOL"));
	}

	[Fact]
	public void J13_NarrowScreenMovesAndRetexturesTheMenu()
	{
		// At 640×480 with Japanese, the boards take the 4:3 texture and the buttons and ribbons
		// move. The third-line dialog text uses the Japanese font, and DialogText gets size 64.
		Screen.width = 640; Screen.height = 480;
		PlayerPrefs.SetString("language", "Japanese");
		Texture tex = new Texture2D { name = "4:3" };
		Font jp = new Font();
		Engine.RegisterScene(0, () =>
		{
			foreach (string n in new[] { "TitleBoard 1", "SettingsBoard", "CreditBoard", "PC TitleBoard", "PCSettingsBoard" })
				Engine.Make(n, typeof(MeshRenderer));
			foreach (string n in new[] { "garCheckBg", "CheckPlane", "GarlicPlane", "ButtonTwitter", "ButtonFacebook", "ButtonExit", "ribbon", "CenterCharacter", "LeftCharacter", "RightCharacter", "GarlicRibbon1", "GarlicRibbon2", "GarlicRibbon3" })
				Engine.Make(n);
			foreach (string n in new[] { "DialogText", "DialogText1", "DialogText2", "DialogText3" })
				Engine.Make(n, typeof(TextMesh), typeof(MeshRenderer));
			Engine.Make("Layout", typeof(iOSMenuBG), typeof(iOSMoveButtons), typeof(iOSDialogues), typeof(GarlicRibbonZoom), typeof(FontChanger));
			GameObject.Find("Layout").GetComponent<iOSMenuBG>().tex = tex;
			GameObject.Find("Layout").GetComponent<FontChanger>().FontJP = jp;
		});
		Engine.LoadScene(0);
		Engine.Frame(1f / 30f);
		Assert.Same(tex, GameObject.Find("CreditBoard").renderer.material.mainTexture);
		Assert.Equal(-1.2f, GameObject.Find("garCheckBg").transform.position.x, 3);
		Assert.Equal(0.6f, GameObject.Find("ButtonTwitter").transform.position.x, 3);
		Assert.Equal(0.5f, GameObject.Find("ribbon").transform.position.x, 3);
		Assert.Equal(-0.05f, GameObject.Find("LeftCharacter").transform.position.y, 3);
		Assert.Equal(new Vector3(1.06f, 1.12f, 1), GameObject.Find("GarlicRibbon1").transform.localScale);
		Assert.Same(jp, GameObject.Find("DialogText2").GetComponent<TextMesh>().font);
		Assert.Equal(64, GameObject.Find("DialogText").GetComponent<TextMesh>().fontSize);
	}

	[Fact]
	public void J13_WideScreenKeepsTheLayout()
	{
		// At 1920×1080 the layout scripts leave garCheckBg at x = 0.
		Screen.width = 1920; Screen.height = 1080;
		Engine.RegisterScene(0, () =>
		{
			Engine.Make("garCheckBg");
			Engine.Make("Layout", typeof(iOSMenuBG), typeof(iOSMoveButtons), typeof(GarlicRibbonZoom));
		});
		Engine.LoadScene(0);
		Engine.Frame(1f / 30f);
		Assert.Equal(0f, GameObject.Find("garCheckBg").transform.position.x);
	}
}
