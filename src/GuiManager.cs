using UnityEngine;

public class GuiManager : BaseMonoBehaviours 
{
	
	const float INIT_MOVIE_WAIT_TIME = 0.0f;
	
	
	private static GuiManager theInstance = null;
	bool bMoviePlayed;
	bool bPlayMovie;
	float fMovieWaitTimeLeft;
	
	
	public enum eGuiItem
	{
		eHealthBar,
		eAmmo,
		ePoster,
		ePostScreen,
		eWantedPosterOn,
		eWantedPosterOff,
		eWantedPosterBGOff
		
	}
	
	public enum eMoveTo
	{
		eMoveTo_Left,
		eMoveto_Right,
	};
	
	
	
	
	
	public static GuiManager Instance()
	{
		if(theInstance == null)
		{   
			theInstance = new GuiManager();
		}
		return theInstance;
	}
	
	public override void Update()
	{
		LoadOverLayedGui();
	}

	public override void FixedUpdate()
	{
	
	}

	public override void LateUpdate()
	{
	
	}

	public override void Start()
	{
		bMoviePlayed = false;
		bPlayMovie = false;
		fMovieWaitTimeLeft = INIT_MOVIE_WAIT_TIME;
	}

	public override void Awake()
	{
	}
	
	public override void OnGUI()
	{
	}
	
	private void LoadOverLayedGui()
	{
		if(null != GameObject.FindGameObjectWithTag("MainGameManager"))
		{
			GameObject pMainGame = GameObject.FindGameObjectWithTag("MainGameManager");
			
			MainGame.eTypeofScene scene = pMainGame.transform.GetComponent<MainGame>().TypeOfScene;
			
			if(MainGame.eTypeofScene.eLevel == scene && null == GameObject.Find("InGameHudCamera"))
			{
				HandleMoviePlaying();
				Application.LoadLevelAdditive("InGameHud");
			}
		}
	}
	
	
	private void HandleMoviePlaying()
	{
		if(!bMoviePlayed && null != MainGame.GetDataManager)
		{
			GameObject[] managers = GameObject.FindGameObjectsWithTag("MainGameManager");
			
			if(1 == managers.Length)
			{
				fMovieWaitTimeLeft -= Time.deltaTime;
				if(0.0f >= fMovieWaitTimeLeft)
				{
					bPlayMovie = true;
				}
			}
			
			string sLevelName = MainGame.GetDataManager.GetCurrentSceneName;
			if(sLevelName == "Level 4-1" || sLevelName == "Level 5-1")
			{
				#region Skip Movie
				fMovieWaitTimeLeft = INIT_MOVIE_WAIT_TIME;
				bPlayMovie = false;
				bMoviePlayed = true;
				Debug.Log("Skipping Movie: " + sLevelName);
				#endregion
			}
			
			
			if(bPlayMovie)
			{
				
				string sMovieToPlay = string.Empty;
			
				if(MainGame.GetDataManager.GetCurrentSceneName == "Level 1-1")
				{
					sMovieToPlay = "English/ZorroIntro.m4v";
				}
				else if(MainGame.GetDataManager.GetCurrentSceneName == "Level 2-1")
				{
					sMovieToPlay = "English/Lvl02_intro_laHotel.m4v";
				}
				else if(MainGame.GetDataManager.GetCurrentSceneName == "Level 3-1")
				{
					sMovieToPlay = "English/Lvl03_intro_burningVilla.m4v";
				}
				else if(MainGame.GetDataManager.GetCurrentSceneName == "Level 4-1")
				{
					sMovieToPlay = "English/Lvl04_intro_enterCave.m4v";
				}
				else if(MainGame.GetDataManager.GetCurrentSceneName == "Level 5-1")
				{
					sMovieToPlay = "English/Lvl05_intro_atCliff.m4v";
				}
			
				if(string.Empty != sMovieToPlay)
				{
					iPhoneUtils.PlayMovie(sMovieToPlay, Color.black, iPhoneMovieControlMode.CancelOnTouch);
					bMoviePlayed = true;
				}
				bPlayMovie = false;
			}
		}
	}
	
	
	public void SendMessageToInGameGUI(eGuiItem theItemType)
	{
		GameObject pHudCamera = GameObject.Find("InGameHudCamera");
		
		InGameHud hud = pHudCamera ? pHudCamera.GetComponent<InGameHud>() : null;
		
		if(hud)
		{
			switch(theItemType)
			{
				case eGuiItem.eHealthBar:
				{
					break;
				}
				case eGuiItem.eAmmo:
				{
					hud.UpdateAmmoGUI();
					break;
				}
				case eGuiItem.ePoster:
				{
					hud.UpdatePosterGUI();
					break;
				}
				case eGuiItem.ePostScreen:
				{
					hud.PostScreenGUI();
					break;
				}
				case eGuiItem.eWantedPosterOff:
				{
					hud.WantedPosterOnOff(false);
					break;
				}
				case eGuiItem.eWantedPosterOn:
				{
					hud.WantedPosterOnOff(true);
					break;
				}
				
				case eGuiItem.eWantedPosterBGOff:
				{
					hud.WantedPosterBGOff();
					break;
				}
			}
		}
		else 
		{
			Debug.LogWarning("No InGameHud Present");
		}		
	}
	
	
	public static void UpdateScreenPositioniPhone(Transform theMovement, eMoveTo theDirection)
	{
		#if UNITY_IPHONE
		if(eMoveTo.eMoveTo_Left == theDirection)
		{
			theMovement.Translate(4f,0f,0f);
		}
		else if(eMoveTo.eMoveto_Right == theDirection)
		{
			theMovement.Translate(-4f,0f,0f);	
		}
		#endif
	}
	
	
	
	
	
	protected GuiManager()
	{
	
	}

}
