/*
 * Runs the level's trigger objects against a live player: the end trigger with its saved bests and
 * unlock, the segment trigger, a checkpoint with a fall death and respawn, the player and enemy
 * spawners with a movie trigger, and the layer door. Most tests place a trigger with Trigger(name,
 * x) and let Runner's player reach it over frames, then check the scene, the data and the log.
 */
using UnityEngine;
using Xunit;

public class LevelFlowTests : PlayfieldTest
{
	/// <summary>
	/// Boots and loads level 1 so the end trigger saves under that level.
	/// </summary>
	static DataManager BootInLevel1()
	{
		DataManager dm = BootGame();
		dm.LoadLevel(DataManager.eScene.eLevel1);
		Frames(1);
		return dm;
	}

	[Fact]
	public void J16_LevelFlow_EndTriggerSavesBestsUnlocksNextAndShowsPostScreen()
	{
		DataManager dm = BootInLevel1();
		InGameHud hud = MakeHud();
		Add<EndLevelTrigger>(Trigger("End", 3));
		dm.ModifyCurrentScore4Level = 600;
		Runner();
		// The post-results prompt on the HUD shows the end trigger fired within 30 frames.
		Frames(30);
		Assert.Equal("Post results \n to Facebook", hud.theTitleForPause.text);
		Assert.True(hud.theYesButton.gameObject.active);
		// A new DataManager reads back what was stored, not what the running one holds in memory.
		DataManager fresh = Fresh();
		fresh.LoadLevel(DataManager.eScene.eLevel1);
		// 600 from the run plus the 10 the end adds gives 610.
		Assert.Equal(610, fresh.GetTopScore4Level());
		Assert.InRange(fresh.GetTopTime4Level(), 0.1f, 1f);
		Assert.True(fresh.UnLockLevelSelect(DataManager.eScene.eLevel2));
	}

	[Fact]
	public void EndTrigger_KeepsTheBestScoreAndTheBestTimeEachOnItsOwn()
	{
		DataManager dm = BootInLevel1();
		MakeHud();
		Add<EndLevelTrigger>(Trigger("End", 0));
		// First pass: 500 points in 100 s; second pass below: 0 points in almost no time. The
		// stored 510 and sub-second time show the best score and best time are each kept on their
		// own, from different passes.
		dm.ModifyCurrentScore4Level = 500;
		dm.ModifyCurrentTime4Level = 100f;
		AIScript ai = Runner();
		ai.transform.position = new Vector3(-10, 1.5f, 0);
		Frames(2);
		dm.ModifyCurrentScore4Level = 0;
		dm.ModifyCurrentTime4Level = 0f;
		ai.transform.position = new Vector3(0, 1.5f, 0);
		Frames(2);
		DataManager fresh = Fresh();
		fresh.LoadLevel(DataManager.eScene.eLevel1);
		Assert.Equal(510, fresh.GetTopScore4Level());
		Assert.InRange(fresh.GetTopTime4Level(), 0.01f, 1f);
	}

	[Fact]
	public void SegmentTrigger_PlaysTheSceneMovieAddsTimeAndLoadsTheNextSegment()
	{
		DataManager dm = BootGame();
		dm.GetCurrentSceneName = "Level 2-2";
		MakeHud();
		Add<EndLevelTrigger>(Trigger("Segment", 3), t =>
		{
			// A segment end inside the level, not the level's end.
			t.LevelTriggerType = EndLevelTrigger.ePartInLevel.ePartInLevel_eEndSegment4Level;
			t.sNextSegmentToLoad = "Level 2-3";
		});
		AIScript ai = Runner();
		string sLog = Logged(() => Frames(30));
		Assert.Contains("PlayMovie NonLanguage/Zorro_Sneak.m4v", sLog);
		Assert.Equal(MOVEDIR.STOP_DIRECTION, ai.MoveDirection);
		Assert.Equal("Level 2-3", dm.GetCurrentSceneName);
		Assert.True(dm.ModifyCurrentTime4Level > 0f);
		// The next segment is not loaded at once: nothing is loaded after 30 frames, and
		// LoadScreen is loaded 100 frames later.
		Assert.Equal("", Application.loadedLevelName);
		Frames(100);
		Assert.Equal("LoadScreen", Application.loadedLevelName);
	}

	[Fact]
	public void Checkpoint_SpinsOnceAndAFallKillRespawnsThePlayerThere()
	{
		MakeCamera(new Vector3(0, 0, -10));
		MakeHud();
		GameObject check = Trigger("CheckPoint", 0);
		check.AddComponent<MeshRenderer>();
		check.AddComponent<CheckPointScript>();
		Make("Floor").AddComponent<FloorScript>();
		// The ground sits 13 below the player, so he falls and, with the Floor object in the
		// scene, reaches 0 hit points, then comes back with 5 at the checkpoint.
		MakeGround().transform.position = new Vector3(0, -13, 0);
		AIScript ai = MakePlayer(Vector3.zero);
		Frames(5);
		Assert.NotEqual(0f, check.transform.eulerAngles.y);
		Assert.True(Until(() => ai.HitPoints == 0f, 500));
		Assert.True(Until(() => ai.HitPoints == 5f, 500));
		Assert.Equal(check.transform.position, ai.transform.position);
		float fSpin = check.transform.eulerAngles.y;
		Frames(5);
		Assert.Equal(fSpin, check.transform.eulerAngles.y);
		Assert.False(check.renderer.enabled);
	}

	[Fact]
	public void Spawners_PlaceThePlayerAndSpawnNearHim_MovieTriggerStopsHim()
	{
		MakeGround();
		GameObject prefab = MakePlayer(Vector3.zero).gameObject;
		// The spawners instantiate these registered objects; the Bat(Clone) lookup relies on
		// Unity's "(Clone)" suffix.
		Resources.Register("Zorro", prefab);
		GameObject bat = Make("Bat");
		Resources.Register("Bat", bat);
		Add<ZorroSpawner>(Make("ZorroSpawner", null, new Vector3(0, 1.5f, 0)), s =>
		{
			s.Zorro = prefab;
			s.initialDirection = MOVEDIR.LEFT_DIRECTION;
		});
		Add<GenericSpawner>(Make("Spawner", null, new Vector3(4, 1.5f, 0)), s =>
		{
			s.theObjectToSpawn = bat;
			s.distance = 2f;
		});
		GameObject movie = Trigger("Movie", 8);
		movie.AddComponent<MovieTrigger>();
		Frames(2);
		AIScript ai = GameObject.FindWithTag("Player").GetComponent<AIScript>();
		Assert.Equal("Zorro Player", ai.name);
		Assert.Equal(MOVEDIR.LEFT_DIRECTION, ai.facingDirection);
		Assert.Null(GameObject.Find("Bat(Clone)"));
		// Moving right brings the player near the bat spawner at x 4; the bat appears at the
		// spawner's own position.
		ai.RightInput(1f);
		Frames(20);
		Assert.Equal(new Vector3(4, 1.5f, 0), GameObject.Find("Bat(Clone)").transform.position);
		// The movie trigger at x 8 is reached next: it plays its movie, stops the player and
		// removes itself.
		string sLog = Logged(() => Frames(40));
		Assert.Contains("PlayMovie English/Lvl05_End_FinalBoss.m4v", sLog);
		Assert.Equal(MOVEDIR.STOP_DIRECTION, ai.MoveDirection);
		Assert.False(movie);
	}

	[Fact]
	public void LayerDoor_TapMovesThePlayerADepthLayerInAndBack()
	{
		MakeCamera(new Vector3(0, 0, -10));
		GameObject front = Make("Front");
		front.tag = "layer_1";
		front.AddComponent<MeshRenderer>();
		Make("ForwardToL2").AddComponent<BoxCollider>();
		Make("BackToL1", null, new Vector3(3, 0, 10)).AddComponent<BoxCollider>();
		GameObject cam = Make("CameraRig");
		cam.active = false;
		CameraScript cs = cam.AddComponent<CameraScript>();
		GameObject player = Make("Zorro Player");
		player.AddComponent<Rigidbody>().isKinematic = true;
		layerSwitch ls = Add<layerSwitch>(player, l =>
		{
			l.inSwitchTrigger = true;
			l.myCameraScript = cs;
		});
		Frames(1);
		// With inSwitchTrigger set, a tap moves the player to BackToL1's position at z 10; the
		// camera's zModify follows with 10 and the front layer fades out.
		Tap(new Vector2(480, 320));
		Frames(20, 0.5f);
		Assert.Equal(CURRENT_LAYER.LAYER_2, ls.currentLayer);
		Assert.Equal(new Vector3(3, 0, 10), player.transform.position);
		Assert.Equal(10f, cs.zModify);
		Assert.True(front.renderer.material.color.a < 0.1f);
		Tap(new Vector2(563, 320));
		Frames(20, 0.5f);
		Assert.Equal(CURRENT_LAYER.LAYER_1, ls.currentLayer);
		Assert.Equal(Vector3.zero, player.transform.position);
		Assert.True(front.renderer.material.color.a > 0.9f);
	}
}
