/*
 * Keeps one MainGame object across scene loads, creates the shared managers, and forwards Update
 * to them every frame. The static getters return null until Start has run on this object. It also
 * starts a music bundle download once on the main menu, starts and ends the FlurryConnect session
 * on pause, resume and quit, and applies end-of-level scoring.
 */
using UnityEngine;

public class MainGame : MonoBehaviour 
{
	private static DataManager theDataManager 					= null;
	private static GameStateManager theGameStateManager 		= null;
	private static GuiManager theGuiManager 					= null;
	private static AssetBundleDownload theDownloadManager		= null;
	public static testFBinterface FBInterface;
	bool bTest = true;
	
	public static FlurryInterface FlurryConnect;
	
	//not the best place to put this but since its going to be an expansion pack just a lazy fix for now till we get more languages
	private static string sLanguage = "en";
	
	public enum eTypeofScene
	{
		eLevel = 0,
		eNotALevel
	}
	public eTypeofScene TypeOfScene = eTypeofScene.eNotALevel;
	
	public static GameStateManager GetGameStateManager
	{
		get {return theGameStateManager;}
	}
	
	public static DataManager GetDataManager
	{
		get {return theDataManager;}
	}
	
	public static GuiManager GetGuiManager
	{
		get {return theGuiManager;}
	}
	
	public static AssetBundleDownload GetDownloadManager
	{
		get {return theDownloadManager;}
	}
	
	public static bool IsSpanish()
	{
		return false;
	}
	
	
	/// <summary>
	/// Destroys every other object tagged MainGameManager, so the object whose Awake ran last is
	/// the one that survives.
	/// </summary>
	private void Awake()
	{
		DontDestroyOnLoad(this);
		
		GameObject[] pManagers = GameObject.FindGameObjectsWithTag("MainGameManager");
		
		for(int i = 0; i < pManagers.Length; i++)
		{
			if(gameObject != pManagers[i])
			{
				Destroy(pManagers[i]);
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// The managers must exist before Update calls them; GuiManager.Start is called here by
		// hand to set its movie fields.
		TestIfManagersArePresent();

		// Have to move around because of how we start the game
		theGuiManager.Start();
	}
	
	// Update is called once per frame
	void Update () 
	{
		theGameStateManager.Update();
		theDataManager.Update();
		theGuiManager.Update();
		
		// bTest limits the bundle download to the first frame on which the main menu is the
		// current scene.
		if(null != theDownloadManager &&
			DataManager.eScene.eMainMenu == theDataManager.GetCurrentLevelScene &&
			bTest)
		{
			bTest = false;
			GetDownloadManager.DownLoadAssetBundle("MusicBundle.assetbundle");
		}
		
		if(null == FlurryConnect)
		{
			FlurryConnect = new FlurryInterface();
			if(null != FlurryConnect)
			{
				FlurryConnect.StartFlurry();
			}
		}
		
	}
	
	void TestIfManagersArePresent()
	{
	
		theGameStateManager = GameStateManager.Instance();
		theDataManager = DataManager.Instance();
		theGuiManager = GuiManager.Instance();
		
		if(null == theDownloadManager)
		{
			gameObject.AddComponent<AssetBundleDownload>();
			theDownloadManager = gameObject.GetComponent<AssetBundleDownload>();
		}
	}
	
	/// <summary>
	/// Adds the collider's AIScript time and 10 points to the level totals, records a new top score
	/// if higher or top time if lower, then unlocks the level and shows the post screen.
	/// </summary>
	public static void EndLevel(Collider theObject)
	{
		InGameHud.TurnOffAllAudio();
		Resources.UnloadUnusedAssets();
		
		GetDataManager.ModifyCurrentTime4Level+=  theObject.GetComponent<AIScript>().GrabfCurrentTime;
		GetDataManager.ModifyCurrentScore4Level += 10;

		if(GetDataManager.ModifyCurrentScore4Level > GetDataManager.GetTopScore4Level())
		{
			GetDataManager.SetTopScore4Level();
		}
		
		if(GetDataManager.ModifyCurrentTime4Level < GetDataManager.GetTopTime4Level())
		{
			GetDataManager.SetTopTime4Level();
		}
		
		GetDataManager.ChangeUnLockLevel();
		
		GetGuiManager.SendMessageToInGameGUI(GuiManager.eGuiItem.ePostScreen);
	}
	
	public void OnApplicationPause(bool pause)
	{
		if(null != FlurryConnect)
		{
			if(pause)
			{
				FlurryConnect.EndFlurry();
			}
			else
			{
				FlurryConnect.StartFlurry();
			}
		}
	}
	
	public void OnApplicationQuit()
	{
		if(null != FlurryConnect)
		{
			FlurryConnect.EndFlurry();
		}
	}	
}
