/*
 * Ends a level or a level segment when the player enters this trigger. OnTriggerEnter may first
 * play a cut-scene movie once. For a level end, EndLevel records time and score, updates top
 * records, unlocks progress and shows the post screen. For a segment end, the trigger stores the
 * next segment's name in the data manager, fades the HUD and stops the player. It then loads the
 * loading scene after two seconds. ClearLevel runs on both paths to stop audio and unload unused
 * assets.
 */
using UnityEngine;
using System.Collections;

public class EndLevelTrigger : MonoBehaviour 
{
	public enum ePartInLevel
	{
		ePartInLevel_eEndLevel,
		ePartInLevel_eEndSegment4Level
	}
	
	private bool bMoviePlayed;
	public ePartInLevel LevelTriggerType;
	public string sNextSegmentToLoad = string.Empty;
	
	// Use this for initialization
	void Start () 
	{
		bMoviePlayed = false;	
	}
	
	public void ClearLevel()
	{
		InGameHud.TurnOffAllAudio();
		Resources.UnloadUnusedAssets();
	}
	
	void OnTriggerEnter(Collider theObject)
	{
		
		bool bClear = true;
		
		// In Level 4-2 the first entry of any collider, not only the player, sets bMoviePlayed
		// without playing anything; bClear turns false, so the movie block below is skipped for
		// this call.
		if ( !bMoviePlayed 
				&& MainGame.GetDataManager != null 
				&& MainGame.GetDataManager.GetCurrentSceneName == "Level 4-2" )
		{
			bClear = false;
			
			bMoviePlayed = true;
			Debug.Log( "Skipping End Movie" );
		}
		if ( !bMoviePlayed 
			&& MainGame.GetDataManager != null 
			&& bClear
			&& theObject.tag == "Player" )
		{
			string path = string.Empty;
			if( MainGame.GetDataManager.GetCurrentSceneName == "Level 2-2" )
			{
				path = "NonLanguage/Zorro_Sneak.m4v";	
			}
			else if( MainGame.GetDataManager.GetCurrentSceneName == "Level 4-2" )
			{
				path = "NonLanguage/Lvl04_end_exitCave.m4v";
			}
			
			if( string.Empty != path )
			{
				iPhoneUtils.PlayMovie( path, Color.black, iPhoneMovieControlMode.CancelOnTouch );
				bMoviePlayed = true;
			}
		}
		
		if ( theObject.tag == "Player" )
		{
			if( LevelTriggerType == ePartInLevel.ePartInLevel_eEndLevel )
			{
				ClearLevel();
				EndLevel( theObject );
			}
			else
			{
				if( MainGame.GetDataManager != null )
				{
					MainGame.GetDataManager.ModifyCurrentTime4Level += theObject.GetComponent<AIScript>().GrabfCurrentTime;
				}
				
				// stop the GO
				GameObject theInGameHud = GameObject.Find( "InGameHudCamera" );
				if( theInGameHud )
				{
					theInGameHud.GetComponent<InGameHud>().SetFadeOutLevel = true;
				}
				
				AIScript theAI = GameObject.FindGameObjectWithTag( "Player" ).GetComponent<AIScript>();
				if( theAI )
				{
					theAI.SetMovementDirection( MOVEDIR.STOP_DIRECTION );
				}
				// Replaced before the two-second wait starts, so during the fade the data manager
				// already reports the next segment as the current scene name.
				if( MainGame.GetDataManager != null )
					MainGame.GetDataManager.GetCurrentSceneName = sNextSegmentToLoad;
				
				ClearLevel();
				
				// Start Load
				StartCoroutine( LoadLevelDelay( 2f ) );
			}
		}
	}
	
	public void EndLevel( Collider theObject )
	{
		MainGame.GetDataManager.ModifyCurrentTime4Level += theObject.GetComponent<AIScript>().GrabfCurrentTime;
		MainGame.GetDataManager.ModifyCurrentScore4Level += 10;
		
		/// Check for TopScores
		if( MainGame.GetDataManager.ModifyCurrentScore4Level > MainGame.GetDataManager.GetTopScore4Level() )
		{
			// new Top Score
			MainGame.GetDataManager.SetTopScore4Level();
		}
		
		// Time uses less-than, so a shorter total counts as a new record, the opposite of the
		// score check above.
		if( MainGame.GetDataManager.ModifyCurrentTime4Level < MainGame.GetDataManager.GetTopTime4Level() )
		{
			// new Top Time
			MainGame.GetDataManager.SetTopTime4Level();
		}
		
		MainGame.GetDataManager.ChangeUnLockLevel();
		MainGame.GetGuiManager.SendMessageToInGameGUI( GuiManager.eGuiItem.ePostScreen );	
	}
	
	
	IEnumerator LoadLevelDelay( float fTimeDelay )
	{
		// WaitForSeconds counts scaled time, so this delay stretches or stalls with
		// Time.timeScale.
		yield return new WaitForSeconds( fTimeDelay );
		
		Application.LoadLevel( "LoadScreen" ); // Go to loading screen ( or level )
		
	}
}
