/*
 * Builds the level-select map in code over saved progress and checks what the camera, markers,
 * texts, rank coins and running Zorro do on taps, zooms, Back and a return from a level's review.
 * Boot writes the unlock count and level 1's best score to PlayerPrefs before booting, so
 * DataManager reads them. BuildMap then makes three markers at x 0, 20 and 40, each with a lock
 * child, and the camera carrying Zorro; it activates the root last so LevelSelect starts with
 * every reference set. Coins and State read the results back.
 */
using UnityEngine;
using Xunit;

// Level select (LevelSelect, LevelSelectMarker, LevelSelectAnim) over the booted game's DataManager.
public class LevelSelectTests : GameTest
{
	LevelSelect theMap;
	GameObject theCam, theZorro;
	GameObject[] theLevels = new GameObject[3];
	TextMesh theName, thePosters;

	// Saved progress (nUnlock levels open, level 1's best score), then the game's boot.
	static DataManager Boot(int nUnlock, int nScore1)
	{
		// With 2 the first two levels are open and Fire stays locked.
		PlayerPrefs.SetInt("LevelUnlock", nUnlock);
		PlayerPrefs.SetInt("Level1Scores", nScore1);
		return BootGame();
	}

	// The map as the scene holds it: three level posters 20 apart, the camera with the running Zorro.
	void BuildMap()
	{
		GameObject root = Make("LevelSelect");
		root.active = false;
		theMap = root.AddComponent<LevelSelect>();
		string[] sNames = { "Desert", "Hotel", "Fire" };
		for (int i = 0; i < 3; i++)
		{
			// Markers 20 apart: the camera pans to x 20 for Hotel.
			theLevels[i] = Make(sNames[i], root.transform, new Vector3(20 * i, 5, 0));
			theLevels[i].AddComponent<LevelSelectMarker>().theScene = DataManager.eScene.eLevel1 + i;
			theLevels[i].AddComponent<UIButton>();
			// The lock child starts hidden; the map shows it on locked levels, as the Fire marker
			// shows.
			Make("Lock", theLevels[i].transform).active = false;
		}
		theCam = Make("MainCamera", root.transform, new Vector3(0, 0, -10));
		theCam.AddComponent<Camera>().orthographicSize = 16;
		theZorro = Make("Zorro", theCam.transform);
		theZorro.tag = "Player";
		theZorro.AddComponent<SuperSprite>().animations = new[] { "Run", "Idle" };
		theZorro.AddComponent<LevelSelectAnim>();
		Make("Shadow", theZorro.transform);
		Make("Cape", theZorro.transform);
		theName = Make("LevelNameText").AddComponent<TextMesh>();
		thePosters = Make("LevelPostersText").AddComponent<TextMesh>();
		theMap.theTextMeshRankText = Make("RankText").AddComponent<TextMesh>();
		theMap.theCoinGold = Make("Gold");
		theMap.theCoinSilver = Make("Silver");
		theMap.theCoinBronze = Make("Bronze");
		theMap.theBackBn = Make("Back").AddComponent<UIActionBtn>();
		theMap.PlusButton = Make("Plus").AddComponent<UIButton>();
		theMap.MinusButton = Make("Minus").AddComponent<UIButton>();
		root.active = true;
		Frames(1);
	}

	int Coins()
	{
		// Number of rank coins shown: 3 for gold, 2 for silver, 1 for bronze in these tests.
		return (theMap.theCoinGold.active ? 1 : 0) + (theMap.theCoinSilver.active ? 1 : 0) + (theMap.theCoinBronze.active ? 1 : 0);
	}

	UIButton.CONTROL_STATE State(int i)
	{
		return theLevels[i].GetComponent<UIButton>().controlState;
	}

	[Fact]
	public void J07_LevelSelect_TapCurrentLevelLoadsIt()
	{
		DataManager dm = Boot(1, 0);
		dm.GrabAchievement.SetEnemyKillCount = 5;
		BuildMap();
		// Tapping the level the map already shows loads it at once and resets the enemy kill
		// count.
		Click(theLevels[0].GetComponent<UIButton>());
		Assert.Equal("LoadScreen", Application.loadedLevelName);
		Assert.Equal("Level 1-1", dm.GetCurrentSceneName);
		Assert.Equal(0, dm.GrabAchievement.SetEnemyKillCount);
	}

	/// <summary>
	/// Scores 1200, 600 and 1 give three, two and one coins, 0 gives none, and only 1200 shows
	/// gold.
	/// </summary>
	[Theory]
	[InlineData(1200, 3)]
	[InlineData(600, 2)]
	[InlineData(1, 1)]
	[InlineData(0, 0)]
	public void LevelSelect_CurrentLevelShowsNamePostersAndRankCoins(int nScore, int nCoins)
	{
		PlayerPrefs.SetInt("Level1PostersB", 1);
		Boot(1, nScore);
		BuildMap();
		// The camera centres on level 1's marker, which sits at y 5.
		Assert.Equal(new Vector3(0, 5, -10), theCam.transform.localPosition);
		Assert.Equal("Desert", theName.text);
		Assert.Equal("1 / 3 Posters Collected", thePosters.text);
		Assert.Equal("Rank", theMap.theTextMeshRankText.text);
		Assert.Equal(nCoins, Coins());
		Assert.Equal(nScore == 1200, theMap.theCoinGold.active);
	}

	[Fact]
	public void LevelSelect_TapOtherLevelPansThereLockedStayLockedThenTapLoadsIt()
	{
		DataManager dm = Boot(2, 1200);
		BuildMap();
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, State(2));
		Assert.True(theLevels[2].transform.GetChild(0).gameObject.active);
		Assert.False(theLevels[1].transform.GetChild(0).gameObject.active);
		// Fire is locked, so the tap leaves the camera where it is.
		Click(theLevels[2].GetComponent<UIButton>());
		Assert.Equal(0, theCam.transform.localPosition.x);

		Click(theLevels[1].GetComponent<UIButton>());
		// While panning, the map clears the name and coins, hides the minus button, disables the
		// other markers and turns Zorro 180° to run right; all come back when he arrives.
		Frames(3);
		Assert.Equal("", theName.text);
		Assert.Equal(0, Coins());
		Assert.False(theMap.MinusButton.gameObject.active);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, State(0));
		Assert.Equal("Run", theZorro.GetComponent<SuperSprite>().curAnim);
		Assert.Equal(180, theZorro.transform.eulerAngles.y, 1);
		Frames(200);
		Assert.InRange(theCam.transform.localPosition.x, 19, 20);
		Assert.Equal(-10, theCam.transform.localPosition.z);
		Assert.Equal("Hotel", theName.text);
		Assert.Equal("0 / 3 Posters Collected", thePosters.text);
		Assert.Equal("Idle", theZorro.GetComponent<SuperSprite>().curAnim);
		Assert.True(theMap.MinusButton.gameObject.active);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, State(0));
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, State(2));

		// The first tap on level 1 only pans back, bringing its three gold coins; the second tap
		// on the now-current level loads it.
		Click(theLevels[0].GetComponent<UIButton>());
		Frames(200);
		Assert.Equal(0, theZorro.transform.eulerAngles.y, 1);
		Assert.Equal("Desert", theName.text);
		Assert.Equal(3, Coins());
		Click(theLevels[0].GetComponent<UIButton>());
		Assert.Equal("Level 1-1", dm.GetCurrentSceneName);
	}

	[Fact]
	public void LevelSelect_MinusZoomsOutHidingTheMapAndPlusZoomsBackIn()
	{
		Boot(1, 1200);
		BuildMap();
		// Zooming out widens the camera from 16 to about 38, pulls it back to z -40 and hides
		// Zorro, his children and the markers; the plus button restores all of them.
		Click(theMap.MinusButton);
		Frames(250);
		Assert.InRange(theCam.camera.orthographicSize, 38, 38.2f);
		Assert.Equal(new Vector3(0, 0, -40), theCam.transform.localPosition);
		Assert.False(theZorro.active || theZorro.transform.GetChild(0).gameObject.active || theZorro.transform.GetChild(1).gameObject.active);
		Assert.False(theLevels[0].active);

		Click(theMap.PlusButton);
		Frames(250);
		Assert.InRange(theCam.camera.orthographicSize, 15.8f, 16);
		Assert.Equal(new Vector3(0, 5, -10), theCam.transform.localPosition);
		Assert.True(theZorro.active && theZorro.transform.GetChild(0).gameObject.active && theZorro.transform.GetChild(1).gameObject.active);
		Assert.True(theLevels[0].active && theLevels[2].active);
		Assert.Equal(3, Coins());
	}

	// After the review of a ranked level the map walks on to the next one; an unranked one stays.
	[Theory]
	[InlineData(300, 20, "Hotel")]
	[InlineData(0, 0, "Desert")]
	public void LevelSelect_AfterWrapUpMovesToNextLevelOnlyWhenRanked(int nScore, float fX, string sName)
	{
		// Two levels open, and level 1 is the one just played.
		DataManager dm = Boot(2, nScore);
		dm.LoadLevel(DataManager.eScene.eLevel1);
		Frames(1);
		dm.bFromWrapUp = true;
		BuildMap();
		// With bFromWrapUp set, a ranked score (300) makes the map walk to the next marker at x
		// 20, while score 0 keeps it on level 1; either way the flag is cleared.
		Frames(200);
		Assert.InRange(theCam.transform.localPosition.x, fX - 1, fX);
		Assert.Equal(sName, theName.text);
		Assert.False(dm.bFromWrapUp);
	}

	[Fact]
	public void LevelSelect_BackLoadsMainMenu()
	{
		DataManager dm = Boot(1, 0);
		BuildMap();
		Click(theMap.theBackBn);
		Assert.Equal("LoadScreen", Application.loadedLevelName);
		// Back loads the load screen with the main menu as the current scene.
		Assert.Equal("mainmenu", dm.GetCurrentSceneName);
	}
}
