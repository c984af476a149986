/*
 * Exercises level props and helpers: blade and light traps, the illusion trap, breakable floors,
 * stones, rain, chains, hay and corn, the game and debug cameras, background scrolling, sprite
 * animation, HUD blockers pinned to the screen, and debug helpers. Each test builds its own
 * objects inside Load, then advances frames or sends collision, trigger, input and click events.
 * It asserts on transforms, material offsets, particles, audio and the level status.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelDecorTests : SceneTest
{
	[Fact]
	public void BladesSwingAndPullHerInAndALightTrapBurstsTillTheCheckpoint()
	{
		// She starts at x = 0.3 so that the blades' pull is measurable.
		VampGirl girl = null; Blade left = null, right = null; GameObject plate = null, trig = null, spark = null; Texture off = new Texture();
		Load(0, () =>
		{
			Lvl.Cam(); girl = Lvl.Girl(0.3f);
			GameObject trap = Lvl.Go("BladeTrap", 0, 0.25f);
			plate = Lvl.Kid(trap, "Plate", 0, 0, typeof(BoxCollider), typeof(BladeManager));
			Lvl.Sound(plate);
			left = Lvl.Kid(trap, "Blade1", -0.5f, 0.5f, typeof(Blade)).GetComponent<Blade>();
			right = Lvl.Kid(trap, "Blade2", 0.5f, 0.5f, typeof(Blade)).GetComponent<Blade>();
			// The right blade is mirrored by a negative x scale, so its swing shows up as the
			// opposite angle.
			right.transform.localScale = new Vector3(-1, 1, 1);
			GameObject lamp = Lvl.Go("Lamp", 5, 1, typeof(MeshRenderer));
			trig = Lvl.Kid(lamp, "Trig", 0, 0, typeof(BoxCollider), typeof(LightTrap));
			Lvl.Sound(trig);
			trig.GetComponent<LightTrap>().disableTexture = off;
			spark = Lvl.Kid(lamp, "particle", 0, 0, typeof(ParticleSystem));
		});
		Lvl.Meet(plate, girl);
		Engine.Seconds(0.5f);
		// Within 0.5 s the left blade reads 285 degrees, that is -75, and the right one reads 75.
		// She has been pulled from x = 0.3 to the trap's centre at x = 0.
		Assert.Equal(285f, left.transform.eulerAngles.z, 2);
		Assert.Equal(75f, right.transform.eulerAngles.z, 2);
		Assert.Equal(0f, girl.transform.position.x);

		LevelEventManager.TriggerGameDynamicStart();
		girl.transform.position = new Vector3(5, 1, 0);
		// She is moved under the lamp first, so the light trap meets her there.
		Lvl.Meet(trig, girl);
		Assert.True(spark.particleSystem.isPlaying);
		Assert.Equal(0.5f, trig.audio.ShotVolume);
		// Bursting pushes the trigger to z = 10 and swaps the lamp to its off texture.
		Assert.Equal(10f, trig.transform.position.z);
		Assert.Same(off, trig.transform.parent.renderer.material.mainTexture);
		LevelEventManager.TriggerCheckpoint();
		// 0.2 s after the checkpoint the trigger is back at z = 0 and the blades are level again.
		Engine.Seconds(0.2f);
		Assert.Equal(0f, trig.transform.position.z);
		Assert.Equal(0f, left.transform.eulerAngles.z);
	}

	[Fact]
	public void IllusionTrapShowsABaitThatTheGuardRunsForAndStrikes()
	{
		Trap trap = null; Knight k = null; GameObject bait = null;
		Load(0, () =>
		{
			Lvl.Cam(); Lvl.Girl(8); k = Lvl.Guard("Knight", 0);
			trap = Lvl.Body("Trap", 1, 0.25f, 0.5f, 0.5f, typeof(MeshRenderer), typeof(Trap)).GetComponent<Trap>();
			trap.illusionTex = new Texture();
			bait = Lvl.Body("Bait", 1, 0.25f, 0.2f, 0.2f);
			bait.tag = "enemybait";
			bait.SetActive(false);
			trap.bait = bait.transform;
		});
		// Without the illusion power selected, the click leaves the bait hidden.
		trap.OnContact(Lvl.Click);
		Assert.False(bait.activeSelf);
		VampGirl.selectedStaticPower = BatPowerStatic.ILLUSION_POWER;
		trap.OnContact(Lvl.Click);
		Assert.True(bait.activeSelf);
		Assert.Same(trap.illusionTex, trap.renderer.material.mainTexture);
		// Using the power starts cooldown slot 2 at its full time.
		Assert.Equal(LevelGUIManager.COOLTIME[2], LevelGUIManager.Instance.coolTime[2]);

		Lvl.Meet(GameObject.Find("KnightSensor"), bait);
		Engine.Seconds(1.5f);
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
		// see.
		Assert.True(bait == null);
		// The knight has run to the bait, ending between x = 0.6 and 1.
		Assert.InRange(k.transform.position.x, 0.6f, 1f);
	}

	[Fact]
	public void FloorsBreakUnderHerNotUnderBoxesAndMendAtACheckpoint()
	{
		VampGirl girl = null; GameObject wood = null, tower = null, box = null;
		Load(0, () =>
		{
			Lvl.Cam(); girl = Lvl.Girl(0);
			// Their hinges hold them up, which the stand-in leaves to bodies without gravity.
			wood = Lvl.Body("Wood", 0, 0, 1, 0.2f, typeof(Rigidbody), typeof(HingeJoint), typeof(WoodDestroyer));
			tower = Lvl.Body("Tower", 2, 0, 1, 0.2f, typeof(Rigidbody), typeof(HingeJoint), typeof(Tower_floor_destroyer));
			wood.rigidbody.useGravity = tower.rigidbody.useGravity = false;
			Lvl.Sound(wood); Lvl.Sound(tower);
			box = Lvl.Body("Box", 0, 1, 1, 1);
			box.tag = "manipulableObject";
		});
		LevelEventManager.TriggerGameDynamicStart();
		foreach (GameObject f in new[] { wood, tower })
		{
			// A manipulable box landing on the piece leaves it whole; only her contact breaks it.
			// A broken piece loses its collider and hinge and plays one sound.
			Lvl.Msg(f, "OnCollisionEnter", Lvl.Hit(box));
			Engine.Seconds(0.5f);
			Assert.True(f.collider.enabled);
			Lvl.Msg(f, "OnCollisionEnter", Lvl.Hit(girl));
			Engine.Seconds(0.5f);
			Assert.False(f.collider.enabled);
			Assert.Null(f.GetComponent<HingeJoint>());
			Assert.Single(f.audio.Played);
			// No volume is saved: the break sound keeps its 0.5.
			Assert.Equal(0.5f, f.audio.ShotVolume);
			// The broken piece tumbles.
			f.transform.rotation = Quaternion.Euler(0, 0, 40);
			f.rigidbody.velocity = new Vector3(0, -3, 0);
		}
		// The checkpoint re-enables both colliders, re-adds the hinge and clears the tumble set in
		// the loop.
		LevelEventManager.TriggerCheckpoint();
		Assert.True(wood.collider.enabled && tower.collider.enabled);
		Assert.NotNull(wood.GetComponent<HingeJoint>());
		foreach (GameObject f in new[] { wood, tower })
		{
			Assert.Equal(Quaternion.identity, f.transform.rotation);
			Assert.Equal(Vector3.zero, f.rigidbody.velocity);
		}
	}

	[Fact]
	public void PressedStoneLightsItsNeighboursFallsStirDustAndRainSpansTheBoundaries()
	{
		VampGirl girl = null; GameObject rain = null, chain = null, hay = null, sack = null;
		Load(0, () =>
		{
			Lvl.Cam(); girl = Lvl.Girl(5);
			GameObject stone = Engine.Prefab("Stone");
			foreach (Type t in new[] { typeof(MeshRenderer), typeof(AnimationHelper), typeof(StoneManager) }) stone.AddComponent(t);
			// The row is 1.1 wide; the next frame's assertion finds five stones made from the
			// Stone prefab.
			Lvl.Body("StoneRow", 0, 0, 1.1f, 0.2f, typeof(FloorManager)).GetComponent<FloorManager>().floor = stone.transform;
			Lvl.Go("LeftBoundary", -10, 0); Lvl.Go("RightBoundary", 30, 0);
			rain = Lvl.Go("Rain", 0, 5, typeof(ParticleSystem), typeof(RainParticleManager));
			chain = Lvl.Kid(Lvl.Kid(Lvl.Go("Crane", 0, 3), "Hook", 0, 0), "Chain", 0, 1, typeof(MeshRenderer), typeof(Chain));
			hay = Lvl.Kid(Lvl.Go("Hay", 5, 0), "Absorber", 0, 0, typeof(BoxCollider), typeof(Absorber));
			hay.tag = "absorber";
			Lvl.Sound(hay);
			Lvl.Kid(hay, "Dust", 0, 0, typeof(ParticleSystem));
			sack = Lvl.Go("Sack", 5, 1, typeof(Rigidbody), typeof(CornManager));
			Lvl.Kid(sack, "CornParticle", 0, 0, typeof(ParticleSystem));
		});
		Engine.Frame(1 / 30f);
		StoneManager[] stones = UnityEngine.Object.FindObjectsOfType(typeof(StoneManager)).Cast<StoneManager>().ToArray();
		Assert.Equal(5, stones.Length);
		// Pressing the middle stone sets the texture offsets by distance from it: 0 for the
		// pressed stone, 0.25 for its neighbours and 0.5 one stone further out. Leaving it sets
		// every offset to 0.75.
		Lvl.Msg(stones[2], "OnTriggerEnter", girl.collider);
		Engine.Frame(1 / 30f);
		Assert.Equal(new[] { 0.5f, 0.25f, 0f, 0.25f, 0.5f }, stones.Select(s => s.renderer.material.mainTextureOffset.y));
		Lvl.Msg(stones[2], "OnTriggerExit", girl.collider);
		Engine.Frame(1 / 30f);
		Assert.All(stones, s => Assert.Equal(0.75f, s.renderer.material.mainTextureOffset.y));

		// The rain spans the boundaries at x = -10 and x = 30, so it is centred at (-10 + 30) / 2
		// = 10 with width 40.
		Assert.Equal(10f, rain.transform.position.x);
		Assert.Equal(40f, rain.transform.localScale.x);
		Assert.Equal(8f, rain.particleSystem.emissionRate, 3);
		Assert.Equal(0f, chain.renderer.material.color.a);
		// Lowering the hook 2 below the crane makes the chain, transparent at rest, fully opaque.
		chain.transform.parent.localPosition = new Vector3(0, -2, 0);
		Engine.Frame(1 / 30f);
		Assert.Equal(1f, chain.renderer.material.color.a);

		ParticleSystem dust = hay.transform.Find("Dust").particleSystem;
		// A slow fall at -0.01 raises no dust, while a fall at -1 does.
		girl.rigidbody.velocity = new Vector3(0, -0.01f, 0);
		Lvl.Msg(hay, "OnTriggerEnter", girl.collider);
		Assert.False(dust.isPlaying);
		girl.rigidbody.velocity = new Vector3(0, -1, 0);
		Lvl.Msg(hay, "OnTriggerEnter", girl.collider);
		Assert.True(dust.isPlaying);
		sack.rigidbody.velocity = new Vector3(0, -1, 0);
		Lvl.Msg(sack, "OnTriggerEnter", hay.collider);
		// The falling sack entering the hay bursts exactly 20 corn particles.
		Assert.Equal(20, sack.transform.Find("CornParticle").particleSystem.particleCount);
	}

	[Fact]
	public void CamerasFollowHerAndTheDebugCameraTakesItsSliders()
	{
		VampGirl girl = null; Camera main = null; GameObject test = null, pan = null, debug = null; GUIText text = null, speed = null;
		Load(0, () =>
		{
			main = Lvl.Cam();
			main.gameObject.AddComponent<DynamicCameraGameplay>();
			girl = Lvl.Girl(2);
			test = Lvl.Go("TestCam", 0, 0, typeof(Camera), typeof(DynamicCamera));
			pan = Lvl.Go("PanCam", 0, 0, typeof(Camera), typeof(Rigidbody), typeof(StaticCameraGameplay));
			debug = Lvl.Go("DebugCam", 0, 0, typeof(Camera), typeof(Rigidbody), typeof(StaticCamera));
			pan.rigidbody.useGravity = debug.rigidbody.useGravity = false;
			text = Lvl.Go("Text", 0, 0, typeof(GUIText)).guiText;
			speed = Lvl.Go("Speed", 0, 0, typeof(GUIText)).guiText;
			StaticCamera st = debug.GetComponent<StaticCamera>();
			st.touchCount = st.touchText = st.camWorldPos = st.touchForceText = st.dragForceText = text;
			st.camVelocity = speed;
		});
		// Both following cameras start on her at x = 2.
		Assert.Equal(2f, main.transform.position.x);
		Assert.Equal(2f, test.transform.position.x);
		LevelEventManager.TriggerGameDynamicStart();
		Input.SetAxis("Horizontal", 1);
		Engine.Seconds(5);
		// While she runs right for 5 s, both cameras lead her by more than 1.
		Assert.True(main.transform.position.x > girl.transform.position.x + 1);
		Assert.True(test.transform.position.x > girl.transform.position.x + 1);
		Input.SetAxis("Horizontal", 0);
		Engine.Seconds(3);
		// After she has stood still for 3 s, the test camera settles between 1 behind and 0.3
		// ahead of her.
		Assert.InRange(test.transform.position.x - girl.transform.position.x, -1f, 0.3f);

		// The engine has no touches: the panning cameras stay, and the debug one's sliders set its forces.
		Assert.Equal(0f, pan.transform.position.x);
		Input.SetKey(KeyCode.LeftControl, true);
		// The slider spans from x = 50 to width - 50, so a click 80% of the way along is at 50 +
		// (width - 100) × 0.8 and sets touchForce to 0.8. Left Control is held down for the click.
		Engine.Click(new Vector2(50 + (Screen.width - 100) * 0.8f, Screen.height / 2));
		Input.SetKey(KeyCode.LeftControl, false);
		Assert.Equal(0.8f, debug.GetComponent<StaticCamera>().touchForce, 2);
		Assert.Equal("Camera Velocity: 0x0x0", speed.text);
	}

	[Fact]
	public void BackgroundScrollsWithTheCameraAndCloudsDriftAcross()
	{
		Camera cam = null; BackgroundManager bm = null;
		Load(0, () =>
		{
			cam = Lvl.Cam();
			cam.transform.position = new Vector3(20, 0, -10);
			GameObject plane = Engine.Prefab("Plane");
			plane.AddComponent<MeshRenderer>();
			bm = Lvl.Kid(cam.gameObject, "Background", 0, 0, typeof(BackgroundManager)).GetComponent<BackgroundManager>();
			// The null middle texture marks the cloud layer: child 0 is near, child 1 holds the
			// clouds and child 2 is far.
			bm.textures = new[] { new Texture(), null, new Texture() };
			bm.offsets = new[] { 0 };
			bm.plane = plane.transform;
			bm.diffMat = new Material((Shader)null);
			bm.clouds = new[] { new Texture() };
		});
		Transform near = bm.transform.GetChild(0), clouds = bm.transform.GetChild(1), far = bm.transform.GetChild(2);
		float n0 = near.renderer.material.mainTextureOffset.x, f0 = far.renderer.material.mainTextureOffset.x;
		cam.transform.position += new Vector3(7, 0, 0);
		Engine.Frame(1 / 30f);
		// For 7 units of camera travel, the near layer shifts by 1 plus one frame of 0.05 per
		// second drift, the far layer by 1/3, and the clouds move -7 × 2/3 locally.
		Assert.Equal(n0 + 1 + 0.05f / 30, near.renderer.material.mainTextureOffset.x, 4);
		Assert.Equal(f0 + 1 / 3f, far.renderer.material.mainTextureOffset.x, 4);
		Assert.Equal(-7 * 2 / 3f, clouds.localPosition.x, 4);

		// After a minute in half-second steps every cloud is within ±10, and at least one has
		// reached past 8.5.
		Engine.Seconds(60, 0.5f);
		Transform[] all = clouds.Cast<Transform>().ToArray();
		Assert.All(all, c => Assert.InRange(c.localPosition.x, -10f, 10f));
		Assert.Contains(all, c => c.localPosition.x > 8.5f);
	}

	[Fact]
	public void SpritesStepThroughTheirFramesAndHudPinsKeepTheirScreenSpot()
	{
		Camera cam = null; GameObject[] sprites = null, pins = null; SpriteManager sheet = null;
		Type[] anims = { typeof(AnimateFlame), typeof(AnimateIllusion), typeof(DemonManager), typeof(FireBallAnimation), typeof(MiniBat) };
		Type[] pinned = { typeof(GUIMenuBlocker), typeof(GUIPCHUDBlocker), typeof(GUIPowerBlocker), typeof(GUIStartBlocker), typeof(AnimateLoading), typeof(AnimateLoadingText) };
		float[,] spots = { { 0.9f, 0.9f, 2 }, { 0.5f, 0.1f, 2 }, { 0.08f, 0.5f, 2 }, { 0.05f, 0.1f, 2 }, { 0.85f, 0.2f, 2 }, { 0.5f, 0.5f, 2.5f } };
		Load(0, () =>
		{
			cam = Lvl.Cam();
			sprites = anims.Select(t => Lvl.Go(t.Name, 0, 0, typeof(MeshRenderer), typeof(AnimationHelper), t)).ToArray();
			pins = pinned.Select(t => Lvl.Kid(cam.gameObject, t.Name, 0, 0, typeof(MeshRenderer), typeof(AnimationHelper), t)).ToArray();
			sheet = Lvl.Go("Sheet", 0, 0, typeof(MeshRenderer), typeof(SpriteManager)).GetComponent<SpriteManager>();
			sheet.x = 2; sheet.y = 1;
		});
		// The static-phase HUD shows the blockers of its power buttons and of Start.
		Assert.True(pins[2].activeSelf && pins[3].activeSelf);
		Vector2[] before = sprites.Select(s => s.renderer.material.mainTextureOffset).ToArray();
		// Four frames at 1/32 s change every animated sprite's offset. The 2 by 1 sheet ends at
		// (0.25, 0.75).
		Engine.Frames(4, 1 / 32f);
		for (int i = 0; i < sprites.Length; i++) Assert.NotEqual(before[i], sprites[i].renderer.material.mainTextureOffset);
		Assert.Equal(new Vector2(0.25f, 0.75f), sheet.renderer.material.mainTextureOffset);

		// Each row of spots gives the viewport x, viewport y and scale that pin i must keep at
		// this orthographic size.
		cam.orthographicSize = 2.5f;
		Engine.Frame(1 / 30f);
		for (int i = 0; i < pins.Length; i++)
		{
			Vector3 v = cam.WorldToViewportPoint(pins[i].transform.position);
			Assert.Equal(spots[i, 0], v.x, 3);
			Assert.Equal(spots[i, 1], v.y, 3);
			Assert.Equal(spots[i, 2], pins[i].transform.localScale.x, 3);
		}
		// Menu and Start are drawn on their blockers' spots.
		foreach (int i in new[] { 0, 3 })
		{
			// GUI rectangles count y from the top, so the screen point's y is flipped before the
			// check.
			Vector3 p = cam.WorldToScreenPoint(pins[i].transform.position);
			Assert.True(Engine.Shown.Last(g => g.Kind == "Button" && g.Text == (i == 0 ? "Menu" : "Start")).Rect.Contains(new Vector2(p.x, Screen.height - p.y)));
		}
		// Start hides only its own blocker, and Menu hides both blockers.
		Engine.ClickButton("Start");
		Assert.True(pins[2].activeSelf);
		Assert.False(pins[3].activeSelf);
		Engine.ClickButton("Menu");
		Assert.False(pins[2].activeSelf || pins[3].activeSelf);
	}

	[Fact]
	public void DebugHelpersReportWhatTheySee()
	{
		GameObject block = null, free = null, stuck = null, wall = null; GUIText[] texts = null;
		Load(0, () =>
		{
			Camera cam = Lvl.Cam();
			Lvl.Go("GUITest", 0, 0, typeof(GUITest));
			Lvl.Go("Probe", 0, 0, typeof(TestCollider));
			texts = Enumerable.Range(0, 3).Select(i => Lvl.Go("Text" + i, 0, 0, typeof(GUIText)).guiText).ToArray();
			block = Lvl.Go("Block", 0, 0, typeof(MoveBlock));
			MoveBlock mb = block.GetComponent<MoveBlock>();
			mb.camera = cam; mb.worldPos = texts[0]; mb.screenPos = texts[1]; mb.world2Viewport = texts[2];
			free = Lvl.Body("Free", 0, 0, 1, 1, typeof(Rigidbody), typeof(MeshFilter), typeof(MeshTest));
			stuck = Lvl.Body("Stuck", 0, 5, 1, 1, typeof(Rigidbody), typeof(MeshFilter), typeof(MeshTest));
			free.rigidbody.useGravity = stuck.rigidbody.useGravity = false;
			// The wall stands on Stuck's way to (-3, 0); a post beyond that spot is not on Free's way.
			wall = Lvl.Body("Wall", -1.5f, 2.5f, 0.2f, 1);
			wall.layer = 10;
			Lvl.Body("Post", -5, 0, 0.2f, 1);
			GameObject glow = Lvl.Go("Glow", 0, 0, typeof(MeshFilter), typeof(GlowMath));
			glow.GetComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(0, 0), new Vector3(1, 2), new Vector3(-1, 1), new Vector3(2, -1) };
		});
		// Free moves to x = -3, while Stuck, whose way is blocked by the wall, stays put but has
		// its first vertex moved to x = -3.
		Assert.Equal(-3f, free.transform.position.x);
		Assert.Equal(0f, stuck.transform.position.x);
		Assert.Equal(-3f, stuck.GetComponent<MeshFilter>().mesh.vertices[0].x);
		// GlowMath logs vertices of its mesh, including the two checked here.
		Assert.Contains("(-1.0, 1.0, 0.0)", Engine.Log);
		Assert.Contains("(1.0, 2.0, 0.0)", Engine.Log);

		// PASS sets the level to the dynamic phase and FAIL fails it, and each button is found and
		// clicked.
		Assert.True(Engine.ClickButton("PASS"));
		Assert.Equal(LevelStatus.GameDynamic, Lvl.Status);
		Assert.True(Engine.ClickButton("FAIL"));
		Assert.Equal(LevelStatus.Failed, Lvl.Status);

		// The probe logs each collision and trigger with the other object's name and layer.
		Lvl.Msg(GameObject.Find("Probe"), "OnCollisionEnter", Lvl.Hit(wall));
		Lvl.Msg(GameObject.Find("Probe"), "OnTriggerEnter", wall.collider);
		Assert.Contains("Detected collision with: Wall on layer: 10", Engine.Log);
		Assert.Contains("Detected trigger with: Wall on layer: 10", Engine.Log);

		Input.SetAxis("Horizontal", 1);
		Engine.Seconds(1);
		// One second of full right input moves the block to about x = 5, and its viewport text
		// starts at 0.87.
		Assert.Equal(5f, block.transform.position.x, 1);
		Assert.StartsWith("World 2 Viewport: 0.87", texts[2].text);
	}
}
