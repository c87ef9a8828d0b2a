/*
 * Watches for a fixed five-stroke swipe sequence from a TouchControl: up, down-left, up, down, up.
 * Five Z key releases also work, one step per frame. On completion it plays a pickup sound and
 * sets the data manager's unlock status to 5. Start arms detection at once, and Update moves
 * theCurrentSlashMarkState forward one step per matching input. A touch zone other than NONE that
 * doesn't fit the current step sends it back to the first step. Completion switches to
 * NotSlashing, after which Update does nothing, so the unlock happens once per component lifetime.
 */
using UnityEngine;

public class CheatCode : MonoBehaviour 
{
	#region Enum
	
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
		eZState_FourthSlash,
		eZState_FifthSlash,
		
	}
	#endregion
	

	TouchControl theTouch;
	AudioClip theAudioClip;
	private eZSlashState theCurrentSlashState = eZSlashState.eZSlashState_NotSlashing;
	
	/// <summary>
	/// Starts at eZState_FirstSlash, the enum's default value, so Start needs no setup for it.
	/// </summary>
	private eZState theCurrentSlashMarkState;
	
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
		
		// An AudioSource added here gets the loaded clip with playOnAwake off; an existing source
		// keeps whatever clip it already has.
		if( !audio )
		{
			AudioSource theSource = gameObject.AddComponent<AudioSource>();
			theSource.playOnAwake = false;
			theSource.clip = theAudioClip;
		}
		theCurrentSlashState = eZSlashState.eZSlashState_Slashing;
		theTouch = new TouchControl(100, 100, .7f);
	}

	void Update () 
	{
		if(theCurrentSlashState == eZSlashState.eZSlashState_Slashing)
		{
			theTouch.UpdateSwipeState();
			
			if((theTouch.GetTouchZone == eTouchZone.UP || Input.GetKeyUp(KeyCode.Z))
				&& theCurrentSlashMarkState == eZState.eZState_FirstSlash)
			{
				theCurrentSlashMarkState = eZState.eZState_SecondSlash;
			}
			else if((theTouch.GetTouchZone == eTouchZone.DOWN_LEFT || Input.GetKeyUp(KeyCode.Z))
				&& theCurrentSlashMarkState == eZState.eZState_SecondSlash)
			{
				theCurrentSlashMarkState = eZState.eZState_ThirdSlash;
			}
			else if((theTouch.GetTouchZone == eTouchZone.UP || Input.GetKeyUp(KeyCode.Z))
				&& theCurrentSlashMarkState == eZState.eZState_ThirdSlash)
			{
				theCurrentSlashMarkState = eZState.eZState_FourthSlash;
			}
			else if((theTouch.GetTouchZone == eTouchZone.DOWN || Input.GetKeyUp(KeyCode.Z))
				&& theCurrentSlashMarkState == eZState.eZState_FourthSlash)
			{
				theCurrentSlashMarkState = eZState.eZState_FifthSlash;
			}
			else if((theTouch.GetTouchZone == eTouchZone.UP || Input.GetKeyUp(KeyCode.Z))
				&& theCurrentSlashMarkState == eZState.eZState_FifthSlash)
			{
				theCurrentSlashState = eZSlashState.eZSlashState_NotSlashing;
				if( null != audio )
				{		
					audio.Play();
				}

				if( MainGame.GetDataManager != null)
				{
					MainGame.GetDataManager.SetUnlockStatus = 5;
				}
			}
			else if(theTouch.GetTouchZone != eTouchZone.NONE)
			{
				// Reached when the zone matches no branch for the current step; frames reporting
				// NONE leave progress untouched.
				theCurrentSlashMarkState = eZState.eZState_FirstSlash;
			}
		}
	}
	
}
