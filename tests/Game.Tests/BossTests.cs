/*
 * Drives the boss fights through small scenes: the village orc boss with its two guards and its
 * bait, the first boss with its cage and lever, the witch with her attacks and collapsing floor,
 * and the witcher with its bait and ledge. Each test builds objects with the Lvl helpers inside
 * Load, then advances time with Engine and asserts on positions, flags, sounds and the level
 * status. The shared fields are filled only by FirstBossLevel, WitchLevel or WitcherLevel, so a
 * test must call its builder before reading them. Stay and Walk advance time in 1/30 s frames
 * while sending trigger messages or moving the girl.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : SceneTest
{
	/// <summary>
	/// Set by the level builders below; a test that reads them without first calling its builder
	/// finds them null.
	/// </summary>
	VampGirl girl; GameObject bag; FirstBoss first; Transform cage; Level lever;
	Witch witch; GameObject[] balls; GameObject button, floor, rayEnd; GameObject[] floors; Witcher witcher;

	/// <summary>
	/// Every boss body is 0.5 by 0.5 and starts with an AnimationHelper and a MeshRenderer, with
	/// the extra components in c appended after those two. It is then passed to Lvl.Sound and
	/// Lvl.Emote before it is returned.
	/// </summary>
	static GameObject Boss(string name, float x, float y, params Type[] c)
	{
		GameObject b = Lvl.Body(name, x, y, 0.5f, 0.5f, new[] { typeof(AnimationHelper), typeof(MeshRenderer) }.Concat(c).ToArray());
		Lvl.Sound(b);
		Lvl.Emote(b);
		return b;
	}
	/// <summary>
	/// The orc hangs at y = 3 as a kinematic body without gravity. The tests read isKinematic
	/// turning false as the moment it drops. Its MagicCam child starts inactive, and the first test
	/// expects it to become active once the boss is down.
	/// </summary>
	static OrcBoss Orc()
	{
		GameObject b = Boss("Village_Boss", 0, 3, typeof(Rigidbody), typeof(OrcBoss));
		b.rigidbody.isKinematic = true;
		b.rigidbody.useGravity = false;
		OrcBoss o = b.GetComponent<OrcBoss>();
		o.magicCam = Lvl.Kid(b, "MagicCam", 0, 0, typeof(Camera), typeof(MagicCamera)).transform;
		o.magicCam.gameObject.SetActive(false);
		return o;
	}
	/// <summary>
	/// The marks are spaced 2 apart, starting at x0. For example, Marks("W", 4, 2, 1) gives W0..W3
	/// at x = 2, 4, 6, 8, all at height 1.
	/// </summary>
	static Transform[] Marks(string name, int n, float x0, float y)
	{
		return Enumerable.Range(0, n).Select(i => Lvl.Go(name + i, x0 + 2 * i, y).transform).ToArray();
	}
	/// <summary>
	/// Sends one OnTriggerStay and runs one frame for each 1/30 s step, so 2.5 s comes to roughly
	/// 75 messages. Float accumulation in t can add one more.
	/// </summary>
	static void Stay(Component trigger, GameObject other, float seconds)
	{
		for (float t = 0; t < seconds; t += 1 / 30f) { Lvl.Msg(trigger, "OnTriggerStay", other.collider); Engine.Frame(1 / 30f); }
	}
	/// <summary>
	/// Moves her 0.1 per frame until she reaches x, so she can overshoot the target by up to 0.1.
	/// From x = 0, Walk(1.5f) takes about 15 frames.
	/// </summary>
	void Walk(float x)
	{
		while (girl.transform.position.x < x) { girl.transform.position += new Vector3(0.1f, 0, 0); Engine.Frame(1 / 30f); }
	}

	[Fact]
	public void VillageBossFallsOnceBothGuardsAreDown()
	{
		OrcBoss boss = null; GuardBoss g1 = null, g2 = null; GameObject bat = null;
		Load(0, () =>
		{
			Lvl.Cam().orthographicSize = 3;
			girl = Lvl.Girl(0);
			boss = Orc();
			g1 = Boss("Guard1", -1, 0.25f, typeof(GuardBoss)).GetComponent<GuardBoss>();
			g2 = Boss("Guard2", 1, 0.25f, typeof(GuardBoss)).GetComponent<GuardBoss>();
			// The guards are cross-linked as partners and both point at the same boss, so the boss
			// falls only after both have been struck.
			g1.partner = g2.transform; g2.partner = g1.transform;
			g1.boss = g2.boss = boss.transform;
			// The bat spans 3 by 1 around the boss's x and is the object that meets each guard.
			bat = Lvl.Body("Bat", 0, 0.25f, 3, 1);
		});
		// No volume is saved: the boss's sounds keep their 0.5.
		boss.OnContact(Lvl.Click);
		Assert.Equal(0.5f, boss.audio.ShotVolume);
		Lvl.Meet(g1, bat);
		Engine.Frames(10);
		// After the first guard is down, the boss is still kinematic: one guard is not enough.
		Assert.True(g1.isDisable);
		Assert.True(boss.rigidbody.isKinematic);
		Lvl.Meet(g2, bat);
		// Meeting the second guard kills the boss at once, with no frames in between.
		Assert.True(boss.isKilled);
		Engine.Seconds(0.8f);
		// The boss falls from y = 3 to below 0.8 within 0.8 s.
		Assert.True(boss.transform.position.y < 0.8f);
		// The volume is zeroed so that reading 0.5 after the collision shows that touching her
		// played a shot again.
		boss.audio.ShotVolume = 0;
		Lvl.Msg(boss, "OnCollisionEnter", Lvl.Hit(girl));
		Engine.Frames(2);
		Assert.Equal(0.5f, boss.audio.ShotVolume);
		Assert.Equal(-1f, boss.transform.position.z);
		Assert.True(boss.magicCam.gameObject.activeSelf);
		Assert.Equal(1.5f, boss.magicCam.camera.orthographicSize);
	}

	[Fact]
	public void BaitHoldsHerTillTheBossDropsAndFailsTheLevelThenVanishesWhenCrushed()
	{
		OrcBoss boss = null; Bait bait = null; GameObject heart = null;
		Load(0, () =>
		{
			Lvl.Cam(); girl = Lvl.Girl(0); boss = Orc();
			bait = Lvl.Body("Bait", 0, 0.25f, 0.5f, 0.5f, typeof(Bait)).GetComponent<Bait>();
			bait.boss = boss.transform;
			heart = Lvl.Go("HeartParticle", 0, 1, typeof(MeshRenderer));
		});
		// The bait only meets her after the dynamic phase has started.
		LevelEventManager.TriggerGameDynamicStart();
		Lvl.Meet(bait, girl);
		Assert.True(girl.stopFlag);
		// The boss must still hang at 1.9 s and drop by 2.1 s, which pins its release to about 2 s
		// after she is caught.
		Engine.Seconds(1.9f);
		Assert.True(boss.rigidbody.isKinematic);
		Engine.Seconds(0.2f);
		Assert.False(boss.rigidbody.isKinematic);
		// Four more seconds after the drop is enough for the level to fail.
		Engine.Seconds(4);
		Assert.Equal(LevelStatus.Failed, Lvl.Status);

		// The checkpoint hangs the boss back at y = 3 as a kinematic body.
		LevelEventManager.TriggerCheckpoint();
		Assert.Equal(3f, boss.transform.position.y);
		Assert.True(boss.rigidbody.isKinematic);
		// The boss entering the bait's trigger crushes it; within 1.1 s the bait is inactive and
		// the heart particle is hidden.
		Lvl.Msg(bait, "OnTriggerEnter", boss.collider);
		Engine.Seconds(1.1f);
		Assert.False(bait.gameObject.activeSelf);
		Assert.False(heart.renderer.enabled);
	}

	/// <summary>
	/// The cage hangs 0.6 below its rope at (0, 2), so it sits at x = 0. The lever is at x = 2, the
	/// boss starts at x = -1, and the bag floats without gravity at x = 0.25. She starts at x = 5,
	/// out of the way.
	/// </summary>
	void FirstBossLevel()
	{
		Load(0, () =>
		{
			Lvl.Cam(); girl = Lvl.Girl(5);
			GameObject c = Lvl.Kid(Lvl.Go("CageRope", 0, 2), "Cage", 0, -0.6f, typeof(Rigidbody), typeof(BoxCollider), typeof(Cage));
			Lvl.Sound(c);
			cage = c.transform;
			lever = Lvl.Go("Lever", 2, 0.5f, typeof(Level)).GetComponent<Level>();
			Lvl.Sound(lever.gameObject);
			lever.Cage = cage;
			first = Boss("FirstBoss", -1, 0.25f, typeof(FirstBoss)).GetComponent<FirstBoss>();
			first.Cage = cage; first.Level = lever.transform;
			Lvl.Kid(first.gameObject, "BagDetector", 0, 0, typeof(BoxCollider), typeof(BagDetector)).collider.isTrigger = true;
			bag = Lvl.Body("BagCoin", 0.25f, 0.25f, 0.2f, 0.2f, typeof(Rigidbody), typeof(BagCoin));
			bag.rigidbody.useGravity = false;
		});
	}

	[Fact]
	public void FirstBossCarriesTheBagUnderTheCageAndIsCaught()
	{
		FirstBossLevel();
		Transform det = first.transform.Find("BagDetector");
		// For 2.5 s the boss's BagDetector feels the bag. The bag is carried to x = 0.15 and the
		// boss ends within 0.05 of x = 0, right under the cage.
		Stay(det, bag, 2.5f);
		Assert.Equal(0.15f, bag.transform.position.x, 3);
		Assert.InRange(first.transform.position.x, -0.05f, 0.05f);
		// Clicking the lever drops the cage at once, so isUp is already false with no frame run.
		lever.OnContact(Lvl.Click);
		Assert.False(cage.GetComponent<Cage>().isUp);
		Lvl.Msg(cage, "OnCollisionEnter", Lvl.Hit(first));
		Assert.Equal(0.5f, cage.audio.ShotVolume);
		// Only after more frames at the detector do the boss and the cage both move to z = 0.9.
		Stay(det, bag, 0.6f);
		Assert.Equal(0.9f, first.transform.position.z, 3);
		Assert.Equal(0.9f, cage.position.z, 3);
	}

	[Fact]
	public void LeverSpringsBackAndFirstBossPushesHerOutAndFailsTheLevel()
	{
		FirstBossLevel();
		lever.OnContact(Lvl.Click);
		// The lever springs back between 1.9 s and 2.1 s after the click, and the cage goes up
		// with it.
		Engine.Seconds(1.9f);
		Assert.False(lever.isRightUp);
		Engine.Seconds(0.2f);
		Assert.True(lever.isRightUp && cage.GetComponent<Cage>().isUp);

		LevelEventManager.TriggerGameDynamicStart();
		// A single stay message from her is enough to start the push.
		Lvl.Msg(first, "OnTriggerStay", girl.collider);
		// She is moving backward within 0.3 s, and the boss has played its sound.
		Engine.Seconds(0.3f);
		Assert.True(girl.BackwardMove);
		Assert.Equal(0.5f, first.audio.ShotVolume);
		// The level is still running 2.8 s after the push and has failed by 3.1 s.
		Engine.Seconds(2.5f);
		Assert.Equal(LevelStatus.GameDynamic, Lvl.Status);
		Engine.Seconds(0.3f);
		Assert.Equal(LevelStatus.Failed, Lvl.Status);
	}

	/// <summary>
	/// The witch waits at x = 9. Her stage spots are x = 2, 4, 6, 8 at height 1, her change markers
	/// are x = 1, 3, 5 and her attack spots are x = 0.5, 2.5, 4.5, 6.5. Attack 1 is a ray whose
	/// hidden chain end is RayEnd; the other attacks are balls, and all of them start at x = 9. The
	/// button is at x = 8 and the floor pieces are at x = 6, 5, 4, with floor being the one at x =
	/// 6.
	/// </summary>
	void WitchLevel()
	{
		Load(0, () =>
		{
			Lvl.Cam(); girl = Lvl.Girl(0);
			witch = Boss("Witch", 9, 1, typeof(Witch)).GetComponent<Witch>();
			witch.GetComponent<Audio>().source = Lvl.Kid(witch.gameObject, "Music", 0, 0, typeof(AudioSource)).audio;
			witch.witchPos = Marks("W", 4, 2, 1);
			witch.changePos = Marks("C", 3, 1, 0.25f);
			witch.attackPos = Marks("A", 4, 0.5f, 0.25f);
			balls = Enumerable.Range(0, 4).Select(i => Lvl.Go("Attack" + i, 9, 0.25f, i == 1 ? typeof(RayAttack) : typeof(BallAttack))).ToArray();
			foreach (GameObject b in balls) Lvl.Sound(b);
			rayEnd = Lvl.Go("RayEnd", 9, 0.25f, typeof(RayAttack));
			rayEnd.SetActive(false);
			balls[1].GetComponent<RayAttack>().chain = rayEnd.transform;
			witch.attacks = balls.Select(b => b.transform).ToArray();
			button = Lvl.Body("Button", 8, 0.25f, 0.5f, 0.5f, typeof(MeshRenderer), typeof(ButtonColapser));
			// Three floor pieces; their hinges hold them up, which the stand-in leaves to bodies without gravity.
			floors = Enumerable.Range(0, 3).Select(i => Lvl.Body("Floor" + i, 6 - i, 0, 1, 0.2f, typeof(Rigidbody), typeof(HingeJoint), typeof(FloorDestroyer))).ToArray();
			foreach (GameObject f in floors) { f.rigidbody.useGravity = false; Lvl.Sound(f); }
			floor = floors[0];
		});
	}

	[Fact]
	public void WitchMovesThroughHerStagesUntilTheSwitchDropsTheFloor()
	{
		WitchLevel();
		// She walks to x = 1.5, 3.5, 5.5 and 7.5 in turn. Each stop must have shown attack k, with
		// 0.7 s between stops for the witch to move.
		for (int k = 0; k < 4; k++)
		{
			Walk(2 * k + 1.5f);
			Assert.True(balls[k].activeSelf);
			// At the third stop the ray's end is shown and the ray attack itself has already been
			// hidden.
			if (k == 2) Assert.True(rayEnd.activeSelf && !balls[1].activeSelf);
			Engine.Seconds(0.7f);
		}
		Assert.Equal(witch.witchPos[3].position, witch.transform.position);
		Assert.Equal(0.5f, witch.audio.ShotVolume);
		Assert.Equal(0.5f, balls[3].audio.volume);
		// Five seconds after the last stage, the music is playing at 0.5.
		Engine.Seconds(5);
		AudioSource music = witch.GetComponent<Audio>().source;
		Assert.True(music.isPlaying);
		Assert.Equal(0.5f, music.volume);

		// This brings her to the button at x = 8.
		Walk(8);
		// The floor takes its resting pose at the dynamic start.
		LevelEventManager.TriggerGameDynamicStart();
		// Pressing the button stops the music and halts her before any floor falls.
		Lvl.Meet(button, girl);
		Assert.False(music.isPlaying);
		Assert.True(girl.stopFlag);
		// At 120 frames a second each piece waits its random delay over several frames.
		Engine.Seconds(2.1f, 1 / 120f);
		Assert.False(floor.collider.enabled);
		Assert.Null(floor.GetComponent<HingeJoint>());
		Assert.All(floors, f => Assert.Equal(0.5f, f.audio.ShotVolume));
		Assert.Equal(LevelStatus.Complete, Lvl.Status);

		// A checkpoint hangs the tumbling floor back as it was, at rest.
		floor.transform.rotation = Quaternion.Euler(0, 0, 40);
		floor.rigidbody.velocity = new Vector3(0, -3, 0);
		floor.rigidbody.angularVelocity = new Vector3(0, 0, 2);
		LevelEventManager.TriggerCheckpoint();
		Assert.Equal(Quaternion.identity, floor.transform.rotation);
		Assert.Equal(Vector3.zero, floor.rigidbody.velocity);
		Assert.Equal(Vector3.zero, floor.rigidbody.angularVelocity);
		Assert.NotNull(floor.GetComponent<HingeJoint>());
	}

	[Fact]
	public void WitchIgnoresCrossingsOnAnotherFloorAndStartsOverAtACheckpoint()
	{
		WitchLevel();
		// At height 2 she is on another floor, so passing x = 1.5 there must not start the first
		// stage.
		girl.transform.position = new Vector3(0, 2, 0);
		Walk(1.5f);
		Assert.False(balls[0].activeSelf);
		// One frame at floor height is run before walking again, so the crossing starts from her
		// new height.
		girl.transform.position = new Vector3(0, 0.25f, 0);
		Engine.Frame(1 / 30f);
		Walk(1.5f);
		Assert.True(balls[0].activeSelf);
		// Crossing the marker back while she charges does not send her on a second move.
		girl.transform.position = new Vector3(0.8f, 0.25f, 0);
		Engine.Frame(1 / 30f);
		Engine.Seconds(0.7f);
		// She stopped at the second stage spot (x = 4), not the third.
		Assert.Equal(witch.witchPos[1].position, witch.transform.position);

		// The checkpoint hides ball 0 and returns it to x = 9. Within 0.7 s the witch is back at
		// her first spot, x = 2.
		LevelEventManager.TriggerCheckpoint();
		Assert.False(balls[0].activeSelf);
		Assert.Equal(9f, balls[0].transform.position.x);
		Engine.Seconds(0.7f);
		Assert.Equal(witch.witchPos[0].position, witch.transform.position);
	}

	/// <summary>
	/// The witcher stands at x = 0 with two clips and no sequence clips. The slave guard is at x =
	/// -3, the electric trap at x = 1, and the floating bait at x = 2. She starts at x = 6, away
	/// from the chase.
	/// </summary>
	void WitcherLevel()
	{
		Load(0, () =>
		{
			Lvl.Cam(); girl = Lvl.Girl(6);
			GameObject w = Boss("Witcher", 0, 0.25f, typeof(AudioHelper), typeof(Witcher));
			AudioHelper ah = w.GetComponent<AudioHelper>();
			ah.clips = new[] { new AudioClip(), new AudioClip() };
			ah.seqClips = new AudioClip[0];
			witcher = w.GetComponent<Witcher>();
			witcher.slave = Lvl.Guard("Slave", -3);
			witcher.eleTrap = Lvl.Go("EleTrap", 1, 0).transform;
			Lvl.Kid(w, "BagDetector", 0, 0, typeof(BoxCollider), typeof(BagDetector)).collider.isTrigger = true;
			bag = Lvl.Body("WitcherBait", 2, 0.25f, 0.2f, 0.2f, typeof(Rigidbody));
			bag.rigidbody.useGravity = false;
		});
	}

	[Fact]
	public void WitcherFollowsTheBaitIntoTheCageAndIsHeldThere()
	{
		WitcherLevel();
		// The cage base lies under the bait at x = 2.
		GameObject cageBase = Lvl.Body("boss_cage_base", 2, -0.2f, 1, 0.2f);
		Transform det = witcher.transform.Find("BagDetector");
		Stay(det, bag, 2.5f);
		float x = witcher.transform.position.x;
		// After 2.5 s of sensing the bait, the witcher stands within 0.3 of it.
		Assert.InRange(x, 1.7f, 2.3f);
		Lvl.Msg(witcher, "OnCollisionEnter", Lvl.Hit(cageBase));
		// The cage base is lifted and the bait frozen. This shows that what holds the witcher
		// afterward is its earlier collision with the base, not further contact.
		cageBase.transform.position = new Vector3(2, 1, 0);
		bag.rigidbody.isKinematic = true;
		Stay(det, bag, 2);
		Assert.InRange(witcher.transform.position.x, x - 0.1f, x + 0.1f);
	}

	[Fact]
	public void WitcherStopsAtTheLedgeAndPushingHerFailsTheLevel()
	{
		WitcherLevel();
		GameObject ledge = Lvl.Body("Ledge", 0, -0.5f, 2, 1);
		// The ledge is put on layer 10 before the witcher touches it.
		ledge.layer = 10;
		Lvl.Msg(witcher, "OnCollisionEnter", Lvl.Hit(ledge));
		Stay(witcher.transform.Find("BagDetector"), bag, 2.5f);
		// It stops between x = 0.85 and 1, well short of the bait at x = 2.
		Assert.InRange(witcher.transform.position.x, 0.85f, 1f);

		LevelEventManager.TriggerGameDynamicStart();
		Lvl.Msg(witcher, "OnCollisionEnter", Lvl.Hit(girl));
		Engine.Seconds(0.2f);
		// Her collision pushes her back and also gives the slave guard a point.
		Assert.True(girl.BackwardMove);
		Assert.True(witcher.slave.havePoint);
		Engine.Seconds(3);
		Assert.Equal(LevelStatus.Failed, Lvl.Status);
	}
}
