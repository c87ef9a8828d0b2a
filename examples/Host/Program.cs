// The start: does the Unity player's part on the stand-in engine. It registers the scenes the boot
// passes through (built in code: only the objects each script looks up or has wired in), loads the
// first one and runs frames; the game's own classes do the rest.
using System;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Creates an object with the given name and parents it only when a parent is passed; with null
	/// it stays at the scene's root.
	/// </summary>
	static GameObject Make(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		return go;
	}

	/// <summary>
	/// Puts a fresh root object under the button component of type T, which must derive from
	/// UIButton, and returns that component.
	/// </summary>
	static T Button<T>(string name) where T : UIButton
	{
		return Make(name, null).AddComponent<T>();
	}

	static void BuildSplash()
	{
		GameObject game = new GameObject("MainGame");
		game.active = false;
		game.tag = "MainGameManager";
		game.AddComponent<MainGame>().TypeOfScene = MainGame.eTypeofScene.eNotALevel;
		game.active = true;

		// The loader is given a one-second delay and the "mainmenu" scene, which is the scene Main
		// waits for next.
		DelayedLevelLoader loader = Make("Loader", null).AddComponent<DelayedLevelLoader>();
		loader.delay = 1.0f;
		loader.levelToLoad = "mainmenu";
	}

	// The menu scene (the tests build it the same way).
	public static MainMenu BuildMainMenu()
	{
		GameObject menuObject = new GameObject("MainMenu");
		menuObject.active = false;
		MainMenu menu = menuObject.AddComponent<MainMenu>();
		menu.theStartButton = Button<UIActionBtn>("Start");
		menu.theFaceBook = Button<UIActionBtn>("Facebook");
		menu.theYouTube = Button<UIActionBtn>("YouTube");
		menu.theTwitter = Button<UIActionBtn>("Twitter");
		menu.theOpenFeint = Button<UIActionBtn>("OpenFeint");
		menu.theAldaZaLogo = Button<UIActionBtn>("Logo");
		menu.theEasyButton = Button<UIRadioBtn>("Easy");
		menu.theMediumButton = Button<UIRadioBtn>("Medium");
		menu.theHardButton = Button<UIRadioBtn>("Hard");
		// Medium is the only radio button set, so it is the starting difficulty.
		menu.theMediumButton.Value = true;
		menu.theCredits = Make("Credits", null);
		menu.theCredits.active = false;

		// Main polls BlockInput's active flag to see when loading is over, and reads the TextMesh
		// on its "Loading Assets" child.
		menu.BlockInput = Make("BlockInput", null);
		Make("Loading Assets", menu.BlockInput.transform).AddComponent<TextMesh>();
		Transform running = Make("ZorroRunning", menu.BlockInput.transform).transform;
		Make("Background", menu.BlockInput.transform);
		Make("Run0", running);
		Make("Run1", running);
		menuObject.active = true;
		return menu;
	}

	static void BuildLoadScreen()
	{
		GameObject loadObject = new GameObject("LoadingScreen");
		loadObject.active = false;
		LoadingScreen loading = loadObject.AddComponent<LoadingScreen>();
		Make("LoadScreen", loadObject.transform).AddComponent<MeshRenderer>();
		// Two 480 by 320 textures are enough to fill theRandomScreens.
		loading.theRandomScreens = new Texture[] { new Texture2D(480, 320), new Texture2D(480, 320) };
		loading.theCamera = Make("LoadCamera", null);
		loading.theCamera.AddComponent<Camera>();
		loadObject.active = true;
	}

	/// <summary>
	/// Checks done before each frame and stops after at most maxFrames frames even if done never
	/// turns true, so callers check the outcome themselves. Each frame is followed by a sleep of
	/// nSleepMs, which defaults to none.
	/// </summary>
	static void RunUntil(Func<bool> done, int maxFrames, int nSleepMs = 0)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			Engine.Frame();
			System.Threading.Thread.Sleep(nSleepMs);
		}
	}

	public static int Main()
	{
		// The builders are registered by name before any load. The menu builder sits in a lambda
		// because it returns a value.
		Engine.RegisterScene("SplashScreen", BuildSplash);
		Engine.RegisterScene("mainmenu", () => BuildMainMenu());
		Engine.RegisterScene("LoadScreen", BuildLoadScreen);

		Console.WriteLine("[host] loading SplashScreen");
		Application.LoadLevel("SplashScreen");
		// Two frames run before the download manager is reached through MainGame, which the splash
		// scene creates.
		Engine.Frame();
		Engine.Frame();

		string sUrl = Environment.GetEnvironmentVariable("ASSET_BUNDLE_URL");
		// The address is applied only when the variable is set and not empty.
		if (!string.IsNullOrEmpty(sUrl))
		{
			Console.WriteLine("[host] music bundle address: " + sUrl);
			MainGame.GetDownloadManager.SetAssetPackageIPLocation = sUrl;
		}

		RunUntil(() => Application.loadedLevelName == "mainmenu", 500);
		// Finds the menu that BuildMainMenu built. The next wait allows up to 7000 frames of 20 ms
		// sleep each, at least 140 seconds of wall time.
		MainMenu menu = (MainMenu)UnityEngine.Object.FindObjectOfType(typeof(MainMenu));
		// Frames run on the wall clock while the download is in flight, as the player's would.
		RunUntil(() => !menu.BlockInput.active, 7000, 20);
		// Printed whether or not the wait above ended with BlockInput inactive.
		Console.WriteLine("[host] loading message: " + menu.BlockInput.transform.FindChild("Loading Assets").GetComponent<TextMesh>().text);

		Console.WriteLine("[host] pressing Start");
		// A hand-built PRESS event goes straight to the Start button's OnInput.
		POINTER_INFO press = new POINTER_INFO();
		press.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		menu.theStartButton.OnInput(ref press);
		RunUntil(() => Application.loadedLevelName == "LevelSelect", 1000);

		Console.WriteLine("[host] scene reached: " + Application.loadedLevelName);
		Engine.Quit();
		// The exit code is 0 only if LevelSelect was reached within 1000 frames, otherwise 1.
		return Application.loadedLevelName == "LevelSelect" ? 0 : 1;
	}
}
