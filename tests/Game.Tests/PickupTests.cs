/*
 * Each test puts a trigger at x = 3, ahead of a player running right from x = 0, and lets enough
 * frames pass for the player to reach it. It then checks what the touch changed: score, ammo, hit
 * points, the pause and the stored poster array. PlayfieldTest holds the shared builders, and
 * Trace replays a finger path one frame per point, which is how the poster's pause is ended.
 */
using System;
using UnityEngine;
using Xunit;

// Pieces the pickup, level-flow and gesture tests build their scenes from.
public abstract class PlayfieldTest : GameTest
{
	// The Z's four points on the 960x640 screen, laid out as zSwipe and TheSwipe lay them out.
	protected static readonly Vector2[] Z = { new Vector2(384, 440), new Vector2(696, 440), new Vector2(360, 253), new Vector2(744, 262) };

	protected static DataManager Fresh()
	{
		// Passing true lets Activator use the non-public constructor, giving a DataManager
		// separate from the one BootGame returned, so the poster check reads stored data rather
		// than the live instance.
		return (DataManager)Activator.CreateInstance(typeof(DataManager), true);
	}

	protected static GameObject Trigger(string name, float x)
	{
		GameObject go = Make(name, null, new Vector3(x, 1.5f, 0));
		// As a trigger the box raises enter events while letting the player run through it instead
		// of blocking the run.
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	// The player on the ground at x = 0, started and running right.
	protected static AIScript Runner()
	{
		MakeGround();
		AIScript ai = MakePlayer(Vector3.zero);
		Frames(1);
		ai.RightInput(1f);
		return ai;
	}

	protected static InGameHud MakeHud()
	{
		GameObject go = Make("InGameHudCamera");
		UIPanelManager pm = Make("PanelManager", go.transform).AddComponent<UIPanelManager>();
		UIPanel pause = Make("PausePanel", pm.transform).AddComponent<UIPanel>();
		Make("PauseScroll", pause.transform);
		return Add<InGameHud>(go, h =>
		{
			h.enabled = false;
			h.thePanelManager = pm;
			h.thePausePanel = pause;
			h.theTitleForPause = Make("Title", pause.transform).AddComponent<TextMesh>();
			h.theYesButton = Make("Yes").AddComponent<UIActionBtn>();
			h.theNoButton = Make("No").AddComponent<UIActionBtn>();
			h.thePauseButton = Make("PauseButton").AddComponent<UIButton>();
			h.theBossHealth = Make("BossHealth").transform;
			h.theBossHealthOverLay = Make("BossHealthOverLay").transform;
		});
	}

	// One touch through the points, a frame each: Began, Moved..., Ended.
	protected static void Trace(params Vector2[] points)
	{
		// The loop makes one pass more than there are points, and Math.Min repeats the last point
		// on that pass. The four Z points give five frames: Began at Z[0], Moved at Z[1] to Z[3],
		// Ended at Z[3].
		for (int i = 0; i <= points.Length; i++)
		{
			TouchPhase phase = i == 0 ? TouchPhase.Began : i == points.Length ? TouchPhase.Ended : TouchPhase.Moved;
			Input.SetTouches(new Touch(0, points[Math.Min(i, points.Length - 1)], phase));
			Engine.Frame();
		}
		Input.SetTouches();
	}

}

public class PickupTests : PlayfieldTest
{
	[Fact]
	public void J15_Poster_PausesUntilZIsTracedThenAddsScoreAndSaves()
	{
		DataManager dm = BootGame();
		UIButton pause = Make("PauseButton").AddComponent<UIButton>();
		GameObject poster = Trigger("Poster", 3);
		Add<PosterScript>(poster, p => p.nPosterNumber = 1);
		AIScript ai = Runner();
		// Thirty frames carry the runner past x = 3, after which time stays frozen and input held
		// until the Z is traced.
		Frames(30);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(ai.InputIsPaused());
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, pause.controlState);
		Trace(Z);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(300, dm.ModifyCurrentScore4Level);
		Frames(20);
		Assert.False(poster);
		Assert.False(ai.InputIsPaused());
		// Poster number 1 sets the middle slot of the first row.
		Assert.Equal(new[] { 0, 1, 0 }, Fresh().GetPosterArray[0]);
	}

	[Theory]
	[InlineData(ePickupType.ePickUpType_Gold, 0f, 50, 0, 5f)]
	[InlineData(ePickupType.ePickUpType_Ammo, 0f, 0, 3, 5f)]
	[InlineData(ePickupType.ePickUpType_Health, 3f, 0, 0, 4f)]
	[InlineData(ePickupType.ePickUpType_Health, 1f, 0, 0, 5f)]
	public void Pickup_AddsItsKindAndHealsNoPastFull(ePickupType eType, float fHurt, int nScore, int nAmmo, float fHealth)
	{
		DataManager dm = BootGame();
		GameObject item = Trigger("Item", 3);
		item.AddComponent<MeshRenderer>();
		Add<itemPickup>(item, p => { p.ItemType = eType; p.nGoldAmount = 50; p.nAmmoAmount = 3; p.fHealthIncrease = 2f; });
		AIScript ai = Runner();
		// Hit points start at 5, so a hurt of 3 plus the heal of 2 ends at 4, while a hurt of 1
		// plus 2 would reach 6 and is held at 5.
		ai.HitPoints -= fHurt;
		Frames(30);
		Assert.Equal(nScore, dm.ModifyCurrentScore4Level);
		Assert.Equal(nAmmo, dm.ModifyCurrentAmmo4Player);
		Assert.Equal(fHealth, ai.HitPoints);
		Assert.False(item);
	}

	[Fact]
	public void Inventory_CountsEachKindApart()
	{
		itemInventory inv = Make("Inventory").AddComponent<itemInventory>();
		string sLog = Logged(() =>
		{
			inv.addItem(ePickupType.ePickUpType_Gold);
			inv.addItem(ePickupType.ePickUpType_Ammo);
			inv.addItem(ePickupType.ePickUpType_Gold);
		});
		Assert.Contains("ePickUpType_Ammo 1", sLog);
		Assert.Contains("ePickUpType_Gold 2", sLog);
	}
}
