/*
 * Holds the game's saved progress and the state of the current run as one shared object, created
 * on first use by Instance(). The constructor sizes the collectible arrays, loads or seeds
 * PlayerPrefs through CheckDataLoad, then starts the OpenFeint session. LoadLevel records which
 * scene is current, and the level-scoped methods (top score and time, ranks, unlocks, collectible
 * saves) all switch on that recorded scene, so it has to run before them. The current score and
 * time are set through properties. SetTopScore4Level and SetTopTime4Level then persist them and
 * submit them to leaderboards. ChangeUnLockLevel reads the stored best score to open the next
 * level.
 */
using UnityEngine;


public class DataManager : BaseMonoBehaviours 
{
	#region Constants
	
	/// <summary>
	/// Application name and credentials passed to OpenFeintFacade.Init in the constructor.
	/// </summary>
	private const string sAppName = "Zorro: Shadow of Vengeance";
	private const string sKey = "YOUR_OPENFEINT_PRODUCT_KEY";
	private const string sSecret = "YOUR_OPENFEINT_PRODUCT_SECRET";
	private const string sId = "YOUR_OPENFEINT_APP_ID";
	
	/// <summary>
	/// Leaderboard identifiers for each level's score, one per level number; SetTopScore4Level
	/// submits to the one matching the current scene.
	/// </summary>
	private const string sOpenFeint_LBScoreID1 = "793866";
	private const string sOpenFeint_LBScoreID2 = "794876";
	private const string sOpenFeint_LBScoreID3 = "794896";
	private const string sOpenFeint_LBScoreID4 = "794916";
	private const string sOpenFeint_LBScoreID5 = "794936";
	
	/// <summary>
	/// Leaderboard identifiers for each level's completion time, used by SetTopTime4Level with the
	/// time truncated to whole seconds.
	/// </summary>
	private const string sOpenFeint_LBTimeID1 = "794866";
	private const string sOpenFeint_LBTimeID2 = "794886";
	private const string sOpenFeint_LBTimeID3 = "794906";
	private const string sOpenFeint_LBTimeID4 = "794926";
	private const string sOpenFeint_LBTimeID5 = "794946";
	
	/// <summary>
	/// Rank thresholds compared with a strict greater-than in IndentifyRank, so a score must exceed
	/// 1000 for gold and exceed 500 for silver, and any positive score is bronze.
	/// </summary>
	private const int nGoldLevel = 1000;	
	private const int nSilverLevel = 500;
	private const int nBronzeLevel = 0;
	
	/// <summary>
	/// Scene names that LoadLevel stores in sScene for the non-level screens.
	/// </summary>
	private const string sMainMenu = "mainmenu";
	private const string sSplashScreen = "SplashScreen";
	private const string sLevelSelect = "LevelSelect";
	
	
	/// <summary>
	/// Scene names for each level's parts. LoadLevel only ever stores the first part of each level;
	/// the later parts are matched by the collectible methods when sScene holds them through the
	/// GetCurrentSceneName setter.
	/// </summary>
	private const string sLevel1 = "Level 1-1";
	private const string sLevel1A = "Level 1-2";
	private const string sLevel1B = "Level 1-3";
	private const string sLevel1C = "Level 1-4";
	
	private const string sLevel2 = "Level 2-1";
	private const string sLevel2A = "Level 2-2";
	private const string sLevel2B = "Level 2-3";
	
	private const string sLevel3 = "Level 3-1";
	private const string sLevel3A = "Level 3-2";
	private const string sLevel3B = "Level 3-3";
	
	private const string sLevel4 = "Level 4-1";
	private const string sLevel4A = "Level 4-2";
	
	private const string sLevel5 = "Level 5-1";
	private const string sLevel5A = "Level 5-2";
	private const string sLevel5B = "Level 5-3";
	private const string sLevel5C = "Level 5-4";
	
	
	/// <summary>
	/// PlayerPrefs keys for each collectible, one per slot of nthePosters; level 4 has a fourth key
	/// to match its four-slot array.
	/// </summary>
	private const string sLevel1PosterA = "Level1PostersA";
	private const string sLevel1PosterB = "Level1PostersB";
	private const string sLevel1PosterC = "Level1PostersC";
	
	private const string sLevel2PosterA = "Level2PostersA";
	private const string sLevel2PosterB = "Level2PostersB";
	private const string sLevel2PosterC = "Level2PostersC";
	
	private const string sLevel3PosterA = "Level3PostersA";
	private const string sLevel3PosterB = "Level3PostersB";
	private const string sLevel3PosterC = "Level3PostersC";
	
	private const string sLevel4PosterA = "Level4PostersA";
	private const string sLevel4PosterB = "Level4PostersB";
	private const string sLevel4PosterC = "Level4PostersC";
	private const string sLevel4PosterD = "Level4PostersD";
	
	private const string sLevel5PosterA = "Level5PostersA";
	private const string sLevel5PosterB = "Level5PostersB";
	private const string sLevel5PosterC = "Level5PostersC";
	
	
	/// <summary>
	/// PlayerPrefs keys for each level's stored best score, mirrored in nTheLocalScores.
	/// </summary>
	private const string sLevel1Scores = "Level1Scores";
	private const string sLevel2Scores = "Level2Scores";
	private const string sLevel3Scores = "Level3Scores";
	private const string sLevel4Scores = "Level4Scores";
	private const string sLevel5Scores = "Level5Scores";
	
	/// <summary>
	/// PlayerPrefs keys for each level's stored best time, mirrored in fTheLocalTimes.
	/// </summary>
	private const string sLevel1Times = "Level1Times";
	private const string sLevel2Times = "Level2Times";
	private const string sLevel3Times = "Level3Times";
	private const string sLevel4Times = "Level4Times";
	private const string sLevel5Times = "Level5Times";	
	
	/// <summary>
	/// PlayerPrefs key for the unlock count; a stored 0, which is also what GetInt returns when the
	/// key is absent, marks a first run in CheckDataLoad.
	/// </summary>
	private const string sLevelUnlockStatus = "LevelUnlock";

	#endregion

	#region Enums
	
	/// <summary>
	/// Scene identifiers; the five level entries map one to one onto index 0 to 4 of the score,
	/// time and poster arrays.
	/// </summary>
	public enum eScene
	{
		eSplash,
		eMainMenu,
		eLevelSelect,
		
		eLevel1,
		eLevel2,
		eLevel3,
		eLevel4,
		eLevel5,
	}
	
	/// <summary>
	/// Ranks ordered best to worst, with None for a score that does not exceed zero.
	/// </summary>
	public enum eLevelRank
	{
		eLevelRank_Gold,
		eLevelRank_Silver,
		eLevelRank_Bronze,
		eLevelRank_None
	}
	
	/// <summary>
	/// Difficulty settings read by SetDifficulty4Enemies; eDifficultySetting starts at Medium.
	/// </summary>
	public enum eDifficulty
	{
		eDifficulty_Easy,
		eDifficulty_Medium,
		eDifficulty_Hard
	}
	
	#endregion
	
	#region Variables
	
	/// <summary>
	/// Shared instance returned by Instance(); null until the first call.
	/// </summary>
	protected static DataManager theInstance;
	/// <summary>
	/// Sizes each level's collectible array (four slots for level 4, three elsewhere), then loads
	/// or seeds saved data, then creates the OpenFeint facade and the achievements object.
	/// CheckDataLoad overwrites the scores and poster arrays on both of its branches, so the values
	/// set here are replaced straight away.
	/// </summary>
	protected DataManager() 
	{
		nTheLocalScores[0] = 0;
		nTheLocalScores[1] = 0;
		nTheLocalScores[2] = 0;
		nTheLocalScores[3] = 0;
		nTheLocalScores[4] = 0;
		
		nthePosters[0] = new int[3];
		nthePosters[1] = new int[3];
		nthePosters[2] = new int[3];
		nthePosters[3] = new int[4];
		nthePosters[4] = new int[3];
		
		CheckDataLoad();
		
		openFeint = new OpenFeintFacade();
		openFeint.Init( sAppName, sKey, sSecret, sId, OpenFeint.OpenFeint.eDashType.BOTTOM_CENTER );
		theAchievements = new Achievements();		
	}
	
	private OpenFeintFacade openFeint = null;
	/// <summary>
	/// Number of levels unlocked, 1 on a first run and raised up to 5 by ChangeUnLockLevel; level N
	/// is open when this is at least N.
	/// </summary>
	private int nUnlockStatus = 0;
	/// <summary>
	/// Flag held for other code through SetPostScoreToFB; PostStringToFB does not check it.
	/// </summary>
	private bool bPostScoreToFB = false;
	
		
	/// <summary>
	/// theCurrentScene is whatever LoadLevel last received and starts as eSplash, the enum default.
	/// theLevelScene and theNextScene change only when a level is loaded, so they keep pointing at
	/// the last played level while menus are shown.
	/// </summary>
	private eScene theCurrentScene;
	private eScene theLevelScene = eScene.eLevel1;
	private eScene theNextScene = eScene.eLevel1;
	
	private eDifficulty eDifficultySetting = eDifficulty.eDifficulty_Medium;
	
	/// <summary>
	/// Name of the scene LoadLevel targeted, null until the first LoadLevel; the collectible
	/// methods switch on this string.
	/// </summary>
	private string sScene = null;
	
	private bool bCameFromWrapUp = false;
	/// <summary>
	/// Values for the level in progress; the time is in seconds, as PostStringToFB divides it by 60
	/// for minutes.
	/// </summary>
	private int nCurrentScore4Level = 0;
	private float nCurrentTime4Level = 0.0f;
	
	private int nCurrentAmmo4Player = 0;
	
	/// <summary>
	/// One array per level, each slot 1 when that collectible was found and 0 otherwise.
	/// </summary>
	private int[][] nthePosters = new int[5][];
	/// <summary>
	/// Best score and best time per level, index 0 for level 1; times start at 100000000 until a
	/// real time is stored.
	/// </summary>
	private int[] nTheLocalScores = new int[5];
	private float[] fTheLocalTimes = new float[5];
	
	private Achievements theAchievements = null;
	
	/// <summary>
	/// One rank per level, all None at start; GetAllLevelRanks returns this same array, so callers
	/// see and can change it directly.
	/// </summary>
	private eLevelRank[] eCurrentLevelRanks = new eLevelRank[]{ eLevelRank.eLevelRank_None, eLevelRank.eLevelRank_None,
															    eLevelRank.eLevelRank_None,	eLevelRank.eLevelRank_None,
															    eLevelRank.eLevelRank_None };
	
		#endregion
		
		#region DataManager API
	
	/// <summary>
	/// Creates the instance on the first call and returns that same object on every later call.
	/// </summary>
	public static DataManager Instance()
	{
		if(theInstance == null) theInstance = new DataManager();
		return theInstance;
	}
	
	#region Properties
	
	/// <summary>
	/// Gets the Gold Level Amount.
	/// </summary>
	/// <value>
	/// The Gold Level Amount.
	/// </value>
	public int GetGoldLevel
	{
		get { return nGoldLevel; }
	}
	
	/// <summary>
	/// Changes the unlock count in memory only; unlike ChangeUnLockLevel, nothing is written to
	/// PlayerPrefs.
	/// </summary>
	public int SetUnlockStatus
	{
		set { nUnlockStatus = value; }	
	}

	
	/// <summary>
	/// Gets the array of Posters collected.
	/// </summary>
	/// <value>
	/// The array of Posters collected.
	/// </value>
	public int[][] GetPosterArray
	{
		// Returns the live jagged array, so writes through it change in-memory state but are not
		// saved.
		get { return nthePosters; }
	}
	
	/// <summary>
	/// Gets the array of top scores.
	/// </summary>
	/// <value>
	/// Returns the array of top scores.
	/// </value>
	public int[] GetScoreArray
	{
		// Returns the live score array, index 0 for level 1; writes through it are not saved.
		get { return nTheLocalScores; }
	}
	
	/// <summary>
	/// Determines if the user wants to post score to Facebook.
	/// </summary>
	/// <value>
	/// <c>true</c> if the user wants to post score to Facebook; otherwise, <c>false</c>.
	/// </value>
	public bool SetPostScoreToFB
	{
		get { return bPostScoreToFB; }
		set { bPostScoreToFB = value; }
	}
	
	/// <summary>
	/// Gets the current scene.
	/// </summary>
	/// <value>
	/// Returns the current scene.
	/// </value>
	public eScene GetCurrentScene
	{
		get { return theCurrentScene; }
	}
	
	/// <summary>
	/// Gets the ranks for all levels.
	/// </summary>
	/// <value>
	/// An array of level ranks.
	/// </value>
	public eLevelRank[] GetAllLevelRanks
	{
		get { return eCurrentLevelRanks; }
	}
	
	/// <summary>
	/// Gets the current level scene to be loaded again if the user wants to only.
	/// </summary>
	/// <value>
	/// The current level scene only.
	/// </value>
	public eScene GetCurrentLevelScene
	{
		// Replay target: the level last passed to LoadLevel, still valid after returning to a
		// menu.
		get { return theLevelScene; }	
	}
	
	/// <summary>
	/// Gets the next level to be loaded.
	/// </summary>
	/// <value>
	/// Returns the next level to be loaded.
	/// </value>
	public eScene GetNextLevelScene
	{
		// Level after the last loaded one; for level 5 this stays level 5, as no sixth level
		// exists.
		get { return theNextScene; }	
	}

	
	/// <summary>
	/// Gets  or sets the name of the current scene.
	/// </summary>
	/// <value>
	///  The name of the current scene.
	/// </value>
	public string GetCurrentSceneName
	{
		// Setting this changes which level the collectible methods act on, without loading
		// anything.
		get { return sScene; }
		set { sScene = value; }
	}
	
	/// <summary>
	///  Gets the difficulty of the game.
	/// </summary>
	/// <value>
	/// The difficulty of the game.
	/// </value>
	public eDifficulty SetTheDifficulty
	{
		// A change takes effect on the next SetDifficulty4Enemies call.
		get { return eDifficultySetting; }
		set { eDifficultySetting = value; }
	}
	
	/// <summary>
	/// Determines if the user is coming from the wrapup screen.
	/// </summary>
	public bool bFromWrapUp 
	{ 
		get { return bCameFromWrapUp; }
		set { bCameFromWrapUp = value; }
	}

	/// <summary>
	/// Modifies the current score for the level.
	/// </summary>
	/// <value>
	/// The current score for the level.
	/// </value>
	public int ModifyCurrentScore4Level
	{
		// Read by SetTopScore4Level and PostStringToFB.
		get { return nCurrentScore4Level; }
		set { nCurrentScore4Level = value; }
	}
	
	/// <summary>
	/// Modifies the current time for the level.
	/// </summary>
	/// <value>
	/// The current time for the level.
	/// </value>
	public float ModifyCurrentTime4Level
	{
		// Seconds for the current run; SetTopTime4Level stores it as a float locally but truncates
		// it for the leaderboard.
		get { return nCurrentTime4Level; }
		set { nCurrentTime4Level = value; }
	}
	
	/// <summary>
	/// Modifies the current ammo for the player.
	/// </summary>
	/// <value>
	/// The current ammo for the player.
	/// </value>
	public int ModifyCurrentAmmo4Player
	{
		get { return nCurrentAmmo4Player; }
		set { nCurrentAmmo4Player = value; }
	}
	
	public Achievements GrabAchievement
	{
		// PostStringToFB reads SetEnemyKillCount from this object.
		get { return theAchievements; }	
	}
	
	public OpenFeintFacade GrabOpenFeint
	{
		get { return openFeint; }
	}
	#endregion
	
	#region PlayerPref Data Save/Load
	
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install takes the
	/// CreateIntialData branch, which writes 1 and sends every later launch to LoadStoredData.
	/// Calling this again reloads memory from PlayerPrefs.
	/// </summary>
	public void CheckDataLoad()
	{
		if(PlayerPrefs.GetInt(sLevelUnlockStatus) != 0)
		{
			LoadStoredData();
		}
		else
		{
			CreateIntialData();
		}
	}
	
	/// <summary>
	/// Creates the intial data if this is the user's first time.
	/// </summary>
	private void CreateIntialData()
	{
		//Unlock the first level.
		PlayerPrefs.SetInt(sLevelUnlockStatus, 1);
		
		//Set all scores to 0
		PlayerPrefs.SetInt(sLevel1Scores, 0);
		PlayerPrefs.SetInt(sLevel2Scores, 0);
		PlayerPrefs.SetInt(sLevel3Scores, 0);
		PlayerPrefs.SetInt(sLevel4Scores, 0);
		PlayerPrefs.SetInt(sLevel5Scores, 0);
		
		//Set all the times to the maximum
		PlayerPrefs.SetFloat(sLevel1Times, 100000000.0f);
		PlayerPrefs.SetFloat(sLevel2Times, 100000000.0f);
		PlayerPrefs.SetFloat(sLevel3Times, 100000000.0f);
		PlayerPrefs.SetFloat(sLevel4Times, 100000000.0f);
		PlayerPrefs.SetFloat(sLevel5Times, 100000000.0f);
		
		//Level 1
		PlayerPrefs.SetInt(sLevel1PosterA, 0);
		PlayerPrefs.SetInt(sLevel1PosterB, 0);
		PlayerPrefs.SetInt(sLevel1PosterC, 0);
		
		//Level 2
		PlayerPrefs.SetInt(sLevel2PosterA, 0);
		PlayerPrefs.SetInt(sLevel2PosterB, 0);
		PlayerPrefs.SetInt(sLevel2PosterC, 0);
		
		//Level 3
		PlayerPrefs.SetInt(sLevel3PosterA, 0);
		PlayerPrefs.SetInt(sLevel3PosterB, 0);
		PlayerPrefs.SetInt(sLevel3PosterC, 0);
		
		//Level 4
		PlayerPrefs.SetInt(sLevel4PosterA, 0);
		PlayerPrefs.SetInt(sLevel4PosterB, 0);
		PlayerPrefs.SetInt(sLevel4PosterC, 0);
		PlayerPrefs.SetInt(sLevel4PosterD, 0);
		
		//Level 5
		PlayerPrefs.SetInt(sLevel5PosterA, 0);
		PlayerPrefs.SetInt(sLevel5PosterB, 0);
		PlayerPrefs.SetInt(sLevel5PosterC, 0);
		
		// The in-memory copies take the same values just written, so memory and PlayerPrefs agree
		// without a reload.
		nTheLocalScores[0] = 0;
		nTheLocalScores[1] = 0;
		nTheLocalScores[2] = 0;
		nTheLocalScores[3] = 0;
		nTheLocalScores[4] = 0;
		
		fTheLocalTimes[0] = 100000000.0f;
		fTheLocalTimes[1] = 100000000.0f;
		fTheLocalTimes[2] = 100000000.0f;
		fTheLocalTimes[3] = 100000000.0f;
		fTheLocalTimes[4] = 100000000.0f;
		
		// Fresh arrays replace any earlier ones, keeping level 4 at four slots.
		nthePosters[0] = new int[3];
		nthePosters[1] = new int[3];
		nthePosters[2] = new int[3];
		nthePosters[3] = new int[4];
		nthePosters[4] = new int[3];
		
		nUnlockStatus = 1;
	}
	
	/// <summary>
	/// Loads the stored data.
	/// </summary>
	private void LoadStoredData()
	{
		// Copies every saved value into memory; int keys never written read back as 0. The outer
		// poster array stays the same object, but each inner array is replaced, so an inner array
		// taken from GetPosterArray before this call no longer reflects state.
		nUnlockStatus = PlayerPrefs.GetInt(sLevelUnlockStatus);
		
		//Set all scores
		nTheLocalScores[0] = PlayerPrefs.GetInt(sLevel1Scores);
		nTheLocalScores[1] = PlayerPrefs.GetInt(sLevel2Scores);
		nTheLocalScores[2] = PlayerPrefs.GetInt(sLevel3Scores);
		nTheLocalScores[3] = PlayerPrefs.GetInt(sLevel4Scores);
		nTheLocalScores[4] = PlayerPrefs.GetInt(sLevel5Scores);
		
		// Times read back exactly as stored, including the 100000000 starting value for levels not
		// yet finished.
		fTheLocalTimes[0] = PlayerPrefs.GetFloat(sLevel1Times);
		fTheLocalTimes[1] = PlayerPrefs.GetFloat(sLevel2Times);
		fTheLocalTimes[2] = PlayerPrefs.GetFloat(sLevel3Times);
		fTheLocalTimes[3] = PlayerPrefs.GetFloat(sLevel4Times);
		fTheLocalTimes[4] = PlayerPrefs.GetFloat(sLevel5Times);
		
		//Level 1
		nthePosters[0] = new int[] { PlayerPrefs.GetInt(sLevel1PosterA), 
									 PlayerPrefs.GetInt(sLevel1PosterB), 
									 PlayerPrefs.GetInt(sLevel1PosterC)};
		
		//Level 2
		nthePosters[1] = new int[] { PlayerPrefs.GetInt(sLevel2PosterA), 
									 PlayerPrefs.GetInt(sLevel2PosterB), 
									 PlayerPrefs.GetInt(sLevel2PosterC)};
		
		//Level 3
		nthePosters[2] = new int[] { PlayerPrefs.GetInt(sLevel3PosterA), 
									 PlayerPrefs.GetInt(sLevel3PosterB), 
									 PlayerPrefs.GetInt(sLevel3PosterC)};
		
		
		//Level 4
		nthePosters[3] = new int[] { PlayerPrefs.GetInt(sLevel4PosterA), 
									 PlayerPrefs.GetInt(sLevel4PosterB), 
									 PlayerPrefs.GetInt(sLevel4PosterC),
									 PlayerPrefs.GetInt(sLevel4PosterD)};
		
		
		//Level 5
		nthePosters[4] = new int[] { PlayerPrefs.GetInt(sLevel5PosterA), 
									 PlayerPrefs.GetInt(sLevel5PosterB), 
									 PlayerPrefs.GetInt(sLevel5PosterC)};
	}
	
	#endregion
	
	#region GamePlay Methods
	
	/// <summary>
	/// Loads the level.
	/// </summary>
	/// <param name='theScene'>
	/// Scene to load.
	/// </param>
	public void LoadLevel(eScene theScene)
	{		
		// Releases assets no longer referenced before the next scene is requested.
		Resources.UnloadUnusedAssets();
		
		// Menu scenes set only sScene; each level case also records itself as the replay target
		// and the following level as the next one.
		switch(theScene)
		{
		case eScene.eSplash:
			sScene = sSplashScreen;
			break;
			
		case eScene.eMainMenu:
			sScene = sMainMenu;
			break;
			
		case eScene.eLevelSelect:
			sScene = sLevelSelect;
			break;
						
		case eScene.eLevel1:
			sScene = sLevel1;
			theLevelScene = eScene.eLevel1;
			theNextScene = eScene.eLevel2;
			break;
		case eScene.eLevel2:
			sScene = sLevel2;
			theLevelScene = eScene.eLevel2;
			theNextScene = eScene.eLevel3;
			break;
		case eScene.eLevel3:
			sScene = sLevel3;
			theLevelScene = eScene.eLevel3;
			theNextScene = eScene.eLevel4;
			break;
		case eScene.eLevel4:
			sScene = sLevel4;
			theLevelScene = eScene.eLevel4;
			theNextScene = eScene.eLevel5;
			break;
		case eScene.eLevel5:
			sScene = sLevel5;
			theLevelScene = eScene.eLevel5;
			// Level 5 is the last, so its next level is itself.
			theNextScene = eScene.eLevel5;
			break;
		}
		
		// timeScale persists across scene loads, so it is reset here in case the game was paused
		// with a scale of 0.
		Time.timeScale = 1.0f;
		// Always loads the intermediate LoadScreen scene; the real target is left in sScene,
		// readable through GetCurrentSceneName.
		Application.LoadLevel("LoadScreen");
		
		// Recorded for every scene, menus included, so level-scoped methods return their fallback
		// values while a menu is current.
		theCurrentScene = theScene;
	}
	
	/// <summary>
	/// Saves the poster data.
	/// </summary>
	/// <param name='nPosterNumber'>
	/// The poster to mark as found.
	/// </param>
	public void SavePosterData(int nPosterNumber)
	{
		// Marks the collectible in memory only, choosing the level from sScene;
		// SavePosterDataPlayerPrefs is the persisting version and chooses by theLevelScene
		// instead. An index beyond the level's array length throws, and a scene name not listed
		// here changes nothing.
		switch(sScene)
		{
		case sLevel1:
		case sLevel1A:
		case sLevel1B:
		case sLevel1C:
			nthePosters[0][nPosterNumber] = 1;
			break;
			
		case sLevel2:
		case sLevel2A:
		case sLevel2B:
			nthePosters[1][nPosterNumber] = 1;
			break;
		
		case sLevel3:
		case sLevel3A:
		case sLevel3B:
			nthePosters[2][nPosterNumber] = 1;
			break;
			
		case sLevel4:
		case sLevel4A:
			nthePosters[3][nPosterNumber] = 1;
			break;
			
		case sLevel5:
		case sLevel5A:
		case sLevel5B:
		case sLevel5C:
			nthePosters[4][nPosterNumber] = 1;
			break;
		}
	}
	
	
	/// <summary>
	/// Gets the total amount of posters in level.
	/// </summary>
	/// <returns>
	/// The total amount of posters in level.
	/// </returns>
	public int GetTotalAmountOfPostersInLevel()
	{
		// Returns the slot count for the level named by sScene, for example 4 in any part of level
		// 4.
		switch(sScene)
		{
		case sLevel1:
		case sLevel1A:
		case sLevel1B:
		case sLevel1C:
			return nthePosters[0].Length;
			
		case sLevel2:
		case sLevel2A:
		case sLevel2B:
			return nthePosters[1].Length;
		
		case sLevel3:
		case sLevel3A:
		case sLevel3B:
			return nthePosters[2].Length;
			
		case sLevel4:
		case sLevel4A:
			return nthePosters[3].Length;
			
		case sLevel5:
		case sLevel5A:
		case sLevel5B:
		case sLevel5C:
			return nthePosters[4].Length;
		}
		
		// -1 when sScene is a menu name or null, so callers can tell that no level is active.
		return -1;
	}
	
	/// <summary>
	/// Gets the level select.
	/// </summary>
	/// <returns>
	/// The level select.
	/// </returns>
	public string GetLevelSelect(eScene theScene)
	{
		// Builds the level-select caption; for example level 4 with posters {1,0,1,0} gives "2 / 4
		// Posters Collected".
		switch(theScene)
		{
		case eScene.eLevel1:
			string nLevel1Posters = GetTotalPosters(nthePosters[0]).ToString();
			
			return nLevel1Posters + " / "+  nthePosters[0].Length + " Posters Collected";
			
		case eScene.eLevel2:
			string nLevel2Posters = GetTotalPosters(nthePosters[1]).ToString();
			
			return nLevel2Posters + " / "+  nthePosters[1].Length + " Posters Collected";

		
		case eScene.eLevel3:
			string nLevel3Posters = GetTotalPosters(nthePosters[2]).ToString();
			
			return nLevel3Posters +  " / " +  nthePosters[2].Length + " Posters Collected";
			
		case eScene.eLevel4:
			string nLevel4Posters = GetTotalPosters(nthePosters[3]).ToString();
			
			return nLevel4Posters + " / "+  nthePosters[3].Length + " Posters Collected";
			
		case eScene.eLevel5:
			string nLevel5Posters = GetTotalPosters(nthePosters[4]).ToString();
			
			return nLevel5Posters + " / "+  nthePosters[4].Length + " Posters Collected";
		}
		
		// Non-level scenes get an empty caption.
		return string.Empty;
	}
	
	
	/// <summary>
	/// Displays the current amount of posters found in level.
	/// </summary>
	/// <returns>
	/// The current number of posters collected for the level.
	/// </returns>
	public int GetCurrentNumberofPosterCollected4Level()
	{
		// Counts found collectibles for the level named by sScene, using the same grouping of
		// parts as GetTotalAmountOfPostersInLevel.
		switch(sScene)
		{
		case sLevel1:
		case sLevel1A:
		case sLevel1B:
		case sLevel1C:
			return GetTotalPosters(nthePosters[0]);			
			
		case sLevel2:
		case sLevel2A:
		case sLevel2B:
			return GetTotalPosters(nthePosters[1]);
		
		case sLevel3:
		case sLevel3A:
		case sLevel3B:
			return GetTotalPosters(nthePosters[2]);
			
		case sLevel4:
		case sLevel4A:
			return GetTotalPosters(nthePosters[3]);
			
		case sLevel5:
		case sLevel5A:
		case sLevel5B:
		case sLevel5C:
			return GetTotalPosters(nthePosters[4]);
		}			
		
		// -1 for menus or a null sScene, matching GetTotalAmountOfPostersInLevel.
		return -1;
	}
	
	
	/// <summary>
	/// Gets the total posters.
	/// </summary>
	/// <returns>
	/// The total number of posters in an array.
	/// </returns>
	/// <param name='thePostersCount'>
	/// An array containing the number of posters collected for the level.
	/// </param>
	private int GetTotalPosters(int[] thePostersCount)
	{
		// Counts only slots equal to exactly 1, so any other stored value is treated as not found.
		int nTotalPosters = 0;
		
		for(int i = 0; i < thePostersCount.Length; ++i)
		{
			if(thePostersCount[i] == 1)
				nTotalPosters++;
		}
		
		return nTotalPosters;
	}
	
	/// <summary>
	/// Sets the difficulty for how many enemies there are at one time on the screen.
	/// </summary>
	/// <returns>
	/// The number for the amount of enemies at a time in a level.
	/// </returns>
	/// <param name='thenumber'>
	/// Thenumber.
	/// </param>
	public float SetDifficulty4Enemies(float thenumber)
	{
		// Scales by the current difficulty: 6 becomes 3 on Easy, stays 6 on Medium and becomes 12
		// on Hard. The result stays a float, so rounding is left to the caller.
		switch(eDifficultySetting)
		{
		case eDifficulty.eDifficulty_Easy:
			thenumber *= 0.5f;
			break;
		case eDifficulty.eDifficulty_Medium:
			break;
		case eDifficulty.eDifficulty_Hard:
			thenumber *= 2.0f;
			break;
		}
		
		return thenumber;
	}
	
	/// <summary>
	/// Gets the top score for the level.
	/// </summary>
	/// <returns>
	/// The top score for the level.
	/// </returns>
	public int GetTopScore4Level()
	{
		// Fallback returned when the current scene is not a level.
		int nTopScore = 1000000000; 
		
		switch(theCurrentScene)
		{
		case eScene.eLevel1:
			nTopScore = nTheLocalScores[0];
			break;
		case eScene.eLevel2:
			nTopScore = nTheLocalScores[1];
			break;
		case eScene.eLevel3:
			nTopScore = nTheLocalScores[2];
			break;
		case eScene.eLevel4:
			nTopScore = nTheLocalScores[3];
			break;
		case eScene.eLevel5:
			nTopScore = nTheLocalScores[4];
			break;
		}
		
		return nTopScore;
	}
	
	/// <summary>
	/// Gets the top time for the level.
	/// </summary>
	/// <returns>
	/// The top time for the level.
	/// </returns>
	public float GetTopTime4Level()
	{
		// Same fallback as GetTopScore4Level for non-level scenes; a level with no finished run
		// returns 100000000 from the stored times.
		float nTopTime = 1000000000; 
		
		switch(theCurrentScene)
		{
		case eScene.eLevel1:
			nTopTime = fTheLocalTimes[0];
			break;
		case eScene.eLevel2:
			nTopTime = fTheLocalTimes[1];
			break;
		case eScene.eLevel3:
			nTopTime = fTheLocalTimes[2];
			break;
		case eScene.eLevel4:
			nTopTime = fTheLocalTimes[3];
			break;
		case eScene.eLevel5:
			nTopTime = fTheLocalTimes[4];
			break;
		}
		
		return nTopTime;
	}
	
	/// <summary>
	/// Sets the top score for the level to the current score.
	/// </summary>
	public void SetTopScore4Level()
	{
		// Writes the current score as the level's best to memory and PlayerPrefs with no
		// comparison here, so the caller decides when a run counts as the best. The leaderboard
		// submission is skipped when OpenFeint is not initialised, and the local save still
		// stands. Non-level scenes match no case and nothing is written.
		switch(theCurrentScene)
		{
		case eScene.eLevel1:
			nTheLocalScores[0] = this.nCurrentScore4Level;
			PlayerPrefs.SetInt (sLevel1Scores, nCurrentScore4Level);
			
			if( MainGame.GetDataManager.GrabOpenFeint.isInitialized() )
			{
				MainGame.GetDataManager.GrabOpenFeint.SubmitScore(sOpenFeint_LBScoreID1, nCurrentScore4Level);
			}
			break;
			
		case eScene.eLevel2:
			nTheLocalScores[1] = this.nCurrentScore4Level;
			PlayerPrefs.SetInt (sLevel2Scores, nCurrentScore4Level);
			
			if( MainGame.GetDataManager.GrabOpenFeint.isInitialized() )
			{
				MainGame.GetDataManager.GrabOpenFeint.SubmitScore(sOpenFeint_LBScoreID2, nCurrentScore4Level);
			}			
			break;
			
		case eScene.eLevel3:
			nTheLocalScores[2] = this.nCurrentScore4Level;
			PlayerPrefs.SetInt (sLevel3Scores, nCurrentScore4Level);
			
			if( MainGame.GetDataManager.GrabOpenFeint.isInitialized() )
			{
				MainGame.GetDataManager.GrabOpenFeint.SubmitScore(sOpenFeint_LBScoreID3, nCurrentScore4Level);
			}			
			break;
			
		case eScene.eLevel4:
			nTheLocalScores[3] = this.nCurrentScore4Level;
			PlayerPrefs.SetInt (sLevel4Scores, nCurrentScore4Level);
			
			if( MainGame.GetDataManager.GrabOpenFeint.isInitialized() )
			{
				MainGame.GetDataManager.GrabOpenFeint.SubmitScore(sOpenFeint_LBScoreID4, nCurrentScore4Level);
			}			
			break;
			
		case eScene.eLevel5:
			nTheLocalScores[4] = this.nCurrentScore4Level;
			PlayerPrefs.SetInt (sLevel5Scores, nCurrentScore4Level);
			
			if( MainGame.GetDataManager.GrabOpenFeint.isInitialized() )
			{
				MainGame.GetDataManager.GrabOpenFeint.SubmitScore(sOpenFeint_LBScoreID5, nCurrentScore4Level);
			}
			break;
		}
	}
	
	/// <summary>
	/// Sets the top time for the level to the current time.
	/// </summary>
	public void SetTopTime4Level()
	{
		// Leaderboards take an int, so the time is truncated: 83.7 seconds is stored locally as
		// 83.7 but submitted as 83.
		int nSubmitTime = (int)nCurrentTime4Level;
		
		// Like SetTopScore4Level, this overwrites the stored time with no comparison and skips
		// submission when OpenFeint is not initialised.
		switch(theCurrentScene)
		{
		case eScene.eLevel1:
			fTheLocalTimes[0] = nCurrentTime4Level;
			PlayerPrefs.SetFloat(sLevel1Times, nCurrentTime4Level);
			
			if( MainGame.GetDataManager.GrabOpenFeint.isInitialized() )
			{
				MainGame.GetDataManager.GrabOpenFeint.SubmitScore(sOpenFeint_LBTimeID1, nSubmitTime);
			}
			
			break;
		case eScene.eLevel2:
			fTheLocalTimes[1] = nCurrentTime4Level;
			PlayerPrefs.SetFloat(sLevel2Times, nCurrentTime4Level);
			
			if( MainGame.GetDataManager.GrabOpenFeint.isInitialized() )
			{
				MainGame.GetDataManager.GrabOpenFeint.SubmitScore(sOpenFeint_LBTimeID2, nSubmitTime);
			}
			break;
		case eScene.eLevel3:
			fTheLocalTimes[2] = nCurrentTime4Level;
			PlayerPrefs.SetFloat(sLevel3Times, nCurrentTime4Level);
			
			if( MainGame.GetDataManager.GrabOpenFeint.isInitialized() )
			{
				MainGame.GetDataManager.GrabOpenFeint.SubmitScore(sOpenFeint_LBTimeID3, nSubmitTime);
			}
			break;
		case eScene.eLevel4:
			fTheLocalTimes[3] = nCurrentTime4Level;
			PlayerPrefs.SetFloat(sLevel4Times, nCurrentTime4Level);
			
			if( MainGame.GetDataManager.GrabOpenFeint.isInitialized() )
			{
				MainGame.GetDataManager.GrabOpenFeint.SubmitScore(sOpenFeint_LBTimeID4, nSubmitTime);
			}
			break;
		case eScene.eLevel5:
			fTheLocalTimes[4] = nCurrentTime4Level;
			PlayerPrefs.SetFloat(sLevel5Times, nCurrentTime4Level);
			
			if( MainGame.GetDataManager.GrabOpenFeint.isInitialized() )
			{
				MainGame.GetDataManager.GrabOpenFeint.SubmitScore(sOpenFeint_LBTimeID5, nSubmitTime);
			}
			break;
		}
	}
	
	/// <summary>
	/// Posts the string to FB if the user has entered his or her highscore for the level.
	/// </summary>
	public void PostStringToFB()
	{
		// Both parts come from the time truncated to whole seconds: 125.9 becomes 125, giving 2
		// minutes and 5 seconds.
		int	minutes = (int)nCurrentTime4Level / 60;
	    int seconds = (int)nCurrentTime4Level % 60;
		
		string sLevelName = string.Empty;
		
		// Display names for each level; a non-level scene leaves the name empty.
		switch(theCurrentScene)
		{
		case eScene.eLevel1:
			sLevelName = "Desert of Despair";
			break;
		case eScene.eLevel2:
			sLevelName = "Hotel Los Angeles";
			break;
		case eScene.eLevel3:
			sLevelName = "Where There's Smoke, There's Fire";
			break;
		case eScene.eLevel4:
			sLevelName = "Cave of Vengeance";
			break;
		case eScene.eLevel5:
			sLevelName = "The Fury of the Fox";
			break;
		}
		
		string sMinutes = " minutes and ";
		string sSeconds = " seconds, and defeated ";
		string sEnemy = " enemies!";
		
		// Zero minutes drops the minutes word here and the minutes number in the first post branch
		// below.
		if (minutes == 1)
			sMinutes = " minute and ";
		else if (minutes == 0)
			sMinutes = string.Empty;
		
		// Seconds of 0 or 1 both take the singular form.
		if( seconds == 1 || seconds == 0 )
			sSeconds = " second, and defeated ";
		
		// Kill counts below 2, including 0, take the singular word.
		if( GrabAchievement.SetEnemyKillCount < 2 )
			sEnemy = " enemy!";
		
		// Example: 59.5 seconds, 800 points and 1 kill give a post whose end reads "points in 59
		// seconds, and defeated 1 enemy!".
		if (minutes == 0)
		{
			MainGame.FBInterface.TryToPost("Zorro: SoV: Hey! I just completed " + sLevelName + ", got  " + nCurrentScore4Level + 
				    " points in " +sMinutes + seconds + sSeconds + GrabAchievement.SetEnemyKillCount +sEnemy);	
		}	
		else
		{
			// With minutes, for example 125 seconds, the text reads "2 minutes and 5 seconds, and
			// defeated".
			MainGame.FBInterface.TryToPost("Zorro: SoV: Hey! I just completed " + sLevelName + ", got  " + nCurrentScore4Level + 
				    " points in " + minutes + sMinutes + seconds + sSeconds + GrabAchievement.SetEnemyKillCount +sEnemy);	
		}	
			
	}
	
	/// <summary>
	/// Checks the current rank for level.
	/// </summary>
	/// <returns>
	/// The current rank for level.
	/// </returns>
	/// <param name='theSelectedScene'>
	/// The level to check.
	/// </param>
	public eLevelRank CheckRankForLevel(eScene theSelectedScene)
	{
		// Ranks the stored best score of the chosen level, not the current run; non-level scenes
		// return None.
		eLevelRank rLevelRank = eLevelRank.eLevelRank_None;
		
		switch(theSelectedScene)
		{
		case eScene.eLevel1:
			rLevelRank = IndentifyRank(nTheLocalScores[0]);
			break;
		case eScene.eLevel2:
			rLevelRank = IndentifyRank(nTheLocalScores[1]);
			break;
		case eScene.eLevel3:
			rLevelRank = IndentifyRank(nTheLocalScores[2]);
			break;
		case eScene.eLevel4:
			rLevelRank = IndentifyRank(nTheLocalScores[3]);
			break;
		case eScene.eLevel5:
			rLevelRank = IndentifyRank(nTheLocalScores[4]);
			break;
		}
		
		return rLevelRank;
	}
	
	/// <summary>
	/// Indentifies the rank from score.
	/// </summary>
	/// <returns>
	/// Returns a rank if the user achieved one.
	/// </returns>
	/// <param name='nScore'>
	/// The score achieved.
	/// </param>
	public eLevelRank IndentifyRank(int nScore)
	{		
		// Strict comparisons: 1001 is gold, 1000 and 501 are silver, 500 and 1 are bronze, 0 or
		// less is None.
		if(nScore > nGoldLevel)
		{
			return eLevelRank.eLevelRank_Gold;
		}
		else if (nScore > nSilverLevel)
		{
			return eLevelRank.eLevelRank_Silver;
		}
		else if (nScore > nBronzeLevel)
		{
			return eLevelRank.eLevelRank_Bronze;
		}
		
		return eLevelRank.eLevelRank_None;
	}
	
	/// <summary>
	///  Unlocks the level accordingly if the achievement is met.
	/// </summary>
	/// <returns>
	/// True for unlock and false if the level is still locked.
	/// </returns>
	/// <param name='theSceneType'>
	/// The Scene to be unlocked.
	/// </param>
	public bool UnLockLevelSelect(eScene theSceneType)
	{
		// Level N is open when nUnlockStatus is at least N; with a status of 3, levels 1 to 3
		// return true and levels 4 and 5 false. Menu scenes return false.
		bool bUnlocked = false;
		
		switch(theSceneType)
		{
		case eScene.eLevel1:
			if(nUnlockStatus > 0)
				 bUnlocked = true;
			break;
		case eScene.eLevel2:
			if(nUnlockStatus > 1)
				 bUnlocked = true;
			break;
		case eScene.eLevel3:
			if(nUnlockStatus > 2)
				 bUnlocked = true;
			break;
		case eScene.eLevel4:
			if(nUnlockStatus > 3)
				 bUnlocked = true;
			break;
		case eScene.eLevel5:
			if(nUnlockStatus > 4)
				 bUnlocked = true;
			break;
				
		}
		
		return bUnlocked;
	}
	
	/// <summary>
	/// Changes the unlock level if the achievement is met to unlock.
	/// </summary>
	public void ChangeUnLockLevel()
	{
		// Finishing level N (1 to 4) with a stored best above zero raises the unlock count to N +
		// 1 in memory and PlayerPrefs. The less-than checks stop the count from going down on a
		// replay, and level 5 has no case since nothing follows it. The check reads the stored
		// best, so SetTopScore4Level must run first for the current run to count.
		switch(theCurrentScene)
		{
		case eScene.eLevel1:
			if(nUnlockStatus < 2 && IndentifyRank(nTheLocalScores[0]) != eLevelRank.eLevelRank_None)
			{
				nUnlockStatus = 2;
				PlayerPrefs.SetInt(sLevelUnlockStatus, 2);
			}
				
			break;
		case eScene.eLevel2:
			if(nUnlockStatus < 3 && IndentifyRank(nTheLocalScores[1]) != eLevelRank.eLevelRank_None)
			{
				nUnlockStatus = 3;
				PlayerPrefs.SetInt(sLevelUnlockStatus, 3);
			}
			break;
		case eScene.eLevel3:
			if(nUnlockStatus < 4 && IndentifyRank(nTheLocalScores[2]) != eLevelRank.eLevelRank_None)
			{
				nUnlockStatus = 4;
				PlayerPrefs.SetInt(sLevelUnlockStatus, 4);
			}
			break;
		case eScene.eLevel4:
			if(nUnlockStatus < 5 && IndentifyRank(nTheLocalScores[3]) != eLevelRank.eLevelRank_None)
			{
				nUnlockStatus = 5;
				PlayerPrefs.SetInt(sLevelUnlockStatus, 5);
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Saves the poster data to player prefs.
	/// </summary>
	/// <param name='nPosterNumber4Level'>
	/// The poster index to mark as collected.
	/// </param>
	public void SavePosterDataPlayerPrefs(int nPosterNumber4Level)
	{
		// Persisting counterpart of SavePosterData: picks the level from theLevelScene, so it
		// keeps working when sScene holds another name, and writes both memory and the matching
		// PlayerPrefs key. Indexes with no case, such as 3 outside level 4, are ignored rather
		// than thrown.
		switch(GetCurrentLevelScene)
		{
		case eScene.eLevel1:
			switch(nPosterNumber4Level)
			{
			case 0:
				nthePosters[0][0] = 1;
				PlayerPrefs.SetInt(sLevel1PosterA, 1);
				break;
			case 1:
				nthePosters[0][1] = 1;
				PlayerPrefs.SetInt(sLevel1PosterB, 1);
				break;
			case 2:
				nthePosters[0][2] = 1;
				PlayerPrefs.SetInt(sLevel1PosterC, 1);
				break;
			}
			break;
		case eScene.eLevel2:
			switch(nPosterNumber4Level)
			{
			case 0:
				nthePosters[1][0] = 1;
				PlayerPrefs.SetInt(sLevel2PosterA, 1);
				break;
			case 1:
				nthePosters[1][1] = 1;
				PlayerPrefs.SetInt(sLevel2PosterB, 1);
				break;
			case 2:
				nthePosters[1][2] = 1;
				PlayerPrefs.SetInt(sLevel2PosterC, 1);
				break;	
			}
			break;
			
		case eScene.eLevel3:
			switch(nPosterNumber4Level)
			{
			case 0:
				nthePosters[2][0] = 1;
				PlayerPrefs.SetInt(sLevel3PosterA, 1);
				break;
			case 1:
				nthePosters[2][1] = 1;
				PlayerPrefs.SetInt(sLevel3PosterB, 1);
				break;
			case 2:
				nthePosters[2][2] = 1;
				PlayerPrefs.SetInt(sLevel3PosterC, 1);
				break;	
			}
			break;
			
		case eScene.eLevel4:
			switch(nPosterNumber4Level)
			{
			case 0:
				nthePosters[3][0] = 1;
				PlayerPrefs.SetInt(sLevel4PosterA, 1);
				break;
			case 1:
				nthePosters[3][1] = 1;
				PlayerPrefs.SetInt(sLevel4PosterB, 1);
				break;
			case 2:
				nthePosters[3][2] = 1;
				PlayerPrefs.SetInt(sLevel4PosterC, 1);
				break;	
			// Only level 4 has a fourth collectible.
			case 3:
				nthePosters[3][3] = 1;
				PlayerPrefs.SetInt(sLevel4PosterD, 1);
				break;	
			}
			break;
		
		case eScene.eLevel5:
			switch(nPosterNumber4Level)
			{
			case 0:
				nthePosters[4][0] = 1;
				PlayerPrefs.SetInt(sLevel5PosterA, 1);
				break;
			case 1:
				nthePosters[4][1] = 1;
				PlayerPrefs.SetInt(sLevel5PosterB, 1);
				break;
			case 2:
				nthePosters[4][2] = 1;
				PlayerPrefs.SetInt(sLevel5PosterC, 1);
				break;
			}
			break;
		}	
	}
	#endregion
	#endregion
	
	#region MonoBehavior API

	// Update is called once per frame
	public override void Update ()
	{
	
	}
	
	/// <summary>
	/// These lifecycle overrides do no work; the class acts only when other code calls its methods.
	/// </summary>
	public override void FixedUpdate ()
	{
		
	}
	
	public override void LateUpdate ()
	{
	}
	
	// Use this for initialization
	public override	void Start ()
	{
	
	}
	
	/// <summary>
	/// Nothing runs here at startup; setup happens in the constructor reached through Instance().
	/// </summary>
	public override void Awake ()
	{
	}
	
	public override void OnGUI ()
	{
	}
	#endregion
}
