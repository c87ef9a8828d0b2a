/*
 * Holds the current game mode and game state as bit flags behind a single lazily created instance
 * returned by Instance. Set replaces all flags, Add ORs in more, Toggle flips bits with XOR, and
 * the Is methods report whether any of the given bits are set.
 */
using UnityEngine;

public class GameStateManager : BaseMonoBehaviours 
{
	
	/// <summary>
	/// Each mode is its own bit so several can be active together; eNone is zero.
	/// </summary>
	public enum eGameModes
	{
		eNone			= 0,
		eMainMenu    	= (1 << 0),
		eLevelSelect	= (1 << 1),
		eLeaderBoard	= (1 << 2),
		eLevel       	= (1 << 3)
		
	};
	
	public enum eGameStates
	{
		eNormal			= 0,
		eLevelSelect	= (1 << 0),
		eSneak       	= (1 << 1),
		eGunMode     	= (1 << 2)
	};

	private static GameStateManager theInstance = null;
	
	
	public static GameStateManager Instance()
	{
		if(theInstance == null)
		{   
			theInstance = new GameStateManager();
		}
		return theInstance;
	}
	
	public override void Update()
	{
	
	}

	public override void FixedUpdate()
	{
	
	}

	public override void LateUpdate()
	{
	
	}

	public override void Start()
	{
	
	}

	public override void Awake()
	{
	
	}
	
	public override void OnGUI()
	{
	
	}
	
	
	public void SetGameMode(eGameModes theMode)
	{
		eCurrentGameMode = theMode;
		
	}
	public void SetGameState(eGameStates theState)
	{
		 eCurrentGameState = theState;	
	}


	public eGameModes GetGameMode()
	{
		return eCurrentGameMode;
	}
	
	public eGameStates GetGameState()
	{
		return eCurrentGameState;
	}
	
	public void AddAdditionalGameMode(eGameModes theAdd)
	{
		eCurrentGameMode |= theAdd;
	}
	public void AddAdditionalGameState(eGameStates theAdd)
	{
		eCurrentGameState |= theAdd;
	}
	
	/// <summary>
	/// Returns true if any bit of theCheck is set, so checking eNone always returns false.
	/// </summary>
	public bool IsGameModeActive(eGameModes theCheck)
	{
		bool found = false;
			
		if((eCurrentGameMode & theCheck) == 0)
		{
			found = false;
		}
		
		else
		{
			found = true;	
		}
		return found;
	}
	
	
	public bool IsGameStateActive(eGameStates theCheck)
	{
		bool found = false;
		
		if ((eCurrentGameState & theCheck) == 0)
		{
			found = false;	
		}
		else
		{
			found = true;	
		}
		return found;
	}
	
	/// <summary>
	/// XOR flips only the given bits; toggling the same value twice restores the flags.
	/// </summary>
	public void ToggleGameModeOnOff(eGameModes eNewModeToToggle)
	{
		eCurrentGameMode ^= eNewModeToToggle;
	}
	
	public void ToggleGameStateOnOff(eGameStates eNewStateToToggle)
	{
		eCurrentGameState ^= eNewStateToToggle;
	}
	
	
	
	
	
	/// <summary>
	/// Both fields start at zero, eNone and eNormal, until set.
	/// </summary>
	eGameModes		eCurrentGameMode;
	eGameStates		eCurrentGameState;
	
	protected GameStateManager()
	{
	
	}

}
