/*
 * Keeps one OpenFeint controller alive across scenes, starts the service on devices and draws a
 * grid of test buttons. The buttons exercise dashboards, leaderboards, notifications, score
 * submission and achievement queries. Awake enforces the single instance, Start builds the shared
 * facade and calls Init, and the static helpers reuse that facade, so they depend on Start having
 * run. Results from the Android side come back as AndroidJavaObject handles, which are read by
 * Java method and field name.
 */
using UnityEngine;

public class OpenFeintController : MonoBehaviour 
{
	private const string appName	= "Zorro: Shadow of Vengeance";
	private const string key		= "YOUR_OPENFEINT_KEY";
	private const string secret		= "YOUR_OPENFEINT_SECRET";
	private const string id			= "YOUR_OPENFEINT_APP_ID";
	
	
	/// <summary>
	/// This field is static so the static helpers can reach it, and it stays null until an
	/// instance's Start runs.
	/// </summary>
	private static OpenFeintFacade openFeint;
	private static OpenFeintController instance;
	

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad (this);
		}
		else
		{
			// Any later copy removes its whole game object, leaving the first instance in charge.
			Destroy(gameObject);
		}
	}

	
	void Start () 
	{	
		openFeint = new OpenFeintFacade();
		Init ();
	}
	
	void OnGUI()
	{
		// While GUI is enabled the label reads Initialize OpenFeint. With GUI disabled it shows
		// logged in, initializing, or missing login data.
		if( GUI.Button( new Rect(10, 10, 300, 80), (!GUI.enabled)? (openFeint.isUserLoggedIn())? "OpenFeint Initialized" : (openFeint.isInitialized())? "Initializing..." : "Error: Provide OpenFeint login data" : "Initialize OpenFeint"))
		{
				openFeint.Init( appName, key, secret, id, 1);
		}
		
		if( GUI.Button( new Rect(10, 110, 300, 80), "Open OpenFeint Dashboard" ) )
		{
				openFeint.OpenDashboard();
		}
		
		if( GUI.Button( new Rect(10, 210, 300, 80), "In Game Notification" ) )
		{
				openFeint.InGameNotification( "Notification", string.Empty );
		}
		
		if( GUI.Button( new Rect(410, 10, 300, 80), "Open OpenFeint Leaderboard" ) )
		{
				openFeint.LaunchDashboardWithLeaderboardID( "696166" );
		}
		
		if( GUI.Button( new Rect(410, 110, 300, 80), "Open OpenFeint Leaderboards" ) )
		{
				openFeint.LaunchLeaderboards();
		}
		
		if( GUI.Button( new Rect(410, 210, 300, 80), "Open OpenFeint Achievements" ) )
		{
				openFeint.LaunchAchievements();
		}
		
		if( GUI.Button( new Rect(410, 310, 300, 80), "Submit Score" ) )
		{
				// Next(1, 1000) excludes its upper bound, so test scores run from 1 to 999.
				System.Random rnd = new System.Random();
				openFeint.SubmitScore( "793866", rnd.Next(1, 1000) );
		}
		
		if( GUI.Button( new Rect(10, 310, 300, 80), "GetHighScores" ) )
		{
				AndroidJavaObject list = openFeint.GetHighScoresFromLeaderBoardId("793866");
			
			    if (list != null)
				{
					// Calls the Java list's size and get methods and reads only the score field of
					// the first entry.
					int count = list.Call<int>("size");
			        if (count > 0)
					{
			            AndroidJavaObject first = list.Call<AndroidJavaObject>("get", 0);
			            long score = first.Get<long>("score");
			            openFeint.InGameNotification( "Highest score:" + score, string.Empty );
					}
				}
		}
		
		if( GUI.Button( new Rect(10, 410, 300, 80), "GetAchivementById" ) )
		{
			AndroidJavaObject achievmentObject = openFeint.GetAchivementById("915212");
			
			if (achievmentObject != null)
			{
		        string title = achievmentObject.Get<string>("title");
		        bool unlocked = achievmentObject.Get<bool>("isUnlocked");
		        openFeint.InGameNotification( "Achivement " + title + " is " + (unlocked ? "unlocked" : "locked"), string.Empty );
			}
		}
		
		if( GUI.Button( new Rect(410, 410, 300, 80), "GetAchivements" ) )
		{
			AndroidJavaObject achivments = openFeint.GetAchivements();
			
			if (achivments != null)
			{
				int achievmentCount = achivments.Call<int>("size");
				int countLocked = 0;
				int countUnlocked = 0;
				
				// Each achievement's isUnlocked field sends it into one of the two totals.
				for (int i = 0; i < achievmentCount; i++)
				{
				    AndroidJavaObject achievmentObject = achivments.Call<AndroidJavaObject>("get", i);
		        	bool unlocked = achievmentObject.Get<bool>("isUnlocked");
					if (unlocked)
				    {
				    	countUnlocked++;
				    }
					else
					{
						countLocked++;
					}
				}
				
				openFeint.InGameNotification( "You have " + countLocked + " locked and " + countUnlocked + " unlocked achivements", string.Empty );
			}
		}
	}

	public static void Init()
	{
		if (!Application.isEditor)		
		{
			// Skips the call when the service is already logged in or initializing, so repeated
			// Init calls do not start it twice.
			if (!openFeint.isUserLoggedIn() && !openFeint.isInitialized())
			{
				Debug.Log("---- INIT OpenFeint ----");
				openFeint.Init( appName, key, secret, id, 1);
			}
		}
		
	}
	
	public static void ReportScore(int score, string leaderboard)
	{
		// Scores are dropped in the editor and whenever no user is logged in.
		if (!Application.isEditor && openFeint.isUserLoggedIn())
		{
			openFeint.SubmitScore( leaderboard, score);
		}
	}
	
	public static void ViewDashboard()
	{
		if (!Application.isEditor)
		{
			openFeint.OpenDashboard();
		}
	}
}
