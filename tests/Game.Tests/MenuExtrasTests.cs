/*
 * Checks small behaviours one at a time: the spinning cube, clip speeds, the FPS readout, renaming
 * and facing, the rising credits, the art gallery, scene music, boss animation events, Delay
 * timing and the speed boost. Each test builds only the objects its behaviour needs, wiring fields
 * while the object is inactive where start-up code must see them, then steps frames and reads
 * positions, texts, flags and audio state. Helpers build the credits spawner and a gallery over
 * level scores saved in PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J21, J26-J29: small behaviours, credits, art gallery, music and boss sounds, delays and the speed boost.
public class MenuExtrasTests : GameTest
{
	[Fact]
	public void J21_CubeRotator_SpinsAndPauses()
	{
		GameObject cube = Make("Cube");
		cube.AddComponent<CubeRotator>();
		// Six 1 s frames turn the cube 90°, so 15° a second; after the pause, two more seconds add
		// 30° to reach 120°.
		Frames(6, 1f);
		Assert.Equal(90f, cube.transform.eulerAngles.z, 2);
		cube.SendMessage("togglePauseRotation");
		Frames(3, 1f);
		Assert.Equal(90f, cube.transform.eulerAngles.z, 2);
		cube.SendMessage("togglePauseRotation");
		Frames(2, 1f);
		Assert.Equal(120f, cube.transform.eulerAngles.z, 2);
	}

	// Climb clips always run at 1.5; the run clip only on an object named Henchman.
	[Theory]
	[InlineData("Henchman", 1.5f)]
	[InlineData("Puppet", 1f)]
	public void J21_AnimationScript_SetsClipSpeedsAndHides(string sName, float fRunSpeed)
	{
		GameObject go = Make(sName);
		go.active = false;
		Animation anim = go.AddComponent<Animation>();
		// Clips of length 1 under the names whose speeds are checked below.
		foreach (string s in new[] { "Climb_Profile_Up_P_", "Climb_Profile_Down_P_", "Run_P_" })
		{
			anim.AddClip(new AnimationClip { length = 1 }, s);
		}
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		AnimationScript script = go.AddComponent<AnimationScript>();
		// Activating after the clips exist lets AnimationScript set their speeds as it starts.
		go.active = true;
		Assert.Equal(1.5f, anim["Climb_Profile_Up_P_"].speed);
		Assert.Equal(1.5f, anim["Climb_Profile_Down_P_"].speed);
		Assert.Equal(fRunSpeed, anim["Run_P_"].speed);
		script.Hide(true);
		Assert.False(r.enabled);
		script.Hide(false);
		Assert.True(r.enabled);
		script.puppetAnimation("Run_P_");
		Assert.True(anim.IsPlaying("Run_P_"));
	}

	// Each half-second sample averages with the one before (the first with 0); off, it removes itself.
	[Fact]
	public void J21_IntermittentFPS_ShowsFpsText()
	{
		GameObject go = Make("FPS");
		GUIText text = go.AddComponent<GUIText>();
		go.AddComponent<IntermittentFPS>();
		// Four 0.125 s frames are one half-second sample at 8 fps; averaged with 0 it shows 4, and
		// 125 ms averaged with 0 shows 62.5 ms. The second sample averages 8 with 8.
		Frames(4, 0.125f);
		Assert.Equal(new Vector3(0.5f, 0.1f, 0), go.transform.position);
		Assert.Equal("FPS: " + 4.ToString("F2") + "\nFT: " + 62.5.ToString("F2") + "ms", text.text);
		Frames(4, 0.125f);
		Assert.Equal("FPS: " + 8.ToString("F2") + "\nFT: " + 125.ToString("F2") + "ms", text.text);
		GameObject off = Make("Off");
		off.AddComponent<GUIText>();
		// With on false the component destroys its own object, which then tests false.
		Add<IntermittentFPS>(off, f => f.on = false);
		Frames(2);
		Assert.False(off);
	}

	[Fact]
	public void J21_GCTestObjectAndRunningZorro_RenameShowTextAndFaceLeft()
	{
		GUIText status = Make("Status").AddComponent<GUIText>();
		GameObject go = Make("Test Object");
		go.AddComponent<GCTestObject>().statusText = status;
		// The object is renamed as soon as the component is added.
		Assert.Equal("GCTestObject", go.name);
		go.SendMessage("receiveTime", "12.5 ms");
		Assert.Equal("12.5 ms", status.text);
		GameObject zorro = Make("Running Zorro");
		zorro.AddComponent<RunningZorro>();
		Frames(1);
		Assert.Equal(new Vector3(0, 0, -1), zorro.transform.TransformDirection(Vector3.forward));
	}

	static TextMesh[] Lines()
	{
		// The tests treat Last() as the newest credit line and [0] as the oldest.
		return ((TextMesh[])UnityEngine.Object.FindObjectsOfType(typeof(TextMesh))).Where(t => t.name.StartsWith("CreditLine")).ToArray();
	}

	GameObject StartCredits()
	{
		GameObject line = Make("CreditLine");
		// Built inactive, registered as the CreditLine resource, then switched back on; the
		// spawner sits at y -100, where lines start.
		line.active = false;
		line.AddComponent<Rigidbody>().useGravity = false;
		line.AddComponent<TextMesh>();
		line.AddComponent<MeshRenderer>();
		Resources.Register("CreditLine", line);
		line.active = true;
		GameObject panel = Make("CreditPanel");
		Add<CreditsSpawner>(Make("Spawner", null, new Vector3(0, -100, 0)), c => c.CreditLine = line);
		return panel;
	}

	// Lines rise at 70/s, fade in below y 0, leave at the top; a header comes 3 s after the line
	// before it, others 1 s. A touch holds them; hiding the panel clears them; showing it starts over.
	[Fact]
	public void J26_Credits_RiseInOrderPauseOnTouchClearOnHide()
	{
		GameObject panel = StartCredits();
		Frames(1);
		// A header is drawn at size 12; name lines use 9.
		Assert.Equal("** Programming **", Lines().Last().text);
		Assert.Equal(12f, Lines().Last().characterSize);
		Frames(50);
		Assert.Equal("Alex Reed - Programmer", Lines().Last().text);
		Assert.Equal(9f, Lines().Last().characterSize);
		// Near -30, about 70 units above the start, the oldest line is half faded in, while the
		// newest, just spawned, is still transparent.
		Assert.InRange(Lines()[0].transform.position.y, -31f, -28f);
		Assert.InRange(Lines()[0].renderer.material.color.a, 0.4f, 0.6f);
		Assert.Equal(0f, Lines().Last().renderer.material.color.a);
		Frames(250);
		Assert.Equal("Raj Patel - Lead Programmer", Lines().Last().text);
		Frames(50);
		Assert.Equal("** Design **", Lines().Last().text);
		// By now the first header has left at the top.
		Assert.DoesNotContain(Lines(), t => t.text == "** Programming **");
		// A stationary touch holds every line in place and stops new ones; clearing the touches
		// lets them rise again.
		Input.SetTouches(new Touch(0, new Vector2(100, 100), TouchPhase.Stationary));
		Frames(1);
		float y = Lines()[0].transform.position.y;
		int n = Lines().Length;
		Frames(100);
		Assert.Equal(y, Lines()[0].transform.position.y);
		Assert.Equal(n, Lines().Length);
		Input.SetTouches();
		Frames(3);
		Assert.True(Lines()[0].transform.position.y > y);
		panel.active = false;
		Frames(1);
		Assert.Empty(Lines());
		panel.active = true;
		Frames(1);
		Assert.Equal("** Programming **", Lines().Last().text);
	}

	[Fact]
	public void J26_Credits_LastLineStopsOnScreen()
	{
		StartCredits();
		// 1200 frames of 0.1 s, two minutes, leave only the final line, stopped between y 150 and
		// 157.
		Frames(1200, 0.1f);
		TextMesh last = Lines().Single();
		Assert.Contains("Copyright", last.text);
		Assert.InRange(last.transform.position.y, 150f, 157f);
		Assert.Equal(Vector3.zero, last.rigidbody.velocity);
		// a touch and its release leave it where it rests
		Input.SetTouches(new Touch(0, new Vector2(100, 100), TouchPhase.Stationary));
		Frames(2);
		Input.SetTouches();
		Frames(20);
		Assert.Equal(Vector3.zero, Lines().Single().rigidbody.velocity);
	}

	ArtUnlock MakeGallery(int nLevel1Score, int nLevel2Score)
	{
		PlayerPrefs.SetInt("LevelUnlock", 2);
		PlayerPrefs.SetInt("Level1Scores", nLevel1Score);
		PlayerPrefs.SetInt("Level2Scores", nLevel2Score);
		BootGame(0);
		GameObject go = Make("Gallery");
		go.active = false;
		go.AddComponent<MeshRenderer>();
		ArtUnlock art = go.AddComponent<ArtUnlock>();
		// Ten textures, art0 to art8 and a tenth named locked, and nine descriptions, one for each
		// slot.
		art.theArt = Enumerable.Range(0, 10).Select(i => new Texture2D(8, 8) { name = i < 9 ? "art" + i : "locked" }).ToArray();
		art.theArtUnlockDescription = Enumerable.Range(0, 9).Select(i => "desc" + i).ToArray();
		art.theBack = Make("Back").AddComponent<UIActionBtn>();
		art.theFoward = Make("Forward").AddComponent<UIActionBtn>();
		art.theTextMesh4Description = Make("Text").AddComponent<TextMesh>();
		go.active = true;
		Frames(1);
		return art;
	}

	void Browse(UIButton button, int nTimes)
	{
		for (int i = 0; i < nTimes; i++)
		{
			Press(button);
			Frames(1);
		}
	}

	// Level 1 gold unlocks art 0 and its description art 5; level 2 silver unlocks art 1 only.
	[Fact]
	public void J27_ArtUnlock_ShowsUnlockedArtAndBrowses()
	{
		// Level 1 has gold (1001), level 2 silver (600).
		ArtUnlock art = MakeGallery(1001, 600);
		Assert.Equal("art0", art.renderer.sharedMaterial.mainTexture.name);
		Assert.Equal("", art.theTextMesh4Description.text);
		Assert.False(art.theBack.gameObject.active);
		Browse(art.theFoward, 1);
		Assert.Equal("art1", art.renderer.sharedMaterial.mainTexture.name);
		Browse(art.theFoward, 1);
		Assert.True(art.theBack.gameObject.active);
		// Slot 2 is locked, so the locked texture and that slot's description show; unlocked slots
		// show an empty description.
		Assert.Equal("locked", art.renderer.sharedMaterial.mainTexture.name);
		Assert.Equal("desc2", art.theTextMesh4Description.text);
		Browse(art.theFoward, 3);
		Assert.Equal("art5", art.renderer.sharedMaterial.mainTexture.name);
		// From slot 5, four presses back reach slot 1.
		Browse(art.theBack, 4);
		Assert.Equal("art1", art.renderer.sharedMaterial.mainTexture.name);
	}

	// Art needs a rank above None (score > 0); the description art needs gold (score > 1000).
	[Theory]
	[InlineData(0, false, false)]
	[InlineData(1, true, false)]
	[InlineData(1000, true, false)]
	[InlineData(1001, true, true)]
	public void J27_ArtUnlock_RankThresholds(int nScore, bool bArt, bool bGoldArt)
	{
		ArtUnlock art = MakeGallery(nScore, 0);
		// On slot 0, unlocked art shows no description and locked art shows desc0.
		Assert.Equal(bArt ? "" : "desc0", art.theTextMesh4Description.text);
		// Five presses forward reach slot 5, the gold-only art.
		Browse(art.theFoward, 5);
		Assert.Equal(bGoldArt ? "art5" : "locked", art.renderer.sharedMaterial.mainTexture.name);
	}

	[Fact]
	public void J27_ArtUnlock_BrowsingStopsAtBothEnds()
	{
		ArtUnlock art = MakeGallery(0, 0);
		// Twelve presses forward stop at slot 8, the last one, where forward hides; twelve back
		// stop at slot 0.
		Browse(art.theFoward, 12);
		Assert.Equal("desc8", art.theTextMesh4Description.text);
		Assert.False(art.theFoward.gameObject.active);
		Browse(art.theBack, 12);
		Assert.Equal("desc0", art.theTextMesh4Description.text);
		Assert.False(art.theBack.gameObject.active);
	}

	[Theory]
	[InlineData("Level 1-2", "zorro_music_13_loop")]
	[InlineData("Level 2-1", "zorro_music_16_loop")]
	[InlineData("Level 3-1", "zorro_music_12_loop")]
	[InlineData("Level 3-2", "zorro_music_11_loop")]
	[InlineData("Level 4-2", "zorro_music_05_loop")]
	[InlineData("Level 5-1", "zorro_music_04_loop")]
	[InlineData("Level 5-4", "zorro_music_01_loop")]
	[InlineData("mainmenu", "zorro_music_01_loop")]
	[InlineData("LevelSelect", "Level_Select_Music")]
	[InlineData("Credits", "Level_Select_Music")]
	public void J28_SoundManager_PlaysSceneTrackOnceMusicIsLoaded(string sScene, string sClip)
	{
		// The music bundle is cached, but its download is started only after the scene has run two
		// frames.
		CacheMusicBundle(true);
		AudioSource music = null;
		// Levels load an InGameHud scene, so one is registered with a single empty object.
		Engine.RegisterScene("InGameHud", () => Make("InGameHudCamera"));
		Engine.RegisterScene(sScene, () =>
		{
			// a level's own MainGame loads the HUD over it
			if (sScene.StartsWith("Level "))
			{
				BootGame(0, MainGame.eTypeofScene.eLevel);
			}
			GameObject go = Make("SoundManager");
			music = go.AddComponent<AudioSource>();
			Add<SoundManager>(go, s => s.AudioMusic = music);
		});
		BootGame();
		Application.LoadLevel(sScene);
		Frames(2);
		MainGame.GetDownloadManager.DownLoadAssetBundle(sMusicBundle);
		Frames(8);
		// Eight frames after the download starts nothing plays; by 250 more the scene's track
		// loops at volume 0.2.
		Assert.False(music.isPlaying);
		Frames(250);
		Assert.Equal(sClip, music.clip.name);
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal(0.2f, music.volume, 3);
	}

	// Bruiser idles (sight 0) right of the standing player; its puppet's smash clip sends the events, with a clip, an int and a float.
	[Theory]
	[InlineData(8f, 4f)]
	[InlineData(12f, 5f)]
	public void J28_BossAnimSound_EventsPlaySoundShakeCameraAndShockWaveHurtsInRange(float fDist, float fHitPoints)
	{
		// The 12-unit case ends at 5 hit points, so the player is untouched there, while at 8
		// units the shock wave takes one.
		MakeGround();
		AIScript player = MakePlayer(Vector3.zero, "Idle_P_", "Dmge_Fr_P_", "Dmge_Bk_P_");
		Vector3 rest = new Vector3(0, 3, -16);
		GameObject cam = MakeCamera(rest);
		cam.AddComponent<CameraShake>();
		for (int i = 1; i <= 3; i++)
		{
			Resources.Register("AudioClips/Boss/Boss_Attack_" + i, new AudioClip { name = "Boss_Attack_" + i });
		}
		GameObject boss = Make("Bruiser", null, new Vector3(fDist, 2, 0));
		boss.active = false;
		GameObject puppet = Make("Puppet", boss.transform, boss.transform.position);
		Animation anim = puppet.AddComponent<Animation>();
		anim.AddClip(new AnimationClip { length = 1 }, "Idle");
		// Events at 0.05, 0.1, 0.2 and 0.3 s into the smash: a clip, a random attack sound, a
		// camera shake of 0.5, and the shock wave.
		anim.AddClip(new AnimationClip
		{
			length = 1,
			events = new[]
			{
				new AnimationEvent { time = 0.05f, functionName = "PlayLoopSound", objectReferenceParameter = new AudioClip() },
				new AnimationEvent { time = 0.1f, functionName = "PlayRandomSoundByType", intParameter = (int)BossAI.eSoundType.eSoundType_Attack },
				new AnimationEvent { time = 0.2f, functionName = "DoCameraShake", floatParameter = 0.5f },
				new AnimationEvent { time = 0.3f, functionName = "FireShockWave" }
			}
		}, "GroundSmash");
		AudioSource audio = puppet.AddComponent<AudioSource>();
		puppet.AddComponent<BossAnimSound>().pBoss = boss.transform;
		boss.AddComponent<Rigidbody>().useGravity = false;
		Bruiser bruiser = boss.AddComponent<Bruiser>();
		bruiser.HeadCenter = Make("Head", boss.transform, boss.transform.position + Vector3.up).transform;
		bruiser.pBlade = Make("Blade", boss.transform);
		boss.active = true;
		// Twenty frames let the Bruiser settle idle before the smash is played by hand.
		Frames(20);
		anim.Play("GroundSmash");
		float fShake = 0f;
		for (int i = 0; i < 22; i++)
		{
			Frames(1);
			// The largest distance from the rest position over the 22 frames measures the shake.
			fShake = Mathf.Max(fShake, (cam.transform.position - rest).magnitude);
		}
		Assert.StartsWith("Boss_Attack_", audio.clip.name);
		Assert.False(audio.loop);
		Assert.InRange(fShake, 0.001f, 0.2001f);
		Assert.Equal(fHitPoints, player.HitPoints);
		Frames(30);
		Assert.Equal(rest, cam.transform.position);
	}

	// A message and a callback each run once their delay has passed.
	[Fact]
	public void J29_Delay_RunsCallbackAndMessageAfterDelay()
	{
		GameObject cube = Make("Cube");
		cube.AddComponent<CubeRotator>();
		int nCalls = 0;
		Delay.Callback(0.5f, () => nCalls++);
		Delay.SendMessage(0.3f, cube, "togglePauseRotation");
		// The counts fit 0.02 s frames: by frame 16 (0.32 s) the 0.3 s message has paused the
		// cube, and frame 25 (0.5 s) runs the callback once.
		Frames(16);
		Assert.NotEqual(cube.transform.rotation, Quaternion.identity);
		Quaternion q = cube.transform.rotation;
		Frames(8);
		Assert.Equal(0, nCalls);
		Assert.Equal(q, cube.transform.rotation);
		Frames(1);
		Assert.Equal(1, nCalls);
		Frames(30);
		Assert.Equal(1, nCalls);
	}

	// A callback that meets a destroyed object is logged only when a receiver is required.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void J29_Delay_MissingReceiverLoggedOnlyWhenRequired(bool bRequire)
	{
		GameObject go = Make("Gone");
		CubeRotator cube = go.AddComponent<CubeRotator>();
		Delay.Callback(0.1f, () => cube.transform.Rotate(Vector3.up, 1f), bRequire);
		// Destroyed before the 0.1 s delay passes, so the callback meets a missing object.
		UnityEngine.Object.DestroyImmediate(go);
		Assert.Equal(bRequire, Logged(() => Frames(10)).Contains("Error: MissingReferenceException"));
	}

	// Each boost doubles fMaxSpeed; a second one ends the first, keeps its time left and runs on.
	[Fact]
	public void J29_SpeedBoost_DoublesSpeedAndSecondBoostExtends()
	{
		MakeGround();
		AIScript player = MakePlayer(Vector3.zero, "Idle_P_");
		Frames(1);
		float fSpeed = player.fMaxSpeed;
		// The first boost lasts 1 s; at the 0.02 s frames the Delay test fits, about 0.48 s of it
		// is left when the second arrives 26 frames later.
		player.gameObject.AddComponent<test0>().duration = 1f;
		Frames(1);
		Assert.Equal(2 * fSpeed, player.fMaxSpeed);
		Frames(25);
		player.gameObject.AddComponent<test0>().duration = 1f;
		Frames(1);
		Assert.Equal(2 * fSpeed, player.fMaxSpeed);
		Assert.Single(player.GetComponentsInChildren<test0>());
		// About 0.48 s left plus the new 1 s is about 74 frames, so the speed is still doubled
		// after 71 frames and back to normal by 76, with no boost left.
		Frames(70);
		Assert.Equal(2 * fSpeed, player.fMaxSpeed);
		Frames(5);
		Assert.Equal(fSpeed, player.fMaxSpeed);
		Assert.Empty(player.GetComponentsInChildren<test0>());
	}
}
