/*
 * Tests the boot, main menu, loading screen, splash and Facebook post by building scenes in code,
 * running frames and reading back engine and service state. SplashDone is a small target that
 * counts how often the splash calls its Done method by name. The tests boot through BootGame or
 * BootToMenu, drive buttons with Press or Send, and run frames, some with a fixed 0.1 s step,
 * before checking Application.loadedLevelName, the DataManager, the download manager and what
 * ServiceStore recorded: calls, the Flurry session flag and posts.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Told by SplashSprite when its splash is over.
public class SplashDone : MonoBehaviour
{
	/// <summary>
	/// Number of Done calls received; the splash test expects exactly one.
	/// </summary>
	public int nTold;

	/// <summary>
	/// Reached by name: the splash test sets onCompleteFunction to "Done", so a rename must change
	/// that string too.
	/// </summary>
	void Done()
	{
		nTold++;
	}
}

// Boot (MainGame), main menu, loading screen, splash and the Facebook post.
public class BootMenuTests : GameTest
{
	// Without a cached bundle, one too small to use stands in (no network in tests).
	MainMenu BootToMenu()
	{
		// A bundle the test cached already, such as a full one, is kept; only a missing file gets
		// the unusable one.
		if (!File.Exists(Path.Combine(sDataPath, sMusicBundle)))
		{
			CacheMusicBundle(false);
		}
		BootGame();
		return Program.BuildMainMenu();
	}

	static int Calls(string s)
	{
		// Exact match on the whole call line, unlike the prefix match in AchievementTests.
		return ServiceStore.Calls.Count(c => c == s);
	}

	[Fact]
	public void J01_Boot_ManagersDownloaderFlurryAndOneMainGame()
	{
		// Loading LevelSelect runs a second boot, so that scene brings a MainGameManager of its
		// own.
		Engine.RegisterScene("LevelSelect", () => BootGame(0));
		BootGame();
		GameObject first = GameObject.FindWithTag("MainGameManager");
		Assert.NotNull(MainGame.GetDataManager);
		Assert.NotNull(MainGame.GetGameStateManager);
		Assert.NotNull(MainGame.GetGuiManager);
		// The download manager MainGame exposes is the one on the tagged manager object.
		Assert.Same(first.GetComponent<AssetBundleDownload>(), MainGame.GetDownloadManager);
		Assert.True(ServiceStore.bFlurrySession);
		Application.LoadLevel("LevelSelect");
		Frames(2);
		// The scene's own (newer) manager stays, with a download manager of its own; the old one goes.
		Assert.False(first);
		GameObject kept = Assert.Single(GameObject.FindGameObjectsWithTag("MainGameManager"));
		Assert.Same(kept.GetComponent<AssetBundleDownload>(), MainGame.GetDownloadManager);
		// Quitting must end the Flurry session the boot started.
		Engine.Quit();
		Assert.False(ServiceStore.bFlurrySession);
	}

	[Fact]
	public void MainGame_PauseEndsFlurrySessionAndResumeRestartsIt()
	{
		BootGame();
		Engine.Pause(true);
		Assert.False(ServiceStore.bFlurrySession);
		Engine.Pause(false);
		Assert.True(ServiceStore.bFlurrySession);
	}

	[Fact]
	public void J03_MainMenu_StartLoadsLoadScreenForLevelSelect()
	{
		MainMenu menu = BootToMenu();
		Frames(1);
		// One frame in, no level has been loaded yet, so the name is still empty.
		Assert.Equal("", Application.loadedLevelName);
		Press(menu.theStartButton);
		Frames(1);
		// Start goes to the loading scene first, while the DataManager already names LevelSelect
		// as the scene to reach after it.
		Assert.Equal("LoadScreen", Application.loadedLevelName);
		Assert.Equal("LevelSelect", MainGame.GetDataManager.GetCurrentSceneName);
	}

	[Fact]
	public void MainMenu_DifficultyRadioButtons_SetTheDifficulty()
	{
		MainMenu menu = BootToMenu();
		Frames(1);
		// Medium is the starting value; pressing Hard, Easy, then Medium makes every press change
		// the value from a different one.
		Assert.Equal(DataManager.eDifficulty.eDifficulty_Medium, MainGame.GetDataManager.SetTheDifficulty);
		Send(menu.theHardButton, POINTER_INFO.INPUT_EVENT.TAP);
		Frames(1);
		Assert.Equal(DataManager.eDifficulty.eDifficulty_Hard, MainGame.GetDataManager.SetTheDifficulty);
		Send(menu.theEasyButton, POINTER_INFO.INPUT_EVENT.TAP);
		Frames(1);
		Assert.Equal(DataManager.eDifficulty.eDifficulty_Easy, MainGame.GetDataManager.SetTheDifficulty);
		Send(menu.theMediumButton, POINTER_INFO.INPUT_EVENT.TAP);
		Frames(1);
		Assert.Equal(DataManager.eDifficulty.eDifficulty_Medium, MainGame.GetDataManager.SetTheDifficulty);
	}

	[Fact]
	public void MainMenu_LinkButtons_ReachOpenFeintOncePerPress()
	{
		MainMenu menu = BootToMenu();
		Frames(1);
		// All five buttons are pressed in one frame; three frames then let each press reach the
		// service.
		foreach (UIActionBtn b in new[] { menu.theFaceBook, menu.theYouTube, menu.theTwitter, menu.theAldaZaLogo, menu.theOpenFeint })
		{
			Press(b);
		}
		Frames(3);
		Assert.Equal(1, Calls("OpenFeint ShowWebLink http://www.facebook.com/Aldaza"));
		Assert.Equal(1, Calls("OpenFeint ShowWebLink http://www.youtube.com/user/aldaza"));
		Assert.Equal(1, Calls("OpenFeint ShowWebLink https://twitter.com/#!/Aldaza"));
		Assert.Equal(1, Calls("OpenFeint ShowWebLink http://www.aldaza.com/"));
		Assert.Equal(1, Calls("OpenFeint OpenDashboard"));
		// Not yet connected: a notice instead of the dashboard.
		ServiceStore.bInitialized = false;
		Press(menu.theOpenFeint);
		Frames(2);
		// The dashboard count stays at one: this press gives only the notice.
		Assert.Equal(1, Calls("OpenFeint OpenDashboard"));
		Assert.Equal(1, Calls("OpenFeint InGameNotification Wait for Open Feint Connection"));
	}

	[Fact]
	public void MainMenu_CreditsPanel_SpawnsCheatCodeAndRemovesIt()
	{
		GameObject prefab = Make("CheatCode");
		// The prefab itself is named "CheatCode", so the searches for "CheatCode(Clone)" below
		// count only spawned copies.
		Resources.Register("CheatCode", prefab);
		MainMenu menu = BootToMenu();
		Frames(2);
		Assert.Null(GameObject.Find("CheatCode(Clone)"));
		// Opening and closing twice checks that a reopening spawns a fresh copy once the first is
		// gone, never two at once.
		for (int i = 0; i < 2; i++)
		{
			menu.theCredits.active = true;
			Frames(3);
			Assert.Single(Object.FindObjectsOfType(typeof(GameObject)), o => o.name == "CheatCode(Clone)");
			menu.theCredits.active = false;
			Frames(2);
			Assert.Null(GameObject.Find("CheatCode(Clone)"));
		}
	}

	[Theory]
	[InlineData(true, "Done.")]
	[InlineData(false, "Could not download music")]
	public void MainMenu_LoadingBlock_HidesWhenDownloadEnds(bool bFull, string sMessage)
	{
		// A full bundle ends in "Done." with music loaded; an unusable one ends in the failure
		// message with no music, as the last assert checks.
		CacheMusicBundle(bFull);
		MainMenu menu = BootToMenu();
		// The block is up after 10 frames and must be down by frame 90.
		Frames(10);
		Assert.True(menu.BlockInput.active);
		Frames(80);
		Assert.False(menu.BlockInput.active);
		Assert.Equal(sMessage, menu.BlockInput.transform.FindChild("Loading Assets").GetComponent<TextMesh>().text);
		Transform running = menu.BlockInput.transform.FindChild("ZorroRunning");
		// The first and third children, ZorroRunning and its first two children must all be
		// switched off as well.
		foreach (Transform t in new[] { menu.BlockInput.transform.GetChild(0), running, menu.BlockInput.transform.GetChild(2), running.GetChild(0), running.GetChild(1) })
		{
			Assert.False(t.gameObject.active, t.name);
		}
		Assert.Equal(sMessage == "Done.", MainGame.GetDownloadManager.GetMusicOfZorro != null);
	}

	[Fact]
	public void J04_LoadingScreen_ShowsRandomScreenThenLoadsTarget()
	{
		// The root stays inactive until the screens and camera are set, so the component wakes
		// with them in place.
		Engine.RegisterScene("LoadScreen", () =>
		{
			GameObject go = Make("LoadingScreen");
			go.active = false;
			LoadingScreen loading = go.AddComponent<LoadingScreen>();
			// The child must be named LoadScreen and carry a renderer, since the test reads the
			// chosen texture from its material.
			Make("LoadScreen", go.transform).AddComponent<MeshRenderer>();
			loading.theRandomScreens = new Texture[] { new Texture2D(480, 320), new Texture2D(480, 320) };
			loading.theCamera = Make("LoadCamera");
			go.active = true;
		});
		BootGame().LoadLevel(DataManager.eScene.eLevel3);
		Frames(2);
		Assert.Equal("LoadScreen", Application.loadedLevelName);
		LoadingScreen screen = (LoadingScreen)Object.FindObjectOfType(typeof(LoadingScreen));
		// The shown texture must be one of the two given; which one is random.
		Assert.Contains(screen.transform.FindChild("LoadScreen").renderer.material.mainTexture, screen.theRandomScreens);
		// After 72 frames the target is not loaded, after 82 it is, so the wait ends in between.
		Frames(70);
		Assert.Equal("LoadScreen", Application.loadedLevelName);
		Frames(10);
		Assert.Equal("Level 3-1", Application.loadedLevelName);
	}

	// The splash asks for the bundle each frame until its textures come: one download (from the server on a
	// first launch, else from the cache) answers, and the music stays for the menu.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void J05_SplashSprite_DownloadedTexturesFadeInOutThenTellsTargetAndGoes(bool bCached)
	{
		BootGame();
		AssetBundleDownload dl = MainGame.GetDownloadManager;
		if (bCached)
		{
			CacheMusicBundle(true);
		}
		else
		{
			dl.SetAssetPackageIPLocation = Serve(MusicBundle(true));
		}
		GameObject splash = Make("Splash");
		SplashDone done = Make("Target").AddComponent<SplashDone>();
		SpriteBase[] sprites = new SpriteBase[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject s = Make("Sprite" + i, splash.transform);
			s.AddComponent<MeshRenderer>();
			sprites[i] = s.AddComponent<PackedSprite>();
		}
		Add<SplashSprite>(splash, s =>
		{
			s.sprites = sprites;
			s.eventTarget = done.gameObject;
			s.onCompleteFunction = "Done";
		});
		// Waits until the download reports "Done."; the timings below count from that moment.
		Assert.True(UntilInTime(() => dl.GetMessage == "Done.", 0.001f));
		// Thirty 0.1 s frames make 3 s after the message, when the second sprite is still fully
		// opaque.
		Frames(30, 0.1f);
		Assert.Equal("Splash_01", sprites[0].renderer.material.mainTexture.name);
		Assert.Equal("Splash_02", sprites[1].renderer.material.mainTexture.name);
		Assert.Equal(1f, sprites[1].renderer.material.color.a);
		// the textures came 1.5 s after the message: the one fade runs from then (gone 4.7 s later), not from Start
		Frames(27, 0.1f);
		// At 5.7 s the first sprite is partway through its fade and the target has not been told.
		Assert.InRange(sprites[0].renderer.material.color.a, 0.05f, 0.95f);
		Assert.Equal(0, done.nTold);
		// At 6.7 s, past the 6.2 s end, the splash must be gone and the target told once.
		Frames(10, 0.1f);
		Assert.False(splash);
		Assert.Equal(1, done.nTold);
		Assert.False(dl.GetFailedStatus);
		// The clip names must match the expected list, and the bundle must hold three splash
		// screens.
		Assert.Equal(sMusicClips, System.Array.ConvertAll(dl.GetMusicOfZorro, c => c.name));
		Assert.Equal(3, dl.GetSplashScreens.Length);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SplashSprite_FadeInStart_PlaysAnimOnSuperSpriteElseOnOwnSprite(bool bSuper)
	{
		CacheMusicBundle(false);
		BootGame(0);
		GameObject splash = Make("Splash");
		SpriteBase own = splash.AddComponent<PackedSprite>();
		SuperSprite super = Make("Super").AddComponent<SuperSprite>();
		Add<SplashSprite>(splash, s =>
		{
			s.sprites = new SpriteBase[0];
			s.animToPlay = "Intro";
			s.superSprite = bSuper ? super : null;
		});
		// Nothing plays by frame 20; by frame 35 the animation runs on the super sprite when one
		// is set, else on the splash's own sprite.
		Frames(20);
		// The ?? makes this null only when neither sprite has an animation.
		Assert.Null(own.curAnim ?? super.curAnim);
		Frames(15);
		Assert.Equal("Intro", bSuper ? super.curAnim : own.curAnim);
		Assert.Null(bSuper ? own.curAnim : super.curAnim);
	}

	[Fact]
	public void J05_DelayedLevelLoader_LoadsItsLevelAfterTheDelay()
	{
		Add<DelayedLevelLoader>(Make("Loader"), l =>
		{
			l.delay = 1.0f;
			l.levelToLoad = "mainmenu";
		});
		// Frames 45 and 55 bracket the one-second delay: not loaded before, loaded after.
		Frames(45);
		Assert.Equal("", Application.loadedLevelName);
		Frames(10);
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void J31_FacebookPost_PostsTheLevelResult()
	{
		DataManager data = BootGame();
		data.LoadLevel(DataManager.eScene.eLevel2);
		data.ModifyCurrentScore4Level = 800;
		data.ModifyCurrentTime4Level = 125.9f;
		data.GrabAchievement.SetEnemyKillCount = 3;
		MainGame.FBInterface = new testFBinterface();
		data.PostStringToFB();
		// 125.9 s shows as 2 minutes and 5 seconds: the fraction is dropped and 125 = 2 × 60 + 5;
		// the double space after "got" is part of the expected text.
		Assert.Equal("Zorro: SoV: Hey! I just completed Hotel Los Angeles, got  800 points in 2 minutes and 5 seconds, and defeated 3 enemies!", Assert.Single(ServiceStore.Posts));
	}

	/// <summary>
	/// 59.5 s drops to 59 seconds with no minutes part; 61 s gives "1 minute and 1 second"; 120 s
	/// keeps "0 second" singular; 0 and 1 kills say "enemy", 2 and 5 "enemies"; LevelSelect has no
	/// level name, so the text begins with the comma.
	/// </summary>
	[Theory]
	[InlineData(DataManager.eScene.eLevel1, 59.5f, 1, "Desert of Despair, got  10 points in 59 seconds, and defeated 1 enemy!")]
	[InlineData(DataManager.eScene.eLevel4, 61f, 0, "Cave of Vengeance, got  10 points in 1 minute and 1 second, and defeated 0 enemy!")]
	[InlineData(DataManager.eScene.eLevel5, 120f, 2, "The Fury of the Fox, got  10 points in 2 minutes and 0 second, and defeated 2 enemies!")]
	[InlineData(DataManager.eScene.eLevelSelect, 3f, 5, ", got  10 points in 3 seconds, and defeated 5 enemies!")]
	public void DataManager_FacebookPost_WordsFollowTheNumbers(DataManager.eScene eScene, float fTime, int nKills, string sEnd)
	{
		DataManager data = DataManager.Instance();
		data.LoadLevel(eScene);
		data.ModifyCurrentScore4Level = 10;
		data.ModifyCurrentTime4Level = fTime;
		data.GrabAchievement.SetEnemyKillCount = nKills;
		MainGame.FBInterface = new testFBinterface();
		data.PostStringToFB();
		Assert.Equal("Zorro: SoV: Hey! I just completed " + sEnd, Assert.Single(ServiceStore.Posts));
	}
}
