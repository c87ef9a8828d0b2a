/*
 * Tracks per-run conditions and unlocks achievements through the achievement service held by the
 * data manager. Game code updates the flag properties and kill count during play. Each check
 * method tests its condition, sets bShowAchievements when the condition holds, and submits the
 * unlock only when the service reports it is initialized, so the show flag can turn true even when
 * nothing is submitted. Every check does nothing when MainGame.GetDataManager is null. ResetChecks
 * restores the constructor's state.
 */
using UnityEngine;

public class Achievements {
#region OpenFeintID
    private const int OpenFeintID_EndGame = 1050502;
    private const int OpenFeintID_Notoriety = 1050512;
    private const int OpenFeintID_Overachiever = 1050522;
    private const int OpenFeintID_TuckAndRoll = 1050532;
    private const int OpenFeintID_CaveDweller = 1050542;
    private const int OpenFeintID_RooftopVigilante = 1050552;
    private const int OpenFeintID_Vengeance = 1050562;
    private const int OpenFeintID_HealthNut = 1050572;
    private const int OpenFeintID_SevenChainCombo = 1050582;
    private const int OpenFeintID_RunningMan = 1050592;
#endregion
	
    /// <summary>
    /// Kill count needed for Vengeance: a count of 20 or more qualifies.
    /// </summary>
    private const int nTotalNumbeOfKills = 20;
    int nEnemyKillCount;
	
    bool bCombo;
    bool bRooftopVigilante;
    bool bHealthNut;
    bool bRunningMan;
    bool bCaveDweller;
	
    /// <summary>
    /// Set to true by any passing check except EndGame; only ResetChecks or a new instance clears
    /// it.
    /// </summary>
    bool bShowAchievements;
	
    public Achievements()
    {
        bCombo           = false;
        // Four flags start true, so their checks pass unless something sets the flag false first.
        // bCombo starts false and must be set true for Combo to pass.
        bRooftopVigilante = true;
        bHealthNut       = true;
        bRunningMan      = true;
        bCaveDweller     = true;
        nEnemyKillCount  = 0;
        bShowAchievements = false;
    }

    public bool SetCombo
    {
        set { bCombo = value; }
    }
    
    public bool SetRooftopVigilante
    {
        set { bRooftopVigilante = value; }
    }
    
    public bool SetHealthNut
    {
        set { bHealthNut = value; }
    }
    
    public bool SetRunningMan
    {
        set { bRunningMan = value; }
    }
    
    public bool SetCaveDweller
    {
        set { bCaveDweller = value; }
    }

    /// <summary>
    /// Despite its name this property also has a getter, so callers can read the count as well as
    /// set it.
    /// </summary>
    public int SetEnemyKillCount
    {
        get { return nEnemyKillCount; }
        set { nEnemyKillCount = value;}
    }
    
    public bool GetShowAchievements
    {
        get { return bShowAchievements; }
    }

    /// <summary>
    /// Shows a generic in-game notification with an empty second argument; it unlocks nothing by
    /// itself.
    /// </summary>
    public void NotifyAchievements()
    {
		MainGame.GetDataManager.GrabOpenFeint.InGameNotification("You got an achievement", "");
    }
    
    public void ResetChecks()
    {
        bCombo           = false;
        bRooftopVigilante = true;
        bHealthNut       = true;
        bRunningMan      = true;
        bCaveDweller     = true;
        nEnemyKillCount  = 0;
        bShowAchievements = false;
    }

#region CheckAchievementsMethods

    /// <summary>
    /// Passes only when every cell of the poster grid is non-zero, so a single 0 anywhere fails it.
    /// An empty grid passes.
    /// </summary>
    public void Notoriety()
    {
        if (MainGame.GetDataManager != null)
		{
			bool bIsSeen = true;

			int [][] m_ArrayImage = MainGame.GetDataManager.GetPosterArray;
			for(int i=0;i<m_ArrayImage.Length;++i)
			{
				for(int j=0;j<m_ArrayImage[i].Length;++j)
				{
					if(m_ArrayImage[i][j] == 0)
					{
						bIsSeen = false;	
					}
				}
			}
			if(bIsSeen)
			{
				bShowAchievements = true;
				if( MainGame.GetDataManager.GrabOpenFeint.isInitialized())
				{
					MainGame.GetDataManager.GrabOpenFeint.UnlockAchievement(OpenFeintID_Notoriety);
				}
			}
		}
	}

    /// <summary>
    /// Unlocks unconditionally and, unlike the other checks, leaves bShowAchievements unchanged.
    /// </summary>
    public void EndGame()
    {
        if (MainGame.GetDataManager !=null)
		{
			if (MainGame.GetDataManager.GrabOpenFeint.isInitialized())
			{
				Debug.Log("Submit the End Game");
				MainGame.GetDataManager.GrabOpenFeint.UnlockAchievement(OpenFeintID_EndGame);
			}	
		}
	}

    /// <summary>
    /// Every score must reach the gold level, so one score below it fails the check. An empty score
    /// array passes.
    /// </summary>
    public void Overachiever() //min score
    {
        if (MainGame.GetDataManager !=null)
		{
			bool bIsMinScore = true;
			int[] m_ArrayScore = MainGame.GetDataManager.GetScoreArray;
			for(int i=0;i<m_ArrayScore.Length;++i)
			{
				if(m_ArrayScore[i] < MainGame.GetDataManager.GetGoldLevel)
				{
					bIsMinScore = false;
				}
			}
			
			if(bIsMinScore)
			{
				bShowAchievements = true;
				if( MainGame.GetDataManager.GrabOpenFeint.isInitialized())
				{
					MainGame.GetDataManager.GrabOpenFeint.UnlockAchievement(OpenFeintID_Overachiever);
				}
			}
		}
	}
	
    public void Vengeance()
    {
        if (MainGame.GetDataManager !=null)
        {   
			if(nEnemyKillCount >= nTotalNumbeOfKills)
			{
				bShowAchievements = true;
				if( MainGame.GetDataManager.GrabOpenFeint.isInitialized())
				{
					MainGame.GetDataManager.GrabOpenFeint.UnlockAchievement(OpenFeintID_Vengeance);
				}
			}
		}
	}
	
    public void CaveDweller()
    {
        if (MainGame.GetDataManager !=null)
        {   
			if(bCaveDweller)
			{
				bShowAchievements = true;
				if( MainGame.GetDataManager.GrabOpenFeint.isInitialized())
				{
					MainGame.GetDataManager.GrabOpenFeint.UnlockAchievement(OpenFeintID_CaveDweller);
				}
			}
		}
	}

	
    /// <summary>
    /// Has no condition: any call made while a data manager exists counts as earned.
    /// </summary>
    public void TuckRoll()
    {
        if (MainGame.GetDataManager !=null)
		{
			bShowAchievements = true;
			if( MainGame.GetDataManager.GrabOpenFeint.isInitialized())
			{
				MainGame.GetDataManager.GrabOpenFeint.UnlockAchievement(OpenFeintID_TuckAndRoll);
			}
		}
	}
    
    public void RooftopVigilante()
    {
        if (MainGame.GetDataManager !=null)
		{
			if(bRooftopVigilante)
			{
				bShowAchievements = true;
				if( MainGame.GetDataManager.GrabOpenFeint.isInitialized())
				{
					MainGame.GetDataManager.GrabOpenFeint.UnlockAchievement(OpenFeintID_RooftopVigilante);
				}
			}	
		}
	}

    public void HealthNut()
    {
        if (MainGame.GetDataManager !=null)
		{
			if(bHealthNut)
			{
				bShowAchievements = true;
				if( MainGame.GetDataManager.GrabOpenFeint.isInitialized())
				{
					MainGame.GetDataManager.GrabOpenFeint.UnlockAchievement(OpenFeintID_HealthNut);
				}
			}	
		}
	}
    
    public void Combo()
    {
        if (MainGame.GetDataManager !=null)
        {   
			if(bCombo)
			{
				bShowAchievements = true;
				if( MainGame.GetDataManager.GrabOpenFeint.isInitialized())
				{
				MainGame.GetDataManager.GrabOpenFeint.UnlockAchievement(OpenFeintID_SevenChainCombo);
				}
			}	
		}
	}	
    
    public void RunningMan()
    {
        if (MainGame.GetDataManager !=null)
        {   
			if(bRunningMan)
			{
				bShowAchievements = true;
				if( MainGame.GetDataManager.GrabOpenFeint.isInitialized())
				{
					MainGame.GetDataManager.GrabOpenFeint.UnlockAchievement(OpenFeintID_RunningMan);
				}
			}	
		}
	}
#endregion
}
