/*
 * Tests of the girl's powers, the grenade launcher, the items and the bats, all built on
 * LevelTest's helpers. Each test builds a level with Level, sometimes adding objects in its build
 * callback, and picks a power with Choose. It drives touches with Tap, Press and Release, and
 * advances the clock with Engine.Seconds at step DT. It then checks positions, flags, cooldowns
 * and object counts, so an expected number changes whenever a power's timing or offset does.
 */
using UnityEngine;
using Xunit;

public class PowerTests : LevelTest
{
	[Fact]
	public void J24_BatPowerSendsTheBatsToAClickedWindow()
	{
		Level(() => Obj("Window", "window", new Vector3(-1, 1, 1), null, typeof(BoxCollider)));
		Tap(-1, 1);
		BatGenerator bat = GameObject.Find("Bat").GetComponent<BatGenerator>();
		Assert.True(bat.isBatActive);
		Assert.Equal(0.5f, bat.audio.ShotVolume);
		// The bat sits 0.05 in front of the window it was sent to: z 1 becomes 1.05.
		Assert.Equal(new Vector3(-1, 1, 1.05f), bat.transform.position);
		Assert.Equal(LevelGUIManager.COOLTIME[0], gui.coolTime[0], 1);
		// LeftBat is expected at -1 - 0.5 - 0.05 = -1.55, compared to three decimals.
		Assert.Equal(-1 - 0.5f - 0.05f, GameObject.Find("LeftBat").transform.position.x, 3);
	}

	[Fact]
	public void J24_HologramRodChargesTwoSecondsThenStandsAHologramOnTheGround()
	{
		Level();
		Choose((int)BatPowerStatic.HOLOGRAM_POWER);
		Press(1, 1);
		// One second into the charge is too early, so no hologram exists yet.
		Engine.Seconds(1, DT);
		Assert.Null(GameObject.Find("Hologram(Clone)"));
		// The extra 1.2 seconds bring the hold to 2.2, past the two-second charge, so the release
		// creates the hologram.
		Engine.Seconds(1.2f, DT);
		Release();
		GameObject h = GameObject.Find("Hologram(Clone)");
		Assert.NotNull(h);
		// The hologram's expected height is written as the sum -0.2 + 0.22 = 0.02, under the x of
		// the press.
		Assert.Equal(new Vector3(1, -0.2f + 0.22f, 0), h.transform.position);
		Assert.True(GameVariables.Instance.isHologramed);
	}

	[Fact]
	public void J24_TeleportRodTakesTheTouchedFurnitureToAPlaceHeldThreeSeconds()
	{
		GameObject box = null, vase = null, jug = null;
		Level(() =>
		{
			box = ManipBox("Cupboard", new Vector3(0.5f, 0, 1));
			vase = Obj("Vase", "manipulableObject", new Vector3(0.4f, 0.4f, 1), box.transform, typeof(Rigidbody));
			jug = Obj("Jug", "manipulableObject", new Vector3(0.6f, 0.4f, 1), box.transform, typeof(Rigidbody));
		});
		Choose((int)BatPowerStatic.TELEPORT_POWER);
		Tap(0.5f, 0);
		// The touched cupboard is parked at z = -20 until a place is chosen for it.
		Assert.Equal(-20f, box.transform.position.z);
		// What stood on it stays behind, and the blast sounds at the 0.5 default.
		Assert.Null(vase.transform.parent);
		Assert.Null(jug.transform.parent);
		Assert.Equal(0.5f, finger.audio.ShotVolume);
		Press(-1.5f, 1);
		// 3.05 seconds is just over the three-second hold the rod needs.
		Engine.Seconds(3.05f, DT);
		Assert.Equal(-1.5f, box.transform.position.x, 3);
		Assert.Equal(1f, box.transform.position.y, 1);
		Assert.Equal(1f, box.transform.position.z);
		Assert.True(GameVariables.Instance.isTeleported);
	}

	[Fact]
	public void J25_ATapOnTheGirlTurnsHerIntoABatAndBackOnceItHasHeld()
	{
		Level();
		Run();
		Choose((int)BatPowerDynamic.TRANSFORMATION_POWER);
		float x = vg.transform.position.x;
		Tap(x, 0);
		Assert.True(vg.isTrans);
		Assert.Equal(0.2f, vg.transform.position.y, 3);
		Assert.Equal(LevelGUIManager.COOLTIME[1], gui.coolTime[1], 0);
		Assert.True(GameObject.Find("MagicSmoke").renderer.enabled);
		// The smoke is shown for less than one second.
		Engine.Seconds(1, DT);
		Assert.False(GameObject.Find("MagicSmoke").renderer.enabled);
		Tap(vg.transform.position.x, 0.2f);
		Assert.False(vg.isTrans);
		Assert.Equal(0f, vg.transform.position.y, 1);
		Assert.Equal(0.4f, vg.GetComponent<CapsuleCollider>().height);
	}

	[Fact]
	public void J25_IllusionPowerMakesHerAGhostAndATapOnTheScreenSendsTheEvilIllusionThere()
	{
		Level();
		Run();
		Choose((int)BatPowerDynamic.ILLUSION_POWER);
		Tap(vg.transform.position.x, 0);
		Assert.True(vg.isGhost);
		Assert.True(vg.demon.renderer.enabled);
		Tap(-1.5f, 1);
		// The evil illusion goes to the tapped point, at z = 0.001.
		Assert.Equal(new Vector3(-1.5f, 1, 0.001f), GameObject.Find("Evil").transform.position);
		Assert.Equal(LevelGUIManager.COOLTIME[2], gui.coolTime[2], 0);
		// After five seconds the ghost ends, and after ten in all the illusion returns to (0, 0,
		// 5).
		Engine.Seconds(5, DT);
		Assert.False(vg.isGhost);
		Assert.False(vg.demon.renderer.enabled);
		Engine.Seconds(5, DT);
		Assert.Equal(new Vector3(0, 0, 5), GameObject.Find("Evil").transform.position);
	}

	[Fact]
	public void J25_ATapOnTheScreenWithTheTeleportPowerDashesHerAhead()
	{
		Level();
		Run();
		Choose((int)BatPowerDynamic.TELEPORT_POWER);
		float x = vg.transform.position.x;
		Tap(-1.5f, 1);
		Assert.False(vg.renderer.enabled);
		Engine.Seconds(0.6f, DT);
		Assert.True(vg.renderer.enabled);
		// The dash carries her more than 1.5 ahead of where she started, and the power then stays
		// unavailable.
		Assert.True(vg.transform.position.x > x + 1.5f);
		Assert.False(gui.powerIsEnable(BatPowerDynamic.TELEPORT_POWER));
	}

	/// <summary>
	/// Builds a launcher under the Player object and wires its ball, aim ring and grenade prefabs,
	/// giving the grenade its smoke. Every test here calls it inside the Level build callback.
	/// </summary>
	LaunchManager Launcher()
	{
		GameObject l = Obj("Launcher", "Untagged", Vector3.zero, GameObject.FindWithTag("Player").transform, typeof(LaunchManager));
		LaunchManager lm = l.GetComponent<LaunchManager>();
		lm.ball = Prefab("Ball").transform;
		lm.aimRing = Prefab("AimRing").transform;
		GameObject g = Prefab("Grenade", typeof(Rigidbody), typeof(SphereCollider), typeof(Audio), typeof(LaunchGrenade));
		g.GetComponent<LaunchGrenade>().smoke = Prefab("Smoke", typeof(Audio), typeof(Smoke)).transform;
		lm.grenade = g.transform;
		return lm;
	}

	[Fact]
	public void J26_TheGrenadeIsAimedAheadOfHerAndATapThrowsItIntoSmoke()
	{
		LaunchManager lm = null;
		Level(() => lm = Launcher());
		LevelEventManager.TriggerGameDynamicStart();
		lm.onSelect();
		gui.GUIStatus = GUIStatus.Launch;
		Engine.Frame(DT);
		Vector3 ring = GameObject.Find("AimRing(Clone)").transform.position;
		// With no drag, the aim ring is placed between 0.5 and 1.5 ahead of her.
		Assert.True(ring.x > 0.5f && ring.x < 1.5f);
		Assert.Equal(-0.2f + 0.05f, ring.y, 2);
		Tap(-1.5f, 1);
		Rigidbody gr = GameObject.Find("Grenade(Clone)").rigidbody;
		Assert.True(gr.velocity.x > 1.9f);
		Assert.Equal(GUIStatus.HUD, gui.GUIStatus);
		Assert.False(GameVariables.Instance.grenadeBlock);
		Assert.True(vg.stopFlag);
		Engine.Seconds(0.5f, DT);
		Assert.Null(GameObject.Find("Grenade(Clone)"));
		// The smoke appears within 0.1 of the ring's x, where the grenade was aimed.
		Assert.InRange(GameObject.Find("Smoke(Clone)").transform.position.x, ring.x - 0.1f, ring.x + 0.1f);
		Assert.False(vg.stopFlag);
		Engine.Seconds(0.3f, DT);
		Assert.Equal(0.5f, GameObject.Find("Smoke(Clone)").audio.volume);
	}

	[Fact]
	public void Grenade_ThrownOverAPitBurnsItsFuseForTheWholeArc()
	{
		LaunchManager lm = null;
		Level(() => lm = Launcher());
		// With the ground collider off, the grenade never lands. It must still exist at 1.4
		// seconds and be gone by 1.6, so only the fuse ends it.
		ground.collider.enabled = false;
		lm.onSelect();
		Engine.Frame(DT);
		Tap(-1, 1);
		Engine.Seconds(1.4f, DT);
		Assert.NotNull(GameObject.Find("Grenade(Clone)"));
		Engine.Seconds(0.2f, DT);
		Assert.Null(GameObject.Find("Grenade(Clone)"));
	}

	[Fact]
	public void J27_ASunBlockPickedUpAndUsedKeepsTheLightOffHerForAWhile()
	{
		GameObject item = null; Collider light = null;
		Level(() =>
		{
			item = Obj("SunBlock", "pickupitem", new Vector3(1, 0, 0), null, typeof(BoxCollider), typeof(MeshRenderer), typeof(PickUpItems));
			Obj("ItemTrigger", "Untagged", item.transform.position, item.transform, typeof(ItemTrigger));
			light = Obj("Ray", "light", Vector3.zero, null, typeof(BoxCollider)).collider;
		});
		Run();
		// Engine.Call runs the trigger message by name, as if she had walked into the item.
		Engine.Call(vg, "OnTriggerEnter", item.collider);
		Assert.False(item.activeSelf);
		Assert.Equal(1, Inventory.GetItemAmount(Inventory.Items.SunBlock));
		// The test takes the item out of the inventory itself before calling useSunBlock, which
		// leaves the count at 0.
		Inventory.RemoveItem(Inventory.Items.SunBlock);
		vg.useSunBlock();
		Assert.Equal(0, Inventory.GetItemAmount(Inventory.Items.SunBlock));
		Assert.True(vg.transform.Find("SunblockEffectParticles").gameObject.activeSelf);
		LightCollider lc = vg.GetComponentInChildren<LightCollider>();
		Engine.Call(lc, "OnTriggerEnter", light);
		Assert.Equal(LevelStatus.GameDynamic, LevelEventManager.LevelStatus);
		Engine.Seconds(4.6f, DT);
		Assert.False(vg.transform.Find("SunblockEffectParticles").gameObject.activeSelf);
		Engine.Call(lc, "OnTriggerStay", light);
		Assert.Equal(LevelStatus.Failed, LevelEventManager.LevelStatus);
	}

	/// <summary>
	/// Counts every GameObject with exactly this name, because GameObject.Find returns only one.
	/// </summary>
	static int Count(string name) { int n = 0; foreach (GameObject g in GameObject.FindObjectsOfType(typeof(GameObject))) if (g.name == name) n++; return n; }
	/// <summary>
	/// Presses at a point, holds for s seconds of engine time, then releases.
	/// </summary>
	static void Hold(float x, float y, float s) { Press(x, y); Engine.Seconds(s, DT); Release(); }

	[Fact]
	public void Rods_AHologramNeedsTheFullChargeAndNoGroundUnderTheRodAndComesOnce()
	{
		Level();
		Choose((int)BatPowerStatic.HOLOGRAM_POWER);
		Hold(1, 1, 1);
		Hold(1, -0.5f, 2.2f);
		Assert.Equal(0, Count("Hologram(Clone)"));
		Hold(1, 1, 2.2f);
		// A second full charge at another spot is refused, so the count stays at 1.
		Hold(-1, 1, 2.2f);
		Assert.Equal(1, Count("Hologram(Clone)"));
	}

	[Fact]
	public void Rods_TheTeleportRodRefusesAPlaceInTheGroundAndWorksOnce()
	{
		GameObject a = null, b = null;
		Level(() => { a = ManipBox("A", new Vector3(0.5f, 0, 1)); b = ManipBox("B", new Vector3(-0.5f, 0, 1)); });
		Choose((int)BatPowerStatic.TELEPORT_POWER);
		Tap(0.5f, 0);
		// A place in the ground is refused, so the box stays parked at z = -20.
		Hold(1.5f, -0.5f, 3.1f);
		Assert.Equal(-20f, a.transform.position.z);
		Hold(1.5f, 1, 3.1f);
		Assert.Equal(1f, a.transform.position.z);
		// The rod has been used, so tapping the second box leaves it in place.
		Tap(-0.5f, 0);
		Assert.Equal(new Vector3(-0.5f, 0, 1), b.transform.position);
	}

	[Fact]
	public void Dynamic_BatFormIsKeptOnATooQuickTapEndsByItselfAndTheDashWaitsForTheStart()
	{
		Level();
		LevelEventManager.TriggerGameDynamicStart();
		Choose((int)BatPowerDynamic.TELEPORT_POWER);
		// Without Run, the dash leaves her at x = 0 and the power stays available.
		Tap(-1.5f, 1);
		Engine.Seconds(0.6f, DT);
		Assert.Equal(0f, vg.transform.position.x);
		Assert.True(gui.powerIsEnable(BatPowerDynamic.TELEPORT_POWER));
		Choose((int)BatPowerDynamic.TRANSFORMATION_POWER);
		Tap(0, 0);
		// This second tap follows at once, too soon to undo the bat form, which then ends on its
		// own within 5.1 seconds.
		Tap(0, 0.2f);
		Assert.True(vg.isTrans);
		Engine.Seconds(5.1f, DT);
		Assert.False(vg.isTrans);
	}

	[Fact]
	public void Grenade_ADragSetsTheAimWithinReachTheNextTapThrowsAndACheckpointEndsTheAim()
	{
		LaunchManager lm = null;
		Level(() => lm = Launcher());
		lm.onSelect();
		Engine.Frame(DT);
		Hold(3, 2, 0.4f);
		Assert.Null(GameObject.Find("Grenade(Clone)"));
		Tap(-1, 1);
		Assert.Equal(new Vector3(3.2f, 3.2f, 0), GameObject.Find("Grenade(Clone)").rigidbody.velocity);
		// Selecting the launcher again right after a throw sets grenadeBlock. A checkpoint clears
		// it and parks the ring at z = -20.
		lm.onSelect();
		Engine.Frame(DT);
		Assert.True(GameVariables.Instance.grenadeBlock);
		LevelEventManager.TriggerCheckpoint();
		Assert.False(GameVariables.Instance.grenadeBlock);
		Assert.Equal(-20f, GameObject.Find("AimRing(Clone)").transform.position.z);
	}

	[Fact]
	public void Items_InvisibilityMovesHerBackAndFadesHerForFourAndAHalfSeconds()
	{
		Level();
		Run();
		vg.useInvItem();
		// Invisibility moves her back to z = -0.3 and sets her alpha to 0.4. Both return after 4.6
		// seconds.
		Assert.Equal(-0.3f, vg.transform.position.z);
		Assert.Equal(0.4f, vg.renderer.material.color.a, 3);
		Engine.Seconds(4.6f, DT);
		Assert.Equal(0f, vg.transform.position.z);
		Assert.Equal(1f, vg.renderer.material.color.a);
	}

	[Fact]
	public void Bats_StayAtTheirWindowUntilTheirParticlesEndAndTheCooldownHasRun()
	{
		Level(() =>
		{
			Obj("WindowA", "window", new Vector3(-1, 1, 1), null, typeof(BoxCollider));
			Obj("WindowB", "window", new Vector3(1, 1, 1), null, typeof(BoxCollider));
			ParticleSystem ps = GameObject.Find("Bat").GetComponent<ParticleSystem>();
			// Non-looping particles with a one-second duration and 0.5-second lifetime finish well
			// within the five seconds the test waits.
			ps.loop = false; ps.duration = 1; ps.startLifetime = 0.5f;
		});
		Transform bat = GameObject.Find("Bat").transform;
		Tap(-1, 1);
		Engine.Seconds(1, DT);
		// A tap on the second window one second in is ignored, and the bats stay at x = -1.
		Tap(1, 1);
		Assert.Equal(-1f, bat.position.x);
		Engine.Seconds(4, DT);
		// Once the particles and the cooldown are over, the bats are parked at z = -14, and a new
		// tap sends them to window B.
		Assert.Equal(-14f, bat.position.z);
		Tap(1, 1);
		Assert.Equal(new Vector3(1, 1, 1.05f), bat.position);
	}
}
