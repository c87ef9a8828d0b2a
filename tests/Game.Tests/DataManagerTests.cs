using System.Reflection;
using UnityEngine;
using Xunit;

public class DataManagerTests : GameTest
{
	// A fresh DataManager, as on the next launch: it re-reads PlayerPrefs.
	static DataManager Fresh()
	{
		typeof(DataManager).GetField("theInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return DataManager.Instance();
	}

	static void Finish(DataManager dm, DataManager.eScene level, int nScore, float fTime)
	{
		dm.LoadLevel(level);
		dm.ModifyCurrentScore4Level = nScore;
		dm.ModifyCurrentTime4Level = fTime;
		dm.SetTopScore4Level();
		dm.SetTopTime4Level();
		dm.ChangeUnLockLevel();
	}

	[Fact]
	public void J02_SavedProgress_RunIsReadBackByFreshDataManager()
	{
		DataManager dm = BootGame();
		Assert.True(dm.UnLockLevelSelect(DataManager.eScene.eLevel1));
		Assert.False(dm.UnLockLevelSelect(DataManager.eScene.eLevel2));
		Finish(dm, DataManager.eScene.eLevel1, 800, 75.5f);
		dm.SavePosterDataPlayerPrefs(1);

		DataManager again = Fresh();
		Assert.NotSame(dm, again);
		Assert.True(again.UnLockLevelSelect(DataManager.eScene.eLevel2));
		Assert.Equal("1 / 3 Posters Collected", again.GetLevelSelect(DataManager.eScene.eLevel1));
		Assert.Equal(DataManager.eLevelRank.eLevelRank_Silver, again.CheckRankForLevel(DataManager.eScene.eLevel1));
		again.LoadLevel(DataManager.eScene.eLevel1);
		Assert.Equal(800, again.GetTopScore4Level());
		Assert.Equal(75.5f, again.GetTopTime4Level());
	}

	[Fact]
	public void Ranks_StrictThresholds_AndStoredBestOfTheChosenLevel()
	{
		DataManager dm = BootGame();
		Assert.Equal(DataManager.eLevelRank.eLevelRank_Gold, dm.IndentifyRank(1001));
		Assert.Equal(DataManager.eLevelRank.eLevelRank_Silver, dm.IndentifyRank(1000));
		Assert.Equal(DataManager.eLevelRank.eLevelRank_Silver, dm.IndentifyRank(501));
		Assert.Equal(DataManager.eLevelRank.eLevelRank_Bronze, dm.IndentifyRank(500));
		Assert.Equal(DataManager.eLevelRank.eLevelRank_Bronze, dm.IndentifyRank(1));
		Assert.Equal(DataManager.eLevelRank.eLevelRank_None, dm.IndentifyRank(0));

		Finish(dm, DataManager.eScene.eLevel3, 1001, 60f);
		Assert.Equal(DataManager.eLevelRank.eLevelRank_Gold, dm.CheckRankForLevel(DataManager.eScene.eLevel3));
		Assert.Equal(DataManager.eLevelRank.eLevelRank_None, dm.CheckRankForLevel(DataManager.eScene.eLevel2));
		Assert.Equal(DataManager.eLevelRank.eLevelRank_None, dm.CheckRankForLevel(DataManager.eScene.eMainMenu));
	}

	[Fact]
	public void Unlocks_NeedAScore_AndNeverStepBackOnAReplay()
	{
		DataManager dm = BootGame();
		Finish(dm, DataManager.eScene.eLevel1, 0, 50f);
		Assert.False(dm.UnLockLevelSelect(DataManager.eScene.eLevel2));
		Finish(dm, DataManager.eScene.eLevel1, 10, 50f);
		Assert.True(dm.UnLockLevelSelect(DataManager.eScene.eLevel2));
		Finish(dm, DataManager.eScene.eLevel3, 10, 50f);
		Finish(dm, DataManager.eScene.eLevel1, 20, 40f);

		DataManager again = Fresh();
		Assert.True(again.UnLockLevelSelect(DataManager.eScene.eLevel4));
		Assert.False(again.UnLockLevelSelect(DataManager.eScene.eLevel5));
		Finish(again, DataManager.eScene.eLevel4, 10, 50f);
		Finish(again, DataManager.eScene.eLevel5, 10, 50f);
		Assert.Equal(5, PlayerPrefs.GetInt("LevelUnlock"));
	}

	[Fact]
	public void Posters_CaptionsAndCountsFollowTheLevelPart_OnlySavedOnesSurvive()
	{
		DataManager dm = BootGame();
		dm.LoadLevel(DataManager.eScene.eLevel4);
		dm.SavePosterDataPlayerPrefs(3);
		dm.GetCurrentSceneName = "Level 4-2";
		dm.SavePosterData(0);
		Assert.Equal(4, dm.GetTotalAmountOfPostersInLevel());
		Assert.Equal(2, dm.GetCurrentNumberofPosterCollected4Level());
		Assert.Equal("2 / 4 Posters Collected", dm.GetLevelSelect(DataManager.eScene.eLevel4));
		Assert.Equal("0 / 3 Posters Collected", dm.GetLevelSelect(DataManager.eScene.eLevel5));
		Assert.Equal(string.Empty, dm.GetLevelSelect(DataManager.eScene.eLevelSelect));
		dm.LoadLevel(DataManager.eScene.eMainMenu);
		Assert.Equal(-1, dm.GetTotalAmountOfPostersInLevel());
		Assert.Equal(-1, dm.GetCurrentNumberofPosterCollected4Level());

		Assert.Equal("1 / 4 Posters Collected", Fresh().GetLevelSelect(DataManager.eScene.eLevel4));
	}

	[Fact]
	public void FirstRun_SeedsPlayerPrefs_AndAReloadKeepsTheSeed()
	{
		BootGame();
		Assert.Equal(1, PlayerPrefs.GetInt("LevelUnlock"));
		Assert.Equal(0, PlayerPrefs.GetInt("Level5Scores", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("Level4PostersD", -1));
		Assert.Equal(100000000f, PlayerPrefs.GetFloat("Level5Times"));

		DataManager again = Fresh();
		Assert.True(again.UnLockLevelSelect(DataManager.eScene.eLevel1));
		Assert.False(again.UnLockLevelSelect(DataManager.eScene.eLevel2));
		again.LoadLevel(DataManager.eScene.eLevel5);
		Assert.Equal(100000000f, again.GetTopTime4Level());
		Assert.Equal(0, again.GetTopScore4Level());
		Assert.Equal(4, again.GetPosterArray[3].Length);
	}

	[Theory]
	[InlineData(DataManager.eDifficulty.eDifficulty_Easy, 2.5f)]
	[InlineData(DataManager.eDifficulty.eDifficulty_Medium, 5f)]
	[InlineData(DataManager.eDifficulty.eDifficulty_Hard, 10f)]
	public void Difficulty_ScalesABossMoveSpeed(DataManager.eDifficulty eSetting, float fExpected)
	{
		BootGame().SetTheDifficulty = eSetting;
		Make("Player").tag = "Player";
		GameObject boss = Make("Boss", null, new Vector3(20, 0, 0));
		Make("Puppet", boss.transform).AddComponent<Animation>();
		GenericBoss ai = Add<GenericBoss>(boss, b => b.fMoveSpeed = 5f);
		Frames(3);
		Assert.Equal(fExpected, ai.fMoveSpeed);
	}
}
