/*
 * Runs a wanted-poster pickup. When the player enters, OnTriggerEnter freezes time and stops the
 * player. It also disables the pause button and the player's touch control, shows the poster GUI
 * and silences all audio except the music controller. Update then feeds TheSwipe each frame until
 * it reports the gesture finished or U is released. After that, time resumes, the pickup sound
 * plays, 300 points are added and the poster is saved. DestroyThePoster restores controls and GUI
 * 0.3 s later and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class PosterScript : MonoBehaviour 
{
	public int nPosterNumber;
	
	TheSwipe theSwipe;
	UIButton thePauseButton;
	Collider thePlayer;
	AudioClip theAudioClip;
	
	public enum eZSlashState
	{
		eZSlashState_Slashing,
		eZSlashState_NotSlashing,
	}
	
	public enum eZState
	{
		eZState_FirstSlash,
		eZState_SecondSlash,
		eZState_ThirdSlash,
	}

	private eZSlashState theCurrentSlashState = eZSlashState.eZSlashState_NotSlashing;

	public eZSlashState GrabSlashState
	{
		get
		{
			return theCurrentSlashState;
		}
	}
		
	void Start () 
	{	
		theAudioClip = new AudioClip();
		theAudioClip = (AudioClip)Resources.Load("AudioClips/PosterSlashes/Pickup_WantedPoster");
		
		if( !audio )
		{
			AudioSource theSource = gameObject.AddComponent<AudioSource>();
			theSource.playOnAwake = false;
			theSource.clip = theAudioClip;
		}
		theSwipe = new TheSwipe();
	}
	

	void Update () 
	{
		// Update still runs while Time.timeScale is 0, which lets the swipe be read during the
		// freeze.
		if(theCurrentSlashState == eZSlashState.eZSlashState_Slashing)
		{
			theSwipe.UpdateSwipe();
			if(theSwipe.GetZFinished || Input.GetKeyUp(KeyCode.U))
			{						
				if( thePlayer )
				{
					MainGame.GetGuiManager.SendMessageToInGameGUI( GuiManager.eGuiItem.eWantedPosterBGOff );
					// Time must run again before the coroutine starts, because WaitForSeconds
					// counts scaled time and would not finish at timeScale 0.
					Time.timeScale = 1;
					audio.Play();
					theCurrentSlashState = eZSlashState.eZSlashState_NotSlashing;
					AIScript theCharScript = thePlayer.gameObject.GetComponent<AIScript>();
					if( theCharScript )
					{
						theCharScript.SetMovementDirection( MOVEDIR.STOP_DIRECTION );
						theCharScript.PlayAnim( "Idle_P_" );
					}
					else
					{
						Debug.LogWarning( "Player AI not found" );	
					}
					thePauseButton.SetControlState( UIButton.CONTROL_STATE.NORMAL );
				}
				
				if (MainGame.GetDataManager != null)
				{
					MainGame.GetDataManager.ModifyCurrentScore4Level += 300;
					MainGame.GetDataManager.SavePosterDataPlayerPrefs( nPosterNumber );
				}
				
				// Leaving Slashing above stops this block from repeating while the coroutine
				// waits.
				StartCoroutine( DestroyThePoster() );
			}
		}
	}
	
	void OnTriggerEnter( Collider theObject )
	{
		if( theObject.tag == "Player" )
		{
			thePlayer = theObject;
			GameObject theButton = GameObject.Find("PauseButton");
			thePauseButton = theButton.GetComponent<UIButton>();
			theCurrentSlashState = eZSlashState.eZSlashState_Slashing;
			if( thePlayer && thePauseButton)
			{
				thePlayer.GetComponent<CharacterScript>().SetMovementDirection(MOVEDIR.STOP_DIRECTION);
				thePlayer.GetComponent<CharacterScript>().PlayAnim("Idle_P_");
				thePlayer.GetComponent<CharacterScript>().InitInputPause( 0, null );
				Time.timeScale = 0;
				thePauseButton.SetControlState( UIButton.CONTROL_STATE.DISABLED );
				thePlayer.transform.FindChild ("Touch Control").gameObject.active = false;
				MainGame.GetGuiManager.SendMessageToInGameGUI( GuiManager.eGuiItem.eWantedPosterOn );
				string[] theMusicController = { "MusicController" };
				InGameHud.SelectiveTurnOffAllAudio( theMusicController );
			}
		}
	}
	
	IEnumerator DestroyThePoster()
	{
		yield return new WaitForSeconds( 0.3f );
		// Pairs with the InitInputPause call made on entry.
		thePlayer.GetComponent<CharacterScript>().UnPause();
		thePlayer.transform.FindChild ("Touch Control").gameObject.active = true;	// Reactivate it
		MainGame.GetGuiManager.SendMessageToInGameGUI( GuiManager.eGuiItem.eWantedPosterOff );
		if (MainGame.GetDataManager != null)
		{
			MainGame.GetDataManager.SavePosterData( nPosterNumber );
		}
		else
		{
			Debug.LogWarning("Data manager not present in the scene");
		}
		if( MainGame.GetGuiManager != null )
		{
			MainGame.GetGuiManager.SendMessageToInGameGUI( GuiManager.eGuiItem.ePoster );
		}
		else
		{
			Debug.LogWarning("Gui manager not present in the scene");	
		}
		Destroy( gameObject );
	}
	
	/// <summary>
	/// Lets other code run the same entry logic with a collider it supplies, without a physics
	/// trigger event.
	/// </summary>
	public void TriggerOnTriggerEnter( Collider theObject )
	{
		OnTriggerEnter(theObject);	
	}
}
