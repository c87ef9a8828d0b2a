/*
 * Tests the game's achievement checks and its OpenFeint panel by reading back what ServiceStore
 * recorded. Achievement tests first set up a state (a hit on the player, a kill count, best scores
 * saved in PlayerPrefs, posters saved level by level, a level load), then call one check on the
 * DataManager's Achievements object and look the id up in ServiceStore.Achievements. Panel tests
 * add an OpenFeintController, press its buttons through GUI.Click by label, and count the lines in
 * ServiceStore.Calls that begin with "OpenFeint " and a call name. Clicks are followed by at least
 * one frame before any count is read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Achievements (their checks on the OpenFeint stand-in) and the OpenFeint test panel.
public class AchievementTests : GameTest
{
	/// <summary>
	/// An id that was never reported counts as locked, the same as one stored as false, so the
	/// lookup cannot throw.
	/// </summary>
	static bool Unlocked(string sId)
	{
		return ServiceStore.Achievements.ContainsKey(sId) && ServiceStore.Achievements[sId];
	}

	/// <summary>
	/// The damage source is a freshly made Snake at (3, 1, 0); two frames run before the caller
	/// checks anything.
	/// </summary>
	static void Hurt(AIScript player, float fAmount)
	{
		player.TakeDamageFromCreatures(fAmount, Make("Snake", null, new Vector3(3, 1, 0)).transform);
		Frames(2);
	}

	[Fact]
	public void J22_Achievements_HealthNutOnlyForAnUnhurtRun()
	{
		Achievements a = BootGame().GrabAchievement;
		MakeGround();
		AIScript player = MakePlayer(Vector3.zero, "Idle_P_", "Dmge_Fr_P_");
		Frames(2);
		Hurt(player, 1);
		a.HealthNut();
		Assert.False(Unlocked("1050572"));
		// ResetChecks must start the run over: after it and twenty frames with no hit, the same
		// check unlocks.
		a.ResetChecks();
		Frames(20);
		a.HealthNut();
		Assert.True(Unlocked("1050572"));
	}

	[Theory]
	[InlineData(19, false)]
	[InlineData(20, true)]
	public void Achievements_VengeanceNeedsTwentyKills(int nKills, bool bUnlocked)
	{
		Achievements a = BootGame().GrabAchievement;
		// The kill count is set directly instead of fought for; 19 against 20 puts the threshold
		// at exactly twenty.
		a.SetEnemyKillCount = nKills;
		a.Vengeance();
		Assert.Equal(bUnlocked, Unlocked("1050562"));
	}

	// Saved best scores: every level at the gold score (1000) or one level short of it.
	[Theory]
	[InlineData(999, false)]
	[InlineData(1000, true)]
	public void Achievements_OverachieverNeedsGoldScoreOnEveryLevel(int nLevel5, bool bUnlocked)
	{
		// With five levels unlocked the loop writes Level1Scores to Level5Scores; only level 5
		// varies, so 999 against 1000 probes the gold score on one level.
		PlayerPrefs.SetInt("LevelUnlock", 5);
		for (int i = 1; i <= 5; i++)
		{
			PlayerPrefs.SetInt("Level" + i + "Scores", i == 5 ? nLevel5 : 1000);
		}
		BootGame().GrabAchievement.Overachiever();
		Assert.Equal(bUnlocked, Unlocked("1050522"));
	}

	// Every poster of every level collected, or all but level 4's fourth.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Achievements_NotorietyNeedsEveryPoster(bool bFourth)
	{
		DataManager dm = BootGame();
		for (int i = 0; i < 5; i++)
		{
			dm.LoadLevel(DataManager.eScene.eLevel1 + i);
			for (int j = 0; j < 4; j++)
			{
				// Only i = 3, j = 3 (level 4's last poster) can be skipped, and only when bFourth
				// is false; i = 3, j = 2, for example, is always saved.
				if (i != 3 || j != 3 || bFourth)
				{
					dm.SavePosterDataPlayerPrefs(j);
				}
			}
		}
		dm.GrabAchievement.Notoriety();
		Assert.Equal(bFourth, Unlocked("1050512"));
	}

	// Dying in the cave (level 4) loses Cave Dweller; dying elsewhere does not.
	[Theory]
	[InlineData(DataManager.eScene.eLevel1, true)]
	[InlineData(DataManager.eScene.eLevel4, false)]
	public void Achievements_CaveDwellerLostByDyingInLevel4(DataManager.eScene eLevel, bool bUnlocked)
	{
		DataManager dm = BootGame();
		dm.LoadLevel(eLevel);
		Frames(1);
		MakeGround();
		AIScript player = MakePlayer(Vector3.zero, "Idle_P_", "Dmge_Fr_P_", "Dmge_KO_Fr_P_");
		Make("InGameHudCamera");
		MakeCamera(new Vector3(0, 2, -20));
		Frames(2);
		// Five damage stands for the death in the test's name; whether the achievement survives
		// depends only on the level loaded.
		Hurt(player, 5);
		dm.GrabAchievement.CaveDweller();
		Assert.Equal(bUnlocked, Unlocked("1050542"));
	}

	static OpenFeintController Panel()
	{
		// One frame runs so the panel's start-up, which J23 counts as the first Init call, is done
		// before it is returned.
		OpenFeintController c = Make("OpenFeint").AddComponent<OpenFeintController>();
		Frames(1);
		return c;
	}

	static int Calls(string sStart)
	{
		// A prefix match, so a call name followed by arguments still counts, and a name ending in
		// a space matches any value after it.
		return ServiceStore.Calls.Count(s => s.StartsWith("OpenFeint " + sStart));
	}

	[Fact]
	public void J23_OpenFeintPanel_EachButtonReachesTheFacade()
	{
		Panel();
		Assert.Equal(1, Calls("Init"));
		// Buttons are found by label; pressing "Initialize OpenFeint" is what makes the second
		// Init counted below.
		foreach (string s in new[] { "Initialize OpenFeint", "Open OpenFeint Dashboard", "In Game Notification", "Open OpenFeint Leaderboard",
			"Open OpenFeint Leaderboards", "Open OpenFeint Achievements", "Submit Score", "GetHighScores", "GetAchivementById", "GetAchivements" })
		{
			GUI.Click(s);
		}
		Frames(1);
		Assert.Equal(2, Calls("Init"));
		foreach (string s in new[] { "OpenDashboard", "InGameNotification Notification", "LaunchDashboardWithLeaderboardID 696166", "LaunchLeaderboards",
			"LaunchAchievements", "SubmitScore 793866 ", "GetHighScoresFromLeaderBoardId 793866", "GetAchivementById 915212", "GetAchivements" })
		{
			Assert.Equal(1, Calls(s));
		}
		Assert.InRange(ServiceStore.Scores["793866"][0], 1, 999);
	}

	// High scores: nothing shown with none, else the highest; achievements: locked and unlocked counted.
	[Fact]
	public void OpenFeintPanel_ShowsHighestScoreAndCountsAchievements()
	{
		// RunningMan gives the one unlocked achievement that the final count expects.
		BootGame().GrabAchievement.RunningMan();
		Panel();
		GUI.Click("GetHighScores");
		Frames(1);
		Assert.Equal(0, Calls("InGameNotification"));
		for (int i = 0; i < 3; i++)
		{
			GUI.Click("Submit Score");
			Frames(1);
		}
		GUI.Click("GetHighScores");
		GUI.Click("GetAchivementById");
		GUI.Click("GetAchivements");
		Frames(1);
		Assert.Equal(1, Calls("InGameNotification Highest score:" + ServiceStore.Scores["793866"].Max()));
		Assert.Equal(1, Calls("InGameNotification Achivement 915212 is locked"));
		Assert.Equal(1, Calls("InGameNotification You have 1 locked and 1 unlocked achivements"));
	}

	// A second panel removes itself; the first outlives a scene load and, with the service already
	// started by the DataManager, does not start it again.
	[Fact]
	public void OpenFeintPanel_OneKeptAcrossScenesAndStartedOnce()
	{
		BootGame();
		OpenFeintController first = Panel();
		OpenFeintController second = Panel();
		// A Unity object converts to false once destroyed, so this asserts the second panel has
		// removed itself.
		Assert.False(second);
		Application.LoadLevel("Level 1-1");
		Frames(1);
		Assert.True(first);
		GUI.Click("Open OpenFeint Dashboard");
		Frames(1);
		Assert.Equal(1, Calls("OpenDashboard"));
		Assert.Equal(1, Calls("Init"));
	}
}
