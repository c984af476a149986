/*
 * Plays whole-level scenarios on a scripted test engine. LevelTest builds a level scene in code
 * (the camera with its HUD, the pointer object, the bat, the ground, and the girl with her
 * children) and supplies pointer and timing helpers. Each PointerAndGirlTests fact adds its own
 * objects through Level's extra callback, then steps frames and asserts on positions, flags and
 * events. Pointer input is a world point turned into screen pixels by the main camera, so Level
 * must run before any Press, Move or Tap. Press, Move and Release each advance one frame of DT,
 * and Level resets the shared static state (inventory, chosen powers, saved keys) on every call.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>A level as its scene holds it: camera with the HUD, pointer, the girl, the bat, ground.</summary>
public abstract class LevelTest : SceneTest
{
	/// <summary>
	/// Thirty frames per second; every frame helper and every timed wait in these tests steps by
	/// this amount.
	/// </summary>
	protected const float DT = 1f / 30f;
	/// <summary>
	/// Filled from the singletons at the end of Level, so these stay null until Level has run;
	/// ground is the exception and is set inside the builder.
	/// </summary>
	protected VampGirl vg;
	protected LevelGUIManager gui;
	protected FingerManager finger;
	protected GameObject ground;

	/// <summary>
	/// Makes an object with a tag and the given components. The parent is set before the position,
	/// so pos is a world position. Any Audio component is given an eight-slot clip array and an
	/// AudioSource added to the same object.
	/// </summary>
	protected static GameObject Obj(string name, string tag, Vector3 pos, Transform parent, params Type[] types)
	{
		GameObject g = Engine.Make(name, types);
		g.tag = tag;
		if (parent != null) g.transform.parent = parent;
		g.transform.position = pos;
		Audio a = g.GetComponent<Audio>();
		if (a != null) { a.clipArray = new AudioClip[8]; a.source = g.AddComponent<AudioSource>(); }
		return g;
	}
	/// <summary>
	/// Reuses a collider of type T if the object already has one, and adds one otherwise. Only a
	/// BoxCollider gets the size; a collider of any other type comes back unchanged.
	/// </summary>
	protected static T Box<T>(GameObject g, Vector3 size) where T : Collider
	{
		T c = g.GetComponent<T>() ?? g.AddComponent<T>();
		if (c is BoxCollider) ((BoxCollider)(Collider)c).size = size;
		return c;
	}
	/// <summary>
	/// Like Obj, but it starts from Engine.Prefab, for objects that other components clone. The
	/// same Audio setup applies.
	/// </summary>
	protected static GameObject Prefab(string name, params Type[] types)
	{
		GameObject g = Engine.Prefab(name);
		foreach (Type t in types) g.AddComponent(t);
		Audio a = g.GetComponent<Audio>();
		if (a != null) { a.clipArray = new AudioClip[8]; a.source = g.AddComponent<AudioSource>(); }
		return g;
	}

	/// <summary>Chooses power i as the player does, by its key on the HUD (saved as Power0..3 = Q W E R).</summary>
	protected static void Choose(int power)
	{
		// An index outside 0..3 throws from the array lookup, so only the four saved keys can be
		// pressed.
		Engine.PressKey(new[] { KeyCode.Q, KeyCode.W, KeyCode.E, KeyCode.R }[power]);
	}

	/// <summary>Builds and loads the level; extra adds the objects of one test. The level starts in its static phase.</summary>
	protected void Level(Action extra = null)
	{
		// The inventory and the static power selection would carry over between tests. Each level
		// therefore starts with an empty inventory and the bat power chosen for both phases.
		Inventory.resetInv();
		// Saves key i as the letter at position i, so Power2 is "E", matching the keys Choose
		// presses.
		for (int i = 0; i < 4; i++) PlayerPrefs.SetString("Power" + i, "QWER".Substring(i, 1));
		VampGirl.selectedStaticPower = BatPowerStatic.BAT_POWER;
		VampGirl.selectedDynamicPower = BatPowerDynamic.BAT_POWER;
		// The builder runs while level 1 loads. extra runs last, after the girl and all her
		// children exist, so a test's objects can refer to them.
		Load(1, () =>
		{
			// The camera sits at z -10 facing the z 0 plane of the girl and the items. Its
			// orthographic size of 2 is the start size that the zoom test returns to.
			GameObject cam = Obj("Main Camera", "MainCamera", new Vector3(0, 0, -10), null, typeof(Camera), typeof(LevelGUIManager));
			cam.GetComponent<Camera>().orthographicSize = 2f;
			Obj("GameVariables", "gamevariables", Vector3.zero, null, typeof(GameVariables));
			Obj("LevelManager", "Untagged", Vector3.zero, null, typeof(LevelManager));
			// One pointer object carries the finger, the input and both rod components. The rods
			// get their particle and their prefabs on the next lines.
			GameObject f = Obj("Finger", "finger", new Vector3(0, 0, -10), null, typeof(FingerManager), typeof(InputManager), typeof(TeleportRod), typeof(IllusionRod), typeof(Audio));
			f.GetComponent<TeleportRod>().particle = Obj("TeleportParticles", "Untagged", new Vector3(0, 0, -20), null, typeof(ParticleSystem)).transform;
			f.GetComponent<IllusionRod>().crystalPrefab = Prefab("Crystal", typeof(MeshRenderer)).transform;
			f.GetComponent<IllusionRod>().illPrefab = Prefab("Hologram", typeof(MeshRenderer)).transform;
			GameObject bat = Obj("Bat", "Untagged", new Vector3(0, 0, -14), null, typeof(BatGenerator), typeof(ParticleSystem), typeof(BoxCollider), typeof(Audio));
			// The bat gets four named child markers, all at its own position.
			foreach (string s in new[] { "LeftBat", "RightBat", "TopBat", "BottomBat" }) Obj(s, "Untagged", bat.transform.position, bat.transform);
			ground = Obj("Ground", "Untagged", new Vector3(0, -0.5f, 0), null);
			// The ground is a 40-wide box centred at y -0.5 with height 0.6, so its top is at -0.5
			// + 0.3 = -0.2.
			ground.layer = 10;
			Box<BoxCollider>(ground, new Vector3(40, 0.6f, 2));
			// With gravity off, the girl's height changes only through what the game code does to
			// her. Her capsule is 0.4 high with a 0.1 radius.
			GameObject p = Obj("VampGirl", "Player", Vector3.zero, null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(MeshRenderer), typeof(Audio), typeof(EvilIllusion), typeof(VampGirl));
			p.GetComponent<Rigidbody>().useGravity = false;
			CapsuleCollider cc = p.GetComponent<CapsuleCollider>(); cc.radius = 0.1f; cc.height = 0.4f;
			Obj("SunblockEffectParticles", "Untagged", Vector3.zero, p.transform);
			Obj("MagicSmoke", "Untagged", Vector3.zero, p.transform, typeof(MeshRenderer), typeof(AnimationHelper), typeof(MagicSmoke));
			Obj("Emote", "Untagged", Vector3.zero, p.transform, typeof(MeshRenderer), typeof(EmoteManager)).GetComponent<EmoteManager>().emotesTex = new Texture[5];
			// A small trigger box on the LightCollider child; the burn test calls its trigger
			// handlers directly.
			GameObject lc = Obj("LightCollider", "Untagged", Vector3.zero, p.transform, typeof(LightCollider));
			Box<BoxCollider>(lc, new Vector3(0.1f, 0.1f, 0.1f)).isTrigger = true;
			VampGirl v = p.GetComponent<VampGirl>();
			// The girl's demon and light collider, and EvilIllusion's evil transform, are wired
			// here by hand.
			v.demon = Obj("Demon", "Untagged", Vector3.zero, p.transform, typeof(MeshRenderer)).transform;
			v.lightCollider = lc.GetComponent<Collider>();
			p.GetComponent<EvilIllusion>().evil = Obj("Evil", "Untagged", new Vector3(0, 0, 5), null, typeof(MeshRenderer)).transform;
			if (extra != null) extra();
		});
		// Read only after Load returns, from the singletons the loaded objects set up.
		vg = VampGirl.Instance;
		gui = LevelGUIManager.Instance;
		finger = FingerManager.Instance;
	}

	/// <summary>
	/// Projects a point on the z 0 plane through the main camera. The result depends on the
	/// camera's position and orthographic size, so zooming changes where a given world point lands
	/// on screen.
	/// </summary>
	protected static Vector3 Scr(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }
	/// <summary>
	/// Press sets the position and holds the button for one frame. Move changes only the position
	/// and leaves the button as it was. Release lifts the button for one frame.
	/// </summary>
	protected static void Press(float x, float y) { Input.mousePosition = Scr(x, y); Input.SetButton(0, true); Engine.Frame(DT); }
	protected static void Move(float x, float y) { Input.mousePosition = Scr(x, y); Engine.Frame(DT); }
	protected static void Release() { Input.SetButton(0, false); Engine.Frame(DT); }
	protected static void Tap(float x, float y) { Press(x, y); Release(); }
	/// <summary>
	/// Builds a collision with a single contact at point whose other collider is other, for
	/// handlers that read contacts.
	/// </summary>
	protected static Collision Hit(Collider other, Vector3 point)
	{
		return new Collision(other) { contacts = new[] { new ContactPoint { point = point, otherCollider = other } } };
	}
	/// <summary>Starts the run and waits out the girl's three seconds of standing still.</summary>
	protected void Run()
	{
		// Switches the level to its dynamic phase. The 3.1 seconds run a tenth of a second past
		// the three-second stand.
		LevelEventManager.TriggerGameDynamicStart();
		Engine.Seconds(3.1f, DT);
	}
	protected static GameObject ManipBox(string name, Vector3 pos, Type type = null)
	{
		// The manipulableObject tag is the one the pointer tests press on. type names the movement
		// component, defaulting to ManipulationBox, and can be, for example, ManipulationChal or
		// ManipulationWagon.
		GameObject b = Obj(name, "manipulableObject", pos, null, typeof(Rigidbody), typeof(BoxCollider), typeof(Audio), typeof(ScriptWrapper), type ?? typeof(ManipulationBox));
		// With gravity off, the box keeps its height unless something moves it.
		b.GetComponent<Rigidbody>().useGravity = false;
		// The box sits at z 1; its collider reaches the plane of the girl and the items.
		Box<BoxCollider>(b, new Vector3(0.4f, 0.4f, 4));
		return b;
	}
}

public class PointerAndGirlTests : LevelTest
{
	[Fact]
	public void J18_PointerHandsAPressOnABoxToItsBatMove()
	{
		GameObject box = null;
		Level(() => box = ManipBox("Crate", new Vector3(0.5f, 0, 1)));
		// The press lands on the box centre, so the box becomes the pointer's target and turns
		// kinematic while held.
		Press(0.5f, 0);
		Assert.Same(box, finger.target);
		Assert.True(box.rigidbody.isKinematic);
		// Only x follows the pointer here: the box reaches 1.5 while y stays at 0, even though the
		// pointer is at 0.3.
		Move(1.5f, 0.3f);
		Assert.Equal(1.5f, box.transform.position.x, 2);
		Assert.Equal(0f, box.transform.position.y, 2);
		// Release hands the box back to physics, clears the target and returns the pointer to its
		// camera depth.
		Release();
		Assert.False(box.rigidbody.isKinematic);
		Assert.Null(finger.target);
		Assert.Equal(finger.CameraLayerDepth, finger.transform.position.z);
	}

	[Fact]
	public void J18_AClickOnAHudButtonLeavesTheNextPressToTheLevel()
	{
		GameObject box = null;
		Level(() => box = ManipBox("Crate", new Vector3(0.5f, 0, 1)));
		// The HUD click must not swallow the press that follows it; that press still starts a drag
		// on the box.
		Assert.True(Engine.ClickButton("Bat"));
		Press(0.5f, 0);
		Assert.Same(box, finger.target);
		Assert.True(box.rigidbody.isKinematic);
		Release();
	}

	[Fact]
	public void J19_GirlWalksInTheRunTurnsAtAWallAndCompletesAtLevelEnd()
	{
		Collider wall = null, end = null;
		Level(() =>
		{
			wall = Box<BoxCollider>(Obj("Wall", "Untagged", new Vector3(3, 0.2f, 0), null), new Vector3(0.2f, 1, 1));
			end = Box<BoxCollider>(Obj("End", "levelend", new Vector3(-3, 0, 0), null), Vector3.one);
		});
		// Before Run the level is static, so after a full second she is still at x 0.
		Engine.Seconds(1, DT);
		Assert.Equal(0f, vg.transform.position.x);
		Run();
		// Two seconds of walking take her right, past x 0.1.
		Engine.Seconds(2, DT);
		float x = vg.transform.position.x;
		Assert.True(x > 0.1f);
		// A wall contact 0.1 ahead of her makes her turn back; one second later she is left of
		// where she hit it.
		Engine.Call(vg, "OnCollisionEnter", Hit(wall, new Vector3(x + 0.1f, 0, 0)));
		Assert.True(vg.BackwardMove);
		Engine.Seconds(1, DT);
		Assert.True(vg.transform.position.x < x);
		// Entering a trigger tagged levelend completes the level.
		Engine.Call(vg, "OnTriggerEnter", end);
		Assert.Equal(LevelStatus.Complete, LevelEventManager.LevelStatus);
	}

	[Fact]
	public void J20_ADraggedBoxCarriesTheBoxOnItAndStopsAtTheNextBox()
	{
		GameObject a = null, b = null, c = null;
		Level(() => { a = ManipBox("A", new Vector3(0.5f, 0, 1)); b = ManipBox("B", new Vector3(0.5f, 0.4f, 1)); c = ManipBox("C", new Vector3(2, 0, 0)); });
		// Every box is placed at depth 1.
		Assert.Equal(1f, c.transform.position.z);
		// B landing on A records A as B's waiting parent; the frame that follows lets this take
		// effect.
		Engine.Call(b.GetComponent<ManipulationBox>(), "OnCollisionEnter", new Collision(a.collider));
		Engine.Frame(DT);
		Assert.Same(a.transform, b.GetComponent<ManipulationBox>().waitingParent);
		// Pressing A makes the waiting B its child, so B moves with A.
		Press(0.5f, 0);
		Assert.Same(a.transform, b.transform.parent);
		// The pointer goes to x 3, but A stops short of C. C's centre at 2, minus both half-widths
		// of 0.2 and a 0.01 gap, gives 1.59. B stays over A.
		Move(3, 0);
		Assert.Equal(2 - 0.4f - 0.01f, a.transform.position.x, 2);
		Assert.Equal(a.transform.position.x, b.transform.position.x, 3);
		// On release B is detached from A again.
		Release();
		Assert.Null(b.transform.parent);
		// A hard landing sounds at the 0.5 default when no volume is saved.
		b.rigidbody.velocity = new Vector3(0, -1.5f, 0);
		Engine.Frame(DT);
		// The downward speed of 1.5 is set one frame before the ground collision is reported.
		Engine.Call(b.GetComponent<ManipulationBox>(), "OnCollisionEnter", new Collision(ground.collider));
		Assert.Equal(0.5f, b.audio.ShotVolume);
	}

	[Fact]
	public void Box_ItsDustEmitterStaysUprightUnderATiltedBox()
	{
		GameObject box = null, dust = null;
		Level(() =>
		{
			box = ManipBox("Crate", new Vector3(0.5f, 0, 1));
			dust = Obj("Dust", "Untagged", new Vector3(0.5f, -0.2f, 1), box.transform, typeof(ParticleSystem), typeof(DustEmiter));
		});
		// Tilts the box 30 degrees about z. After three frames the child emitter's rotation has no
		// z component.
		box.transform.rotation = Quaternion.Euler(0, 0, 30);
		Engine.Frames(3, DT);
		Assert.Equal(0f, dust.transform.rotation.z, 3);
	}

	[Fact]
	public void J21_ATapOnAHangingChandelierBreaksItsJointAndItFallsAway()
	{
		GameObject ch = null;
		Level(() =>
		{
			ch = ManipBox("Chandelier", new Vector3(1, 1, 1), typeof(ManipulationChal));
			ch.AddComponent<HingeJoint>();
			Obj("Candle0", "Untagged", ch.transform.position, ch.transform);
			Obj("Candle1", "Untagged", ch.transform.position, ch.transform);
		});
		// Its parts no longer follow it.
		Assert.Equal(0, ch.transform.childCount);
		// A tap breaks the hinge by setting its break force to zero.
		Tap(1, 1);
		Assert.Equal(0f, ch.hingeJoint.breakForce);
		// The chandelier is still found at 3.9 s and gone by 4.1 s, so its removal falls in
		// between.
		Engine.Seconds(3.9f, DT);
		Assert.NotNull(GameObject.Find("Chandelier"));
		Engine.Seconds(0.2f, DT);
		Assert.Null(GameObject.Find("Chandelier"));
	}

	[Fact]
	public void J22_TheCrankOpensOnTheFirstTouchAndTurningItRaisesTheLift()
	{
		Transform lift = null, wheel = null, gears = null;
		Level(() =>
		{
			GameObject m = Obj("Machine", "Untagged", new Vector3(-2, 0, 1), null);
			Obj("glow", "Untagged", m.transform.position, m.transform, typeof(MeshRenderer));
			GameObject holder = Obj("GearHolder", "Untagged", m.transform.position, m.transform);
			gears = Obj("Gears", "Untagged", m.transform.position, holder.transform, typeof(GearManager)).transform;
			Obj("Gear1", "Untagged", m.transform.position, gears, typeof(MeshRenderer));
			lift = Obj("Elevator", "elevator", new Vector3(-2, -0.3f, 0), null, typeof(Elevator)).transform;
			Box<BoxCollider>(lift.gameObject, new Vector3(1, 0.2f, 1));
			Transform f0 = Obj("Floor0", "Untagged", new Vector3(-3, -0.5f, 0), null, typeof(BoxCollider)).transform;
			Transform f1 = Box<BoxCollider>(Obj("Floor1", "Untagged", new Vector3(-3, 1.5f, 0), null), new Vector3(1, 0.2f, 1)).transform;
			Box<BoxCollider>(f0.gameObject, new Vector3(1, 0.6f, 1));
			lift.GetComponent<Elevator>().flors = new[] { f0, f1 };
			wheel = Obj("Wheel", "interactiveObject", new Vector3(-1, 1, 1), null, typeof(BoxCollider), typeof(MeshRenderer), typeof(Audio), typeof(ManipulationWheel)).transform;
			Box<BoxCollider>(wheel.gameObject, new Vector3(0.4f, 0.4f, 0.4f));
			Obj("VirtualManiWheel", "Untagged", wheel.position, wheel);
			ManipulationWheel w = wheel.GetComponent<ManipulationWheel>();
			w.vgm = Obj("VirtualGearManager", "Untagged", wheel.position, wheel, typeof(GearManager)).transform;
			w.gm = gears; w.el = lift;
		});
		// The dynamic start fires without Run's wait; the crank can be used at once.
		LevelEventManager.TriggerGameDynamicStart();
		// The first tap opens the crank: the glow shows, and one frame later the wheel sits at
		// (1.6, 0, -1.2).
		Tap(-1, 1);
		Assert.True(GameObject.Find("glow").renderer.enabled);
		Engine.Frame(DT);
		Vector3 c = wheel.position;
		Assert.Equal(new Vector3(1.6f, 0, -1.2f), c);
		// The drag starts 0.5 right of the wheel centre and steps around a circle of radius 0.5 in
		// 10-degree steps down to -90 degrees, a quarter turn clockwise.
		Press(c.x + 0.5f, c.y);
		for (int a = 10; a <= 90; a += 10) Move(c.x + 0.5f * Mathf.Cos(-a * Mathf.Deg2Rad), c.y + 0.5f * Mathf.Sin(-a * Mathf.Deg2Rad));
		Release();
		// A 90-degree turn out of 720 raises the lift by 1.8 × 90 / 720 = 0.225, from -0.3 to
		// -0.075. The lift is still moving after release.
		Assert.Equal(-0.3f + 1.8f * 90 / 720, lift.position.y, 3);
		Assert.True(lift.GetComponent<Elevator>().inMove);
		// The first gear reads 270 degrees, which is -90 after subtracting 360.
		Assert.Equal(-90f, gears.GetChild(0).eulerAngles.z - 360, 1);
		// After 3.2 s the lift has stopped, the glow is off, and the wheel is back at x -1, y 1,
		// but at z -1.1.
		Engine.Seconds(3.2f, DT);
		Assert.False(lift.GetComponent<Elevator>().inMove);
		Assert.False(GameObject.Find("glow").renderer.enabled);
		Assert.Equal(new Vector3(-1, 1, -1.1f), wheel.position);
		// A checkpoint puts the lift back at -0.3 and the gear back at 0 degrees.
		LevelEventManager.TriggerCheckpoint();
		Assert.Equal(-0.3f, lift.position.y, 3);
		Assert.Equal(0f, gears.GetChild(0).eulerAngles.z, 1);
	}

	[Fact]
	public void J23_ASignDraggedLeftTurnsTheGirlBack()
	{
		GameObject sign = null;
		Level(() => sign = Obj("Sign", "arrow", new Vector3(1, 0.5f, 0.5f), null, typeof(BoxCollider), typeof(MeshRenderer), typeof(Audio), typeof(SignManager)));
		// Dragging the sign from x 1 to x 0 points it LEFT, turns it 180 degrees and plays its
		// sound at 0.5.
		Press(1, 0.5f);
		Move(0, 0.6f);
		Release();
		Assert.Equal(SignStatus.LEFT, sign.GetComponent<SignManager>().currentdir);
		Assert.Equal(180f, sign.transform.eulerAngles.z, 1);
		Assert.Equal(0.5f, sign.audio.ShotVolume);
		Run();
		// During the run the turned sign makes her walk backward, mirrored by a negative x scale.
		Engine.Call(vg, "OnTriggerEnter", sign.collider);
		Assert.True(vg.BackwardMove);
		Assert.True(vg.transform.localScale.x < 0);
	}

	[Fact]
	public void Pointer_ScrollZoomsTheGameplayCameraBetweenItsStartSizeAndMaxZoom()
	{
		// The zoom component is added to the camera inside the builder, so it is there when the
		// level loads.
		Level(() => Camera.main.gameObject.AddComponent<DynamicCameraGameplay>());
		Camera cam = Camera.main;
		// One scroll of 25 grows size 2 to 2.1; twenty more scrolls clamp it at MAX_ZOOM.
		Input.SetScroll(25); Engine.Frame(DT);
		Assert.Equal(2.1f, cam.orthographicSize, 3);
		for (int i = 0; i < 20; i++) { Input.SetScroll(25); Engine.Frame(DT); }
		Assert.Equal(GamePreferences.MAX_ZOOM, cam.orthographicSize);
		// While the HUD blocks input, scrolling does nothing.
		gui.GUIBlock = true;
		Input.SetScroll(-50); Engine.Frame(DT);
		Assert.Equal(GamePreferences.MAX_ZOOM, cam.orthographicSize);
		gui.GUIBlock = false;
		// Scrolling back clamps at 2, the size Level gave the camera.
		for (int i = 0; i < 20; i++) { Input.SetScroll(-50); Engine.Frame(DT); }
		Assert.Equal(2f, cam.orthographicSize);
	}

	[Fact]
	public void Pointer_AimingTheGrenadeOrAnotherPowerLeavesTheBoxWhereItIs()
	{
		GameObject box = null;
		Level(() => box = ManipBox("Crate", new Vector3(0.5f, 0, 1)));
		// With the grenade flag set, a full drag over the box leaves it at x 0.5.
		GameVariables.Instance.grenadeBlock = true;
		Press(0.5f, 0); Move(1.5f, 0); Release();
		Assert.Equal(0.5f, box.transform.position.x);
		GameVariables.Instance.grenadeBlock = false;
		// Choosing the sheep power by its key also leaves the box in place, and not kinematic.
		Choose((int)BatPowerStatic.SHEEP_POWER);
		Press(0.5f, 0); Move(1.5f, 0); Release();
		Assert.Equal(0.5f, box.transform.position.x);
		Assert.False(box.rigidbody.isKinematic);
	}

	[Fact]
	public void Girl_BurnsOnlyInTheRunDiesOnceAndDiesToAHardLandingOrAnEnemy()
	{
		Collider light = null, knight = null;
		Level(() => { light = Obj("Ray", "light", Vector3.zero, null, typeof(BoxCollider)).collider; knight = Obj("Knight", "enemy", Vector3.zero, null, typeof(BoxCollider)).collider; });
		int fails = 0;
		// fails counts every OnLevelFail raised from here on.
		LevelEventManager.OnLevelFail += () => fails++;
		LightCollider lc = vg.GetComponentInChildren<LightCollider>();
		// Light before Run does not burn her.
		Engine.Call(lc, "OnTriggerEnter", light);
		Assert.Equal(0, fails);
		Run();
		// During the run, an enter followed by a stay fails the level once, not twice.
		Engine.Call(lc, "OnTriggerEnter", light);
		Engine.Call(lc, "OnTriggerStay", light);
		Assert.Equal(1, fails);
		// Each checkpoint followed by Run restarts the run, ready for the next way to die.
		LevelEventManager.TriggerCheckpoint();
		Run();
		// She falls at speed 3 for one frame, then her velocity is zeroed before the ground
		// collision; that landing still fails the level.
		vg.rigidbody.velocity = new Vector3(0, -3, 0);
		Engine.Frame(DT);
		vg.rigidbody.velocity = Vector3.zero;
		Engine.Call(vg, "OnCollisionEnter", new Collision(ground.collider));
		Assert.Equal(2, fails);
		LevelEventManager.TriggerCheckpoint();
		Run();
		// Touching the enemy-tagged knight fails the level a third time.
		Engine.Call(vg, "OnCollisionEnter", new Collision(knight));
		Assert.Equal(3, fails);
	}

	[Fact]
	public void Girl_ASignUpTakesHerOntoTheStairsAndSheClimbs()
	{
		GameObject sign = null, stairs = null;
		Level(() =>
		{
			sign = Obj("Sign", "arrow", Vector3.zero, null, typeof(BoxCollider), typeof(MeshRenderer), typeof(Audio), typeof(SignManager));
			// An UP sign, set on the left.
			SignManager sm = sign.GetComponent<SignManager>(); sm.updir = true; sm.currentdir = SignStatus.UP; sm.onLeft = true;
			stairs = Obj("Stairs", "stairs", new Vector3(1, 0.5f, 0), null, typeof(BoxCollider));
		});
		Run();
		// The UP sign makes her move up and forward. The stairs trigger then makes her kinematic
		// and moving vertically.
		Engine.Call(vg, "OnTriggerEnter", sign.collider);
		Assert.True(vg.UpMove && vg.ForwardMove);
		Engine.Call(vg, "OnTriggerEnter", stairs.collider);
		Assert.True(vg.verticalMove && vg.rigidbody.isKinematic);
		Vector3 p = vg.transform.position;
		// Over two seconds she climbs a 30-degree slope: dy = dx × tan 30°, about 0.577 dx.
		Engine.Seconds(2, DT);
		Vector3 d = vg.transform.position - p;
		Assert.True(d.x > 0.01f);
		Assert.Equal(d.x * Mathf.Tan(30 * Mathf.Deg2Rad), d.y, 3);
		// Leaving the stairs turns off both vertical movement and kinematic.
		Engine.Call(vg, "OnTriggerExit", stairs.collider);
		Assert.False(vg.verticalMove || vg.rigidbody.isKinematic);
	}

	[Fact]
	public void Girl_RidesALiftAndFollowsItsArrowOnceTheArrowHasSettled()
	{
		GameObject lift = null, arrow = null;
		Level(() =>
		{
			lift = Obj("Elevator", "elevator", new Vector3(0, -0.3f, 0), null, typeof(BoxCollider), typeof(Elevator));
			GameObject sign = Obj("LiftSign", "Untagged", new Vector3(0, 1, 0), null, typeof(MeshRenderer), typeof(Audio), typeof(SignManager));
			arrow = Obj("LiftArrow", "elevatorarrow", Vector3.zero, sign.transform, typeof(BoxCollider), typeof(EleTrigger));
		});
		Run();
		// Landing on the lift parents her to it.
		Engine.Call(vg, "OnCollisionEnter", new Collision(lift.collider));
		Assert.Same(lift.transform, vg.transform.parent);
		// The lift's sign is turned LEFT; its arrow child is the trigger she stays in.
		GameObject.Find("LiftSign").GetComponent<SignManager>().currentdir = SignStatus.LEFT;
		Engine.Frame(DT);
		// Right after the turn, the arrow leaves her moving vertically and forward. After 0.9 s
		// the same stay turns her back and ends the vertical move.
		Engine.Call(vg, "OnTriggerStay", arrow.collider);
		Assert.True(vg.eleVerMove && vg.ForwardMove);
		Engine.Seconds(0.9f, DT);
		Engine.Call(vg, "OnTriggerStay", arrow.collider);
		Assert.True(vg.BackwardMove);
		Assert.False(vg.eleVerMove);
		// Leaving the lift unparents her.
		Engine.Call(vg, "OnCollisionExit", new Collision(lift.collider));
		Assert.Null(vg.transform.parent);
	}

	[Fact]
	public void Girl_PicksGarlicAndItemsInSightAndACheckpointPutsThemBack()
	{
		GameObject garlic = null, grenade = null, hidden = null, crate = null;
		// Each item is a pickupitem with an ItemTrigger child at its position.
		Func<string, float, GameObject> item = (n, x) =>
		{
			GameObject g = Obj(n, "pickupitem", new Vector3(x, 0, 0), null, typeof(BoxCollider), typeof(MeshRenderer), typeof(PickUpItems));
			Obj("ItemTrigger", "Untagged", g.transform.position, g.transform, typeof(ItemTrigger));
			return g;
		};
		Level(() => { garlic = item("Garlic", 1); grenade = item("Grenade", 2); hidden = item("Invisibility", 3); crate = ManipBox("Crate", new Vector3(3, 0, 0)); });
		// The crate entering the Invisibility item's trigger keeps that item from being picked up
		// later, although it stays active.
		Engine.Call(hidden.GetComponentInChildren<ItemTrigger>(), "OnTriggerEnter", crate.collider);
		Vector3 start = vg.transform.position;
		Run();
		// She walks into all three: the garlic counts on her, the grenade goes to the inventory,
		// and the hidden one is left where it is.
		foreach (GameObject g in new[] { garlic, grenade, hidden }) Engine.Call(vg, "OnTriggerEnter", g.collider);
		Assert.Equal(1, vg.garlicCount);
		Assert.Equal(1, Inventory.GetItemAmount(Inventory.Items.Grenade));
		Assert.Equal(0, Inventory.GetItemAmount(Inventory.Items.Invisibility));
		Assert.True(hidden.activeSelf);
		Assert.False(garlic.activeSelf || grenade.activeSelf);
		Engine.Frame(DT);
		Assert.True(vg.em.renderer.enabled);
		// A checkpoint empties both counts, reactivates the picked items and returns her to her
		// start position.
		LevelEventManager.TriggerCheckpoint();
		Assert.Equal(0, vg.garlicCount);
		Assert.Equal(0, Inventory.GetItemAmount(Inventory.Items.Grenade));
		Assert.True(garlic.activeSelf && grenade.activeSelf);
		Assert.Equal(start, vg.transform.position);
	}

	[Fact]
	public void Box_HeldBoxShowsItsBatsWhileHeldAndRidesAMovingLift()
	{
		GameObject box = null, v = null, w = null; Elevator lift = null;
		Level(() =>
		{
			box = ManipBox("Crate", new Vector3(-1, 0, 1), typeof(ManipulationBox));
			v = ManipBox("V", new Vector3(-0.1f, 0.4f, 1));
			w = ManipBox("W", new Vector3(0.1f, 0.4f, 1));
			// The crate gets the bat visual with the MiniBat prefab; while it is held there are
			// eight clones.
			box.AddComponent<BatVisualBox>().bat = Prefab("MiniBat").transform;
			lift = Obj("Elevator", "elevator", new Vector3(3, -0.3f, 1), null, typeof(BoxCollider), typeof(Elevator)).GetComponent<Elevator>();
			Transform f0 = Obj("Floor0", "Untagged", new Vector3(-3, -0.5f, 0), null, typeof(BoxCollider)).transform;
			lift.flors = new[] { f0, Obj("Floor1", "Untagged", new Vector3(-3, 1.5f, 0), null, typeof(BoxCollider)).transform };
		});
		Press(-1, 0);
		Engine.Frame(DT);
		Assert.Equal(8, Bats().Count);
		Move(0, 0);
		Engine.Frame(DT);
		// After moving to x 0, every bat is within 0.21 of it, just beyond the crate's 0.2
		// half-width.
		foreach (Transform b in Bats()) Assert.InRange(b.position.x, -0.21f, 0.21f);
		Release();
		Engine.Frame(DT);
		// Release plus one frame removes every clone.
		Assert.Empty(Bats());
		// Two boxes stand on the crate where it was put and ride the lift with it.
		foreach (GameObject g in new[] { v, w }) Engine.Call(g.GetComponent<ManipulationBox>(), "OnCollisionEnter", new Collision(box.collider));
		// The crate lands on the lift. The lift is then moved under it to x 0 and asked for
		// position 0.5, which it accepts.
		Engine.Call(box.GetComponent<ManipulationBox>(), "OnCollisionEnter", new Collision(lift.collider));
		lift.transform.position = new Vector3(0, -0.3f, 1);
		Assert.True(lift.trySetPosition(0.5f));
		Engine.Frame(DT);
		Assert.Same(lift.transform, box.transform.parent);
		float yb = box.transform.position.y, yl = lift.transform.position.y;
		// Setting SetPosition moves the lift at once, and the crate rises by the same height. The
		// lift ends more than 0.5 above where it was.
		lift.SetPosition = 0.5f;
		Assert.Equal(lift.transform.position.y - yl, box.transform.position.y - yb, 3);
		Assert.True(lift.transform.position.y > yl + 0.5f);
		Assert.Same(box.transform, w.transform.parent);
		// Within 0.2 s all three parent links are gone.
		Engine.Seconds(0.2f, DT);
		Assert.Null(box.transform.parent);
		Assert.Null(v.transform.parent);
		Assert.Null(w.transform.parent);
	}
	/// <summary>
	/// Clones are found by name among all transforms: MiniBat plus the "(Clone)" suffix Unity gives
	/// instantiated copies.
	/// </summary>
	static System.Collections.Generic.List<Transform> Bats()
	{
		var r = new System.Collections.Generic.List<Transform>();
		foreach (Transform t in GameObject.FindObjectsOfType(typeof(Transform))) if (t.name == "MiniBat(Clone)") r.Add(t);
		return r;
	}

	[Fact]
	public void Handled_AWagonIsPushedTowardThePointerThroughItsHandleAndAHangerBreaksOnTheSecondTouch()
	{
		GameObject wagon = null, hanger = null; FingerGame fg = null;
		Level(() =>
		{
			wagon = ManipBox("Wagon", new Vector3(1, 0, 1), typeof(ManipulationWagon));
			wagon.AddComponent<BatVisualBox>().bat = Prefab("MiniBat").transform;
			foreach (string w in new[] { "wheelF", "wheelB" }) Obj("wheeltex", "Untagged", wagon.transform.position, Obj(w, "Untagged", new Vector3(1, -0.2f, 1), wagon.transform, typeof(WheelCollider)).transform);
			Obj("Handle", "manipulableObject", new Vector3(1, 0.3f, 0.5f), wagon.transform, typeof(BoxCollider), typeof(ScriptWrapper), typeof(ManipulationChild)).GetComponent<BoxCollider>().size = Vector3.one * 0.2f;
			fg = Obj("FingerGame", "Untagged", Vector3.zero, null, typeof(FingerGame)).GetComponent<FingerGame>();
			fg.camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
			hanger = Obj("Hanger", "manipulatebox", new Vector3(-2, 1, 1), null, typeof(Rigidbody), typeof(SphereCollider), typeof(ManipulateHanger));
			hanger.collider.isTrigger = true;
			Obj("Rope", "Untagged", hanger.transform.position, hanger.transform, typeof(HingeJoint));
		});
		// The press hits the Handle child, which passes the drag on to the wagon. After a second
		// the wagon has moved right past 1.05 and shows eight bats.
		Press(1, 0.3f);
		Move(3, 0.3f);
		Engine.Seconds(1, DT);
		Assert.True(wagon.transform.position.x > 1.05f);
		Assert.Equal(8, Bats().Count);
		Release();
		Engine.Frame(DT);
		Assert.Empty(Bats());
		// Two touches, each a press at the hanger, the finger trigger, six frames and a release.
		// After the second touch the hanger is no longer a trigger and the rope's hinge is gone.
		for (int i = 0; i < 2; i++)
		{
			Press(-2, 1);
			Engine.Call(fg, "OnTriggerEnter", hanger.collider);
			Engine.Frames(6, DT);
			Release();
		}
		Assert.False(hanger.collider.isTrigger);
		Assert.Null(GameObject.Find("Rope").hingeJoint);
	}

	[Fact]
	public void Lift_ACounterweightRisesEmptySinksUnderALoadAndMovesItsTrapTheOtherWay()
	{
		GameObject cw = null, trap = null, crate = null;
		Level(() =>
		{
			cw = Obj("boss_platform", "Untagged", new Vector3(5, 1, 0), null, typeof(Audio), typeof(Counterweight));
			Box<BoxCollider>(cw, new Vector3(1, 0.2f, 1));
			Counterweight c = cw.GetComponent<Counterweight>();
			c.upFloor = Box<BoxCollider>(Obj("Up", "Untagged", new Vector3(6, 2, 0), null), new Vector3(1, 0.2f, 1)).transform;
			c.downFloor = Box<BoxCollider>(Obj("Down", "Untagged", new Vector3(6, 0, 0), null), new Vector3(1, 0.2f, 1)).transform;
			trap = Obj("Trap", "Untagged", new Vector3(7, 0, 0), null, typeof(TrapPlatform));
			trap.GetComponent<TrapPlatform>().counter = cw.transform;
			crate = Obj("Crate", "Untagged", new Vector3(5, 1.2f, 0), null, typeof(Rigidbody));
			crate.rigidbody.isKinematic = true;
		});
		// Empty, the counterweight rises from y 1 to the up floor at y 2 within 1.5 s, while the
		// trap sits at 2 - 2 - 0.13 = -0.13.
		Engine.Seconds(1.5f, DT);
		Assert.Equal(2f, cw.transform.position.y, 3);
		Assert.Equal(2 - 2 - 0.13f, trap.transform.position.y, 3);
		// A crate given a collider on the spot lands on the counterweight and becomes its child.
		Engine.Call(cw.GetComponent<Counterweight>(), "OnCollisionEnter", new Collision(crate.AddComponent<BoxCollider>()));
		Assert.Same(cw.transform, crate.transform.parent);
		// Loaded, it sinks to the down floor at 0 while the trap rises to 2 - 0.13 = 1.87, so the
		// two move opposite ways. Exactly one clip has played, at volume 0.5.
		Engine.Seconds(1.5f, DT);
		Assert.Equal(0f, cw.transform.position.y, 3);
		Assert.Equal(2 - 0.13f, trap.transform.position.y, 3);
		Assert.Single(cw.GetComponent<AudioSource>().Played);
		Assert.Equal(0.5f, cw.audio.ShotVolume);
	}

	[Fact]
	public void Portals_TwoPortalsFacingOneWayPairAndTakeTheGirlAcrossTurningOneUnpairsThem()
	{
		// Each portal gets distinct idle and active texture names, so the test can read which set
		// a portal shows.
		Func<string, Vector3, GameObject> portal = (n, at) =>
		{
			GameObject p = Obj(n, "arrow", at, null, typeof(BoxCollider), typeof(MeshRenderer), typeof(Audio), typeof(PortalManager));
			PortalManager pm = p.GetComponent<PortalManager>();
			pm.portalsTex = new Texture[4]; pm.activeTex = new Texture[4];
			for (int i = 0; i < 4; i++) { pm.portalsTex[i] = new Texture { name = "idle" + i }; pm.activeTex[i] = new Texture { name = "on" + i }; }
			GameObject t = Obj(n + "Trig", "stairstrigger", at, p.transform, typeof(BoxCollider), typeof(StairsTrigger));
			Obj("StairsArrow", "Untagged", at, t.transform, typeof(MeshRenderer), typeof(Audio), typeof(SignManager)).GetComponent<SignManager>().currentdir = SignStatus.UP;
			return p;
		};
		GameObject a = null, b = null;
		// The PortalPack pairs A's trigger with B's, and A then shows on0.
		Level(() => { Obj("PortalPack", "Untagged", Vector3.zero, null, typeof(PortalPack)); a = portal("PortalA", new Vector3(1, 0, 0.5f)); b = portal("PortalB", new Vector3(-1.5f, 1, 0.5f)); });
		Assert.Same(GameObject.Find("PortalBTrig").transform, GameObject.Find("PortalATrig").GetComponent<StairsTrigger>().partner);
		Assert.Equal("on0", a.renderer.material.mainTexture.name);
		Run();
		// Entering A's trigger puts her at B, at x -1.5 and y 1, within 2.1 s.
		Engine.Call(vg, "OnTriggerEnter", GameObject.Find("PortalATrig").collider);
		Engine.Seconds(2.1f, DT);
		Assert.Equal(-1.5f, vg.transform.position.x, 1);
		Assert.Equal(1f, vg.transform.position.y, 3);
		// Dragging B left turns it LEFT, clears A's partner and puts A back on its idle texture.
		Press(-1.5f, 1); Move(-2.5f, 1.1f); Release();
		Assert.Equal(SignStatus.LEFT, b.GetComponent<PortalManager>().currentdir);
		Assert.Null(GameObject.Find("PortalATrig").GetComponent<StairsTrigger>().partner);
		Assert.Equal("idle0", a.renderer.material.mainTexture.name);
	}

	[Fact]
	public void Lift_RopesWheelsAndFlapsFollowTheHeight()
	{
		Transform lift = null, crane = null, gear = null, flap = null;
		Level(() =>
		{
			lift = Obj("boss_platform", "Untagged", new Vector3(5, 0, 0), null, typeof(Audio), typeof(Counterweight)).transform;
			Box<BoxCollider>(lift.gameObject, new Vector3(1, 0.2f, 1));
			Counterweight c = lift.GetComponent<Counterweight>();
			c.upFloor = Box<BoxCollider>(Obj("Up", "Untagged", new Vector3(6, 2, 0), null), new Vector3(1, 0.2f, 1)).transform;
			c.downFloor = Box<BoxCollider>(Obj("Down", "Untagged", new Vector3(6, 0, 0), null), new Vector3(1, 0.2f, 1)).transform;
			Obj("village_rope", "Untagged", lift.position, lift, typeof(MeshRenderer));
			flap = Obj("Flap", "Untagged", new Vector3(5.5f, 0, 0), lift, typeof(FlapManager)).transform;
			flap.GetComponent<FlapManager>().isRight = 1;
			crane = Obj("Crane", "Untagged", new Vector3(5, 3, 0), null, typeof(CraneManager)).transform;
			crane.GetComponent<CraneManager>().elevator = lift;
			Obj("crane_rope", "Untagged", crane.position, crane, typeof(MeshRenderer));
			Obj("village_crane_wheel", "Untagged", crane.position, crane);
			gear = Obj("Gear", "Untagged", new Vector3(5, 3, 0), lift, typeof(ElevatorRopeManager)).transform;
			ElevatorRopeManager e = gear.GetComponent<ElevatorRopeManager>();
			e.isRight = 1;
			e.upRope = Obj("UpRope", "Untagged", Vector3.zero, null, typeof(MeshRenderer)).transform;
			e.downRope = Obj("DownRope", "Untagged", Vector3.zero, null, typeof(MeshRenderer)).transform;
		});
		// At load the rope's cut height is 3.42: the crane's y of 3 plus 0.42.
		Assert.Equal(3 + 0.42f, GameObject.Find("village_rope").renderer.material.GetFloat("_CutHeight"), 3);
		// After 0.3 s the lift is partway up from 0 toward the up floor at 2.
		Engine.Seconds(0.3f, DT);
		float y = lift.position.y;
		Assert.True(y > 0.05f && y < 0.5f);
		Engine.Frame(DT);
		y = lift.position.y;
		// One more frame, then each part follows the height y. At y 0.2, for example, the crane
		// rope offset is 1.1, the wheel is at Repeat(-100, 360) = 260 degrees, and the up rope
		// offset is -0.667.
		Assert.Equal(y * 5.5f, GameObject.Find("crane_rope").renderer.material.mainTextureOffset.y, 2);
		Assert.Equal(Mathf.Repeat(-y * 500, 360), GameObject.Find("village_crane_wheel").transform.eulerAngles.z, 0);
		Assert.Equal(-y * 3.333f, gear.GetComponent<ElevatorRopeManager>().upRope.renderer.material.mainTextureOffset.y, 2);
		// After two more seconds the lift is at 2 and the flap is at 90 degrees.
		Engine.Seconds(2, DT);
		Assert.Equal(2f, lift.position.y, 3);
		Assert.Equal(90f, flap.eulerAngles.z, 1);
	}
}
