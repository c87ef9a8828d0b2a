/*
 * Rebuilds the in-game HUD scene in code, loads it over a booted level 1 and checks what it shows
 * during a run: poster count, time, ammo, score, health bar, combo text, the pause panel, and the
 * end-of-level prompt and review. Level registers BuildHud under the scene name the level loads,
 * boots into level 1, builds the level's MainGame, camera, floor and player, and after a few
 * frames finds the loaded HUD. Tests then change DataManager values or send GuiManager messages
 * and read the HUD's texts and objects.
 */
using UnityEngine;
using Xunit;

// The in-game HUD (InGameHud), loaded over a level by GuiManager.
public class HudTests : GameTest
{
	/// <summary>
	/// Set by Level(), which every test calls first.
	/// </summary>
	InGameHud theHud;
	AIScript thePlayer;
	DataManager theData;

	static TextMesh Text(string name, Transform parent = null)
	{
		return Make(name, parent).AddComponent<TextMesh>();
	}

	// The "InGameHud" scene: the HUD camera object, its panels (pause panel hidden at start) and texts.
	static void BuildHud()
	{
		GameObject go = Make("InGameHudCamera");
		// Kept inactive while it is wired so the HUD's start-up code runs only once every
		// reference below is assigned; Unity holds Awake until the object is activated.
		go.active = false;
		InGameHud hud = go.AddComponent<InGameHud>();
		UIPanelManager panels = Make("Panels").AddComponent<UIPanelManager>();
		hud.thePanelManager = panels;
		hud.theLifeMeterPanel = panels.initialPanel = Make("LifeMeterPanel", panels.transform).AddComponent<UIPanel>();
		Transform pause = Make("PausePanel", panels.transform).transform;
		hud.thePausePanel = pause.gameObject.AddComponent<UIPanel>();
		// Only the life-meter panel stays on at start, so the pause panel is hidden until a pause
		// or the level's end.
		panels.deactivateAllButInitialAtStart = true;
		hud.theYesButton = Make("Yes", pause).AddComponent<UIActionBtn>();
		hud.theNoButton = Make("No", pause).AddComponent<UIActionBtn>();
		hud.theExitButton = Make("Exit", pause).AddComponent<UIActionBtn>();
		Make("PauseScroll", pause);
		Text("PostersPause", pause);
		hud.theTitleForPause = Text("Title", pause);
		hud.theScore = Text("Score", pause);
		hud.theTopScore = Text("TopScore", pause);
		hud.theFinalTime = Text("FinalTime", pause);
		hud.theTopFinalTime = Text("TopFinalTime", pause);
		hud.theBossHealth = Make("BossHealth").transform;
		hud.theBossHealthOverLay = Make("BossHealthOverLay").transform;
		hud.theLines = Make("Lines");
		hud.theFadeBG = Make("Fade").AddComponent<MeshRenderer>();
		hud.theHealthBar = Make("HealthBar").transform;
		hud.theHealthBar.gameObject.AddComponent<MeshRenderer>();
		Text("Posters");
		hud.theWantedPoster = Make("Wanted");
		Make("Z", hud.theWantedPoster.transform);
		Make("Text", hud.theWantedPoster.transform);
		hud.theWantedPostetBG = Make("WantedBG");
		hud.theLifeMeterGUI = Make("LifeMeter");
		hud.theRightHudDisplay = Make("RightHud");
		hud.thePauseButton = Make("PauseButton").AddComponent<UIButton>();
		hud.theScoreInPlay = Text("ScoreInPlay");
		hud.theTimeScore = Text("Time");
		hud.theAmmoText = Text("Ammo");
		hud.theComboText = Text("Combo");
		hud.theInstructions = Text("Instructions");
		Make("Arrow", hud.theInstructions.transform);
		go.active = true;
	}

	// Boots, lets the level select load level 1 (with fSecs from earlier segments), then builds the
	// level scene: its MainGame, camera, floor and player. The HUD loads over it.
	void Level(float fSecs = 0)
	{
		// Registered before booting, so when the level asks for the InGameHud scene, BuildHud
		// creates it.
		Engine.RegisterScene("InGameHud", BuildHud);
		theData = BootGame();
		theData.LoadLevel(DataManager.eScene.eLevel1);
		// Seconds carried from earlier segments of the level; the time tests pass 65, 70 and 3599.
		theData.ModifyCurrentTime4Level = fSecs;
		Frames(1);
		// A second boot, as a level scene, gives the level its own MainGame, which loads the HUD.
		BootGame(0, MainGame.eTypeofScene.eLevel);
		MakeCamera(new Vector3(0, 2, -20));
		MakeGround();
		thePlayer = MakePlayer(Vector3.zero, "Idle_P_", "Dmge_Fr_P_", "Dmge_Bk_P_", "Dmge_KO_Fr_P_");
		// Enough frames for the HUD scene to load and start before it is looked up.
		Frames(3);
		theHud = GameObject.Find("InGameHudCamera").GetComponent<InGameHud>();
	}

	static string Shown(string name)
	{
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}

	[Fact]
	public void J14_Hud_LoadsOverLevelAndFollowsTheRun()
	{
		Level();
		Assert.Single(Object.FindObjectsOfType(typeof(InGameHud)));
		Assert.Equal("Posters: 0 / 3", Shown("Posters"));
		theData.ModifyCurrentAmmo4Player = 4;
		theData.ModifyCurrentScore4Level = 300;
		// 200 frames of 0.05 s make the 10 s shown as "0 : 10".
		Frames(200, 0.05f);
		Assert.Equal("Time: 0 : 10", theHud.theTimeScore.text);
		Assert.Equal("4", theHud.theAmmoText.text);
		Assert.Equal("Score: 300", theHud.theScoreInPlay.text);
	}

	// What a poster pickup sends through GuiManager: the wanted poster on and off, its backdrop off, the count.
	[Fact]
	public void Hud_GuiManagerRoutesPosterMessages()
	{
		Level();
		GuiManager gui = MainGame.GetGuiManager;
		gui.SendMessageToInGameGUI(GuiManager.eGuiItem.eWantedPosterOn);
		// GetChild(1) is the wanted poster's Text child and GetChild(0) below is its Z child, in
		// the order BuildHud made them.
		Assert.True(theHud.theWantedPoster.active && theHud.theWantedPoster.transform.GetChild(1).gameObject.active);
		gui.SendMessageToInGameGUI(GuiManager.eGuiItem.eWantedPosterBGOff);
		Assert.False(theHud.theWantedPostetBG.active);
		gui.SendMessageToInGameGUI(GuiManager.eGuiItem.eWantedPosterOff);
		Assert.False(theHud.theWantedPoster.active || theHud.theWantedPoster.transform.GetChild(0).gameObject.active);
		// Records one poster, so the next ePoster message redraws the count as 1 / 3.
		theData.SavePosterData(2);
		gui.SendMessageToInGameGUI(GuiManager.eGuiItem.ePoster);
		Assert.Equal("Posters: 1 / 3", Shown("Posters"));
	}

	// Seconds from earlier segments add to the run's; single-digit seconds get a leading zero.
	[Theory]
	[InlineData(65, "Time: 1 : 05")]
	[InlineData(70, "Time: 1 : 10")]
	[InlineData(3599, "Time: 59 : 59")]
	public void Hud_TimeAddsEarlierSegmentsAndPadsSeconds(float fSecs, string sShown)
	{
		// 65 s is 1 minute 5 seconds, shown with the padded "05"; 3599 s is 59 minutes 59 seconds,
		// so the few frames Level runs add less than a second.
		Level(fSecs);
		Assert.Equal(sShown, theHud.theTimeScore.text);
	}

	[Fact]
	public void Hud_HealthBarGreenWhenFullRedByLossAndFlickersWhenHurt()
	{
		Level();
		// The test keeps this material and reads its colour on each frame below.
		Material bar = theHud.theHealthBar.renderer.material;
		Frames(5);
		Assert.Equal(new Color(0, 0.35f, 0, 0.85f), bar.color);
		thePlayer.TakeDamageFromCreatures(2, Make("Bat", null, new Vector3(3, 1, 0)).transform);
		// Over 40 frames after a 2-point hit, red stays at 0.4 while green swings between about
		// 0.2 and 0.37; that swing is the flicker.
		float fMin = 1, fMax = 0;
		for (int i = 0; i < 40; i++)
		{
			Frames(1);
			Assert.Equal(0.4f, bar.color.r, 4);
			fMin = System.Math.Min(fMin, bar.color.g);
			fMax = System.Math.Max(fMax, bar.color.g);
		}
		Assert.InRange(fMin, 0.195f, 0.205f);
		Assert.InRange(fMax, 0.365f, 0.375f);
		float fFade = theHud.theFadeBG.material.color.a;
		// With 2 and then 5 points taken in all, red reads 0.4 and then 1.0, while green drops to
		// 0.01.
		thePlayer.TakeDamageFromCreatures(3, Make("Bat", null, new Vector3(3, 1, 0)).transform);
		Frames(1);
		Assert.Equal(1.0f, bar.color.r, 4);
		Assert.Equal(0.01f, bar.color.g, 4);
		Frames(20);
		Assert.True(theHud.theFadeBG.material.color.a > fFade + 0.3f);
	}

	// Two hits on make a combo text; seven mark the combo achievement; the combo's points are
	// added when its timer runs out.
	[Fact]
	public void Hud_ComboTextFromTwoHitsAndSevenSetTheComboAchievement()
	{
		Level();
		thePlayer.InitiateComboTimer();
		Frames(1);
		Assert.Equal("", theHud.theComboText.text);
		// Each call counts one hit at 10 points: two hits give "+20pt", seven give "+70pt".
		thePlayer.InitiateComboTimer();
		Frames(1);
		Assert.Equal("+20pt Combo", theHud.theComboText.text);
		// After only two hits the combo achievement is not granted; the same check after seven
		// hits grants it.
		theData.GrabAchievement.Combo();
		Assert.Empty(ServiceStore.Achievements);
		for (int i = 0; i < 5; i++)
		{
			thePlayer.InitiateComboTimer();
		}
		Frames(1);
		Assert.Equal("+70pt Combo", theHud.theComboText.text);
		// 110 frames let the combo timer run out, which clears the text and adds the 70 points to
		// the score.
		Frames(110);
		Assert.Equal("", theHud.theComboText.text);
		Assert.Equal("Score: 70", theHud.theScoreInPlay.text);
		theData.GrabAchievement.Combo();
		Assert.True(ServiceStore.Achievements["1050582"]);
	}

	[Fact]
	public void Hud_PauseStopsGameAndShowsScoresResumeRestarts()
	{
		Level();
		theData.ModifyCurrentScore4Level = 120;
		// The pause button toggles: this click pauses, the second click below resumes.
		Click(theHud.thePauseButton);
		Frames(1);
		Assert.Equal(0.0f, Time.timeScale);
		Assert.True(thePlayer.InputIsPaused());
		Assert.Equal("Posters: 0 / 3", Shown("PostersPause"));
		// The current 120 shows with a top score of 0, since no best has been saved yet.
		Assert.Equal("Score: 120", theHud.theScore.text);
		Assert.Equal("Top Score: 0", theHud.theTopScore.text);
		string sTime = theHud.theTimeScore.text;
		float fTime = thePlayer.GrabfCurrentTime;
		Frames(100);
		Assert.Equal(fTime, thePlayer.GrabfCurrentTime);

		Click(theHud.thePauseButton);
		Frames(1);
		Assert.Equal(1.0f, Time.timeScale);
		Assert.False(thePlayer.InputIsPaused());
		Assert.Equal("LifeMeterPanel", theHud.thePanelManager.CurrentPanel.name);
		Assert.False(theHud.theBossHealth.gameObject.active);
		Frames(10);
		Assert.True(thePlayer.GrabfCurrentTime > fTime);
	}

	// The end of the level asks about Facebook (hidden before it, yes and no take no press); yes posts the
	// result, either way the review shows the times and scores and runs the achievement checks; Exit goes
	// back to the level select.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Hud_EndOfLevelAsksFacebookShowsReviewAndExitsToLevelSelect(bool bYes)
	{
		// 60 s from earlier segments make the final time "1:00"; the end of the level adds 10
		// points to a score of 0, as 600 becomes 610 in the end-trigger tests.
		Level(60);
		// A press before the level ends must do nothing: no review title and no achievement.
		Press(bYes ? theHud.theYesButton : theHud.theNoButton);
		Frames(1);
		Assert.NotEqual("Review", theHud.theTitleForPause.text);
		Assert.Empty(ServiceStore.Achievements);
		MainGame.EndLevel(thePlayer.collider);
		Frames(1);
		Assert.Equal("Post results \n to Facebook", theHud.theTitleForPause.text);
		Assert.True(theHud.theYesButton.gameObject.active && theHud.theNoButton.gameObject.active);
		Assert.False(theHud.theExitButton.gameObject.active || theHud.thePauseButton.gameObject.active);
		Assert.Equal(0.0f, Time.timeScale);

		// Either answer leads to the review; only yes adds a post.
		Press(bYes ? theHud.theYesButton : theHud.theNoButton);
		Frames(1);
		Assert.Equal("Review", theHud.theTitleForPause.text);
		Assert.False(theHud.theYesButton.gameObject.active);
		Assert.True(theHud.theExitButton.gameObject.active);
		Assert.Equal("Time: 1:00", theHud.theFinalTime.text);
		Assert.Equal("Lowest Time: 1:00", theHud.theTopFinalTime.text);
		Assert.Equal("Score: 10", theHud.theScore.text);
		Assert.Equal("Top Score: 10", theHud.theTopScore.text);
		Assert.Equal("Posters: 0 / 3", Shown("PostersPause"));
		Assert.True(ServiceStore.Achievements["1050572"]);
		Assert.Equal(bYes, ServiceStore.Posts.Count > 0);
		if (bYes)
		{
			Assert.Contains("Desert of Despair, got  10 points in 1 minute and 0 second, and defeated 0 enemy!", ServiceStore.Posts[0]);
		}

		// Exit resets the level's score and time and sets bFromWrapUp, which the level select
		// reads to walk on to the next level.
		Press(theHud.theExitButton);
		Frames(1);
		Assert.Equal("LoadScreen", Application.loadedLevelName);
		Assert.Equal("LevelSelect", theData.GetCurrentSceneName);
		Assert.Equal(0, theData.ModifyCurrentScore4Level);
		Assert.Equal(0.0f, theData.ModifyCurrentTime4Level);
		Assert.True(theData.bFromWrapUp);
	}
}
