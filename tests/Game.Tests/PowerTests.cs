using UnityEngine;
using Xunit;

public class PowerTests : LevelTest
{
	[Fact]
	public void J24_BatPowerSendsTheBatsToAClickedWindow()
	{
		GameObject window = null;
		Level(() => window = Obj("Window", "window", new Vector3(-1, 1, 1), null, typeof(BoxCollider)));
		Tap(-1, 1);
		BatGenerator bat = GameObject.Find("Bat").GetComponent<BatGenerator>();
		Assert.True(bat.isBatActive);
		Assert.Equal(new Vector3(-1, 1, 1.05f), bat.transform.position);
		Assert.Equal(LevelGUIManager.COOLTIME[0], gui.coolTime[0], 1);
		Assert.Equal(-1 - 0.5f - 0.05f, GameObject.Find("LeftBat").transform.position.x, 3);
	}

	[Fact]
	public void J24_HologramRodChargesTwoSecondsThenStandsAHologramOnTheGround()
	{
		Level();
		VampGirl.selectedStaticPower = BatPowerStatic.HOLOGRAM_POWER;
		Press(1, 1);
		Engine.Seconds(1, DT);
		Assert.Null(GameObject.Find("Hologram(Clone)"));
		Engine.Seconds(1.2f, DT);
		Release();
		GameObject h = GameObject.Find("Hologram(Clone)");
		Assert.NotNull(h);
		Assert.Equal(new Vector3(1, -0.2f + 0.22f, 0), h.transform.position);
		Assert.True(GameVariables.Instance.isHologramed);
	}

	[Fact]
	public void J24_TeleportRodTakesTheTouchedFurnitureToAPlaceHeldThreeSeconds()
	{
		GameObject box = null;
		Level(() => box = ManipBox("Cupboard", new Vector3(0.5f, 0, 1)));
		VampGirl.selectedStaticPower = BatPowerStatic.TELEPORT_POWER;
		Tap(0.5f, 0);
		Assert.Equal(-20f, box.transform.position.z);
		Press(-1.5f, 1);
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
		VampGirl.selectedDynamicPower = BatPowerDynamic.TRANSFORMATION_POWER;
		float x = vg.transform.position.x;
		Tap(x, 0);
		Assert.True(vg.isTrans);
		Assert.Equal(0.2f, vg.transform.position.y, 3);
		Assert.Equal(LevelGUIManager.COOLTIME[1], gui.coolTime[1], 0);
		Engine.Seconds(1, DT);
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
		VampGirl.selectedDynamicPower = BatPowerDynamic.ILLUSION_POWER;
		Tap(vg.transform.position.x, 0);
		Assert.True(vg.isGhost);
		Assert.True(vg.demon.renderer.enabled);
		Tap(-1.5f, 1);
		Assert.Equal(new Vector3(-1.5f, 1, 0.001f), GameObject.Find("Evil").transform.position);
		Assert.Equal(LevelGUIManager.COOLTIME[2], gui.coolTime[2], 0);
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
		VampGirl.selectedDynamicPower = BatPowerDynamic.TELEPORT_POWER;
		float x = vg.transform.position.x;
		Tap(-1.5f, 1);
		Assert.False(vg.renderer.enabled);
		Engine.Seconds(0.6f, DT);
		Assert.True(vg.renderer.enabled);
		Assert.True(vg.transform.position.x > x + 1.5f);
		Assert.False(gui.powerIsEnable(BatPowerDynamic.TELEPORT_POWER));
	}
}
