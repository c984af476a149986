/*
 * Lvl builds bare level objects inside a scene loaded with Load(0, …) and imitates the engine's
 * contact messages. LightAndGuardTests uses it to drive sunlight, shading, item pickup and guards
 * frame by frame. Cam fires the level-start event, resets both selected powers and creates the
 * shared managers and a tagged camera, and each test's scene builder calls it first. Meet sends
 * OnTriggerEnter to both sides only when both colliders are enabled and their bounds overlap, so
 * placement and size decide contact. Msg sends any message without requiring a receiver. The tests
 * then start the dynamic phase, advance time, and check level status, colliders and component
 * flags.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Builds level objects as the scenes hold them (names, tags, layers, children, fields).</summary>
static class Lvl
{
	/// <summary>
	/// Places the new object in world space on the z = 0 plane.
	/// </summary>
	public static GameObject Go(string name, float x, float y, params Type[] c)
	{
		GameObject g = Engine.Make(name, c);
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}
	/// <summary>
	/// Sets local position and unit local scale. Under a parent scaled by 0.5, as Guard's is, the
	/// child ends up half size in the world.
	/// </summary>
	public static GameObject Kid(GameObject p, string name, float x, float y, params Type[] c)
	{
		GameObject g = Engine.Make(name, c);
		g.transform.parent = p.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		g.transform.localScale = Vector3.one;
		return g;
	}
	/// <summary>
	/// At z = -10 the camera faces the z = 0 plane where every body is placed. It is returned for
	/// tests that need it.
	/// </summary>
	public static Camera Cam()
	{
		LevelEventManager.TriggerLevelStart();
		VampGirl.selectedStaticPower = BatPowerStatic.BAT_POWER;
		VampGirl.selectedDynamicPower = BatPowerDynamic.BAT_POWER;
		Go("GameVariables", 0, 0, typeof(GameVariables));
		Go("DataManager", 0, 0, typeof(DataManager)).tag = "dataManager";
		GameObject c = Go("Main Camera", 0, 0, typeof(Camera), typeof(LevelGUIManager));
		c.tag = "MainCamera";
		c.transform.position = new Vector3(0, 0, -10);
		return c.camera;
	}
	/// <summary>
	/// Seven named clips, clip0 to clip6, fill the array, so any index from 0 to 6 finds a real
	/// clip. An AudioSource is also attached.
	/// </summary>
	public static Audio Sound(GameObject g)
	{
		Audio a = g.AddComponent<Audio>();
		a.clipArray = Enumerable.Range(0, 7).Select(i => new AudioClip { name = "clip" + i }).ToArray();
		a.source = g.AddComponent<AudioSource>();
		return a;
	}
	public static EmoteManager Emote(GameObject g)
	{
		EmoteManager e = Kid(g, "Emote", 0, 0, typeof(MeshRenderer)).AddComponent<EmoteManager>();
		e.emotesTex = new Texture[5];
		return e;
	}
	/// <summary>
	/// The BoxCollider is always the first component and is centred on x, y with depth 4. For
	/// example, Ground at y = -0.5 with h = 1 spans y -1 to 0.
	/// </summary>
	public static GameObject Body(string name, float x, float y, float w, float h, params Type[] c)
	{
		GameObject g = Go(name, x, y, new[] { typeof(BoxCollider) }.Concat(c).ToArray());
		((BoxCollider)g.collider).size = new Vector3(w, h, 4);
		return g;
	}
	/// <summary>
	/// She stands at y = 0.25 with a capsule of height 0.5, so she spans 0 to 0.5, on top of a
	/// Ground whose top is 0. Gravity is off so she stays there.
	/// </summary>
	public static VampGirl Girl(float x)
	{
		GameObject g = Go("VampGirl", x, 0.25f, typeof(Rigidbody), typeof(CapsuleCollider), typeof(MeshRenderer));
		g.tag = "Player";
		g.rigidbody.useGravity = false;
		CapsuleCollider cc = g.GetComponent<CapsuleCollider>();
		cc.radius = 0.1f; cc.height = 0.5f;
		Sound(g);
		Kid(g, "SunblockEffectParticles", 0, 0);
		Kid(g, "MagicSmoke", 0, 0, typeof(MeshRenderer), typeof(AnimationHelper), typeof(MagicSmoke));
		Emote(g);
		// The trigger strip is 0.2 wide and 1.2 tall at her centre, and is what the light's
		// collider must meet to burn her.
		BoxCollider lc = Kid(g, "LightCollider", 0, 0, typeof(BoxCollider), typeof(LightCollider)).GetComponent<BoxCollider>();
		lc.isTrigger = true;
		lc.size = new Vector3(0.2f, 1.2f, 10);
		// VampGirl is added after all her children exist, and her demon child is then assigned.
		VampGirl v = g.AddComponent<VampGirl>();
		v.demon = Kid(g, "Demon", 0, 0, typeof(MeshRenderer)).transform;
		return v;
	}
	/// <summary>
	/// The guard is scaled to 0.5, so its 6-wide sensor is 3 wide in the world. A guard at x = 0
	/// sees from -1.5 to 1.5, which reaches a girl at 1.2.
	/// </summary>
	public static Knight Guard(string name, float x)
	{
		GameObject k = Go(name, x, 0.25f, typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer));
		k.tag = "enemy";
		k.rigidbody.useGravity = false;
		k.transform.localScale = Vector3.one * 0.5f;
		Sound(k);
		Emote(k);
		GameObject s = Kid(k, name + "Sensor", 0, 0, typeof(BoxCollider));
		Sound(s);
		s.AddComponent<Sensor>();
		s.collider.isTrigger = true;
		((BoxCollider)s.collider).size = new Vector3(6, 1, 4);
		Knight kn = k.AddComponent<Knight>();
		kn.isKnight = true;
		return kn;
	}
	/// <summary>
	/// Accepts a GameObject or a Component. Any other Object fails the cast and throws
	/// InvalidCastException.
	/// </summary>
	static GameObject G(UnityEngine.Object o) { return o as GameObject ?? ((Component)o).gameObject; }
	/// <summary>What the engine does when two colliders overlap: each side gets OnTriggerEnter.</summary>
	public static void Meet(UnityEngine.Object a, UnityEngine.Object b)
	{
		Collider x = G(a).collider, y = G(b).collider;
		// Nothing is sent when either collider is disabled or their bounds do not overlap.
		// Otherwise a hears about y first, then b about x.
		if (!x.enabled || !y.enabled || !x.bounds.Intersects(y.bounds)) return;
		Msg(a, "OnTriggerEnter", y);
		Msg(b, "OnTriggerEnter", x);
	}
	public static void Msg(UnityEngine.Object to, string m, object arg) { G(to).SendMessage(m, arg, SendMessageOptions.DontRequireReceiver); }
	/// <summary>
	/// Builds the collision that the other object's collider would produce, for OnCollisionEnter.
	/// </summary>
	public static Collision Hit(UnityEngine.Object other) { return new Collision(G(other).collider); }
	/// <summary>
	/// A mouse-down event, passed to OnContact to imitate a click on a character.
	/// </summary>
	public static readonly Event Click = new Event { type = EventType.MouseDown };
	public static LevelStatus Status { get { return LevelEventManager.LevelStatus; } }
}

public class LightAndGuardTests : SceneTest
{
	[Fact]
	public void SunThroughTheWindowBurnsHerUnlessABlockerShadesIt()
	{
		// on is the icon's lit texture, compared by identity after shading.
		VampGirl girl = null; LightGen light = null; Collider window = null, box = null; Texture on = new Texture();
		Load(0, () =>
		{
			Lvl.Cam();
			Lvl.Body("Ground", 0, -0.5f, 20, 1).layer = 10;
			// The 3×4 box shares the window's centre and covers the whole 2×3 window.
			GameObject w = Lvl.Body("Window", 0, 2.5f, 2, 3, typeof(WindowTrig));
			w.tag = "window";
			window = w.collider;
			window.isTrigger = true;
			GameObject l = Lvl.Kid(w, "Light", 0, 0, typeof(LightGen));
			l.tag = "light";
			light = l.GetComponent<LightGen>();
			GameObject ring = Engine.Prefab("Ring"), needle = Engine.Prefab("Needle");
			ring.AddComponent<MeshRenderer>().material.mainTexture = new Texture();
			needle.AddComponent<MeshRenderer>();
			LightIcon icon = Lvl.Kid(l, "Icon", 0, 0, typeof(LightIcon)).GetComponent<LightIcon>();
			icon.sunRing = ring.transform; icon.sunInd = needle.transform; icon.onTex = on;
			box = Lvl.Body("Box", 0, 2.5f, 3, 4).collider;
			box.tag = "manipulableObject";
			girl = Lvl.Girl(1);
		});
		LevelEventManager.TriggerGameDynamicStart();
		Collider strip = light.collider, skin = girl.transform.Find("LightCollider").collider;

		// Once the box covers the window, five frames give shadowRatio 1 and a disabled strip, and
		// the ring shows the lit texture. Meet then sends nothing, so she survives.
		Lvl.Meet(window, box);
		Engine.Frames(5);
		Assert.Equal(1f, light.shadowRatio);
		Assert.False(strip.enabled);
		Assert.Same(on, GameObject.Find("Ring(Clone)").renderer.material.mainTexture);
		Lvl.Meet(strip, skin);
		Assert.Equal(LevelStatus.GameDynamic, Lvl.Status);

		// Off screen the light is not recounted; back on screen it is.
		Lvl.Msg(light, "OnBecameInvisible", null);
		// The box leaves while the light is off screen, and the strip stays off. Becoming visible
		// recounts the light: the strip is enabled, the ratio is 0, and rays exist, so her contact
		// fails the level.
		Lvl.Msg(window, "OnTriggerExit", box);
		Engine.Frames(5);
		Assert.False(strip.enabled);
		Lvl.Msg(light, "OnBecameVisible", null);
		Engine.Frames(5);
		Assert.True(strip.enabled);
		Assert.Equal(0f, light.shadowRatio);
		Assert.NotEqual(0, light.getRaysAm());
		Lvl.Meet(strip, skin);
		Assert.Equal(LevelStatus.Failed, Lvl.Status);
	}

	[Fact]
	public void ShadedItemCannotBePickedUntilItShowsAgain()
	{
		VampGirl girl = null; GameObject item = null, scroll = null; Collider trig = null, box = null, ribbon = null, shelves = null;
		Load(0, () =>
		{
			Lvl.Cam();
			girl = Lvl.Girl(0);
			// A wide, low item whose four corners stand behind two shelves while its middle shows.
			scroll = Lvl.Body("Scroll", 0, 3, 2, 0.2f, typeof(MeshRenderer), typeof(PickUpItems));
			scroll.tag = "pickupitem";
			scroll.collider.isTrigger = true;
			// The 4×1 trigger covers the scroll. The shelves span -1.75 to -0.75 and 0.75 to 1.75,
			// so the scroll's ends at ±1 sit under them.
			shelves = Lvl.Kid(scroll, "Trig", 0, 0, typeof(ItemTrigger)).collider;
			((BoxCollider)shelves).size = new Vector3(4, 1, 4);
			Lvl.Body("Shelf0", -1.25f, 3, 1, 1);
			Lvl.Body("Shelf1", 1.25f, 3, 1, 1);
			item = Lvl.Body("Crystal", 0, 1, 0.4f, 0.4f, typeof(MeshRenderer), typeof(PickUpItems));
			item.tag = "pickupitem";
			item.collider.isTrigger = true;
			trig = Lvl.Kid(item, "Trig", 0, 0, typeof(ItemTrigger)).collider;
			// Box and Ribbon share the crystal's spot, but Ribbon is tagged ignoreitem.
			box = Lvl.Body("Box", 0, 1, 1, 1).collider;
			ribbon = Lvl.Body("Ribbon", 0, 1, 1, 1).collider;
			ribbon.tag = "ignoreitem";
		});
		Lvl.Meet(trig, box);
		Lvl.Meet(trig, ribbon);
		Lvl.Meet(shelves, GameObject.Find("Shelf0"));
		Lvl.Meet(shelves, GameObject.Find("Shelf1"));
		Engine.Frame(1 / 30f);
		// Both shaded items are darkened to red 0.4, and touching the crystal leaves it in place.
		Assert.Equal(0.4f, item.renderer.material.color.r, 3);
		Assert.Equal(0.4f, scroll.renderer.material.color.r, 3);
		Lvl.Msg(girl, "OnTriggerEnter", item.collider);
		Assert.True(item.activeSelf);

		// Only the box leaves and the ribbon stays. The crystal returns to full colour and can be
		// picked, so an ignoreitem object does not count as shade.
		Lvl.Msg(trig, "OnTriggerExit", box);
		Engine.Frame(1 / 30f);
		Assert.Equal(1f, item.renderer.material.color.r);
		Lvl.Msg(girl, "OnTriggerEnter", item.collider);
		Assert.False(item.activeSelf);
		Assert.Contains((int)Inventory.Items.Crystal, Inventory.AvailableItems);
	}

	[Fact]
	public void GuardSeesHerChasesAndStrikes()
	{
		VampGirl girl = null; Knight k = null;
		Load(0, () => { Lvl.Cam(); girl = Lvl.Girl(1.2f); k = Lvl.Guard("Knight", 0); });
		LevelEventManager.TriggerGameDynamicStart();
		AudioSource sensor = GameObject.Find("KnightSensor").audio;
		// The girl at 1.2 lies inside the sensor's -1.5 to 1.5 reach.
		Lvl.Meet(sensor, girl);
		// No volume is saved: the alert and the strike keep their 0.5.
		Assert.Equal(0.5f, sensor.ShotVolume);
		Engine.Seconds(1.5f);
		Assert.Equal(0.5f, sensor.volume);
		// Within 1.5 s the guard strikes, stops between x 0.8 and 1.2, and the level fails.
		Assert.True(k.hKilled);
		Assert.InRange(k.transform.position.x, 0.8f, 1.2f);
		Assert.Equal(LevelStatus.Failed, Lvl.Status);
	}

	[Fact]
	public void GuardIsBlindBehindGroundFearsHerGhostAndDiesInATrap()
	{
		VampGirl girl = null; Knight k = null; GameObject wall = null, trap = null;
		Load(0, () =>
		{
			Lvl.Cam(); girl = Lvl.Girl(1.2f); k = Lvl.Guard("Knight", 0);
			// The wall sits at x 0.6 between guard and girl, on layer 10 like Ground, and the
			// sensor ignores her behind it.
			wall = Lvl.Body("Wall", 0.6f, 0.25f, 0.2f, 1);
			wall.layer = 10;
			trap = Lvl.Go("Trap", 3, 0);
			Lvl.Kid(trap, "traptrig", 0, 0, typeof(BoxCollider));
		});
		LevelEventManager.TriggerGameDynamicStart();
		float x0 = k.transform.position.x;
		Sensor s = GameObject.Find("KnightSensor").GetComponent<Sensor>();
		Lvl.Meet(s, girl);
		Assert.Null(s.target);

		// With the wall gone and the illusion power chosen, clicking her leaves a ghost, which
		// disables the guard with fear.
		wall.SetActive(false);
		VampGirl.selectedDynamicPower = BatPowerDynamic.ILLUSION_POWER;
		girl.OnContact(Lvl.Click);
		Lvl.Meet(s, girl);
		Assert.True(k.isDisable && k.fearGhost);
		// Moving her to x = 5 takes her out of the sensor's reach, and the guard is active again a
		// frame later.
		girl.transform.position = new Vector3(5, 0.25f, 0);
		Engine.Frame(1 / 30f);
		Assert.False(k.isDisable);

		Engine.Seconds(1);
		// The trap kills the guard, which moves to the DEAD layer and sets the trap's z to 0.3. A
		// checkpoint puts the guard back at its start x and disables it again.
		Lvl.Msg(k, "OnTriggerEnter", trap.transform.Find("traptrig").collider);
		Assert.Equal(LayerConts.DEAD, k.gameObject.layer);
		Assert.Equal(0.3f, trap.transform.position.z);
		LevelEventManager.TriggerCheckpoint();
		Engine.Frame(1 / 30f);
		Assert.Equal(x0, k.transform.position.x);
		Assert.True(k.isDisable);
	}

	[Fact]
	public void OnlyOneGuardTurnsSheepAndAnIllusionLuresAnother()
	{
		Knight a = null, b = null, c = null;
		Load(0, () => { Lvl.Cam(); Lvl.Girl(8); a = Lvl.Guard("A", -5); b = Lvl.Guard("B", 0); c = Lvl.Guard("C", 1.5f); });
		VampGirl.selectedStaticPower = BatPowerStatic.TRANSFORMATION_POWER;
		// A turns into a sheep and goes to DEAD. B stays on layer 0 because isSheeped is already
		// set.
		a.OnContact(Lvl.Click);
		b.OnContact(Lvl.Click);
		Assert.Equal(LayerConts.DEAD, a.gameObject.layer);
		Assert.Equal(0, b.gameObject.layer);
		Assert.True(GameVariables.Instance.isSheeped);

		VampGirl.selectedStaticPower = BatPowerStatic.ILLUSION_POWER;
		// B becomes an illusion. C's sensor reports it, and within 0.5 s C moves left from 1.5 to
		// below 1.3. Hitting C kills B.
		b.OnContact(Lvl.Click);
		Assert.True(b.imIllusion);
		Lvl.Msg(GameObject.Find("CSensor").transform, "OnTriggerStay", b.collider);
		Engine.Seconds(0.5f);
		Assert.True(c.transform.position.x < 1.3f);
		Lvl.Msg(c, "OnCollisionEnter", Lvl.Hit(b));
		Assert.Equal(LayerConts.DEAD, b.gameObject.layer);
		// The illusion is over, so C gives up its target.
		Engine.Frame(1 / 30f);
		Assert.False(GameObject.Find("CSensor").GetComponent<Sensor>().isTarget());
	}
}
