/*
 * Runs a gallery that steps through unlockable art with back and forward buttons. Start builds an
 * unlock table from level ranks. Slots 0 to 4 unlock with a bronze, silver or gold rank on levels
 * 1 to 5, and slots 5 to 8 unlock only with gold on levels 1 to 4. The last texture in theArt
 * stands in for any locked slot, and the table holds one entry fewer than theArt. Update polls the
 * buttons every frame, moves the counter and redraws through SetupArt.
 */
using UnityEngine;

/// <summary>
/// Art unlock.
/// </summary>
public class ArtUnlock : MonoBehaviour
{
	//----------------
	//Array of Item Group
	public Texture[] 	theArt;
	
	//----------------
	//Reference of Item Button
	public UIActionBtn 	theBack;
	public UIActionBtn 	theFoward;
	
	//----------------
	//Description variable to store
	public string[] 	theArtUnlockDescription;
	
	
	//----------------
	//Reference Text For Description
	public TextMesh 	theTextMesh4Description;
	
		//----------------
		//Bools to hold Unlock State
		private bool[] theUnLockStates;
		/// <summary>
		/// theArt.Length minus one: the number of browsable slots, and also the index of the
		/// locked-slot texture.
		/// </summary>
		private int nSizeforDescription;
		private int nCounter4Art;
	
	//------------------------------
	void 	Start ()
	{
		nCounter4Art      = 0;
		nSizeforDescription = theArt.Length-1;
		// For example, 10 textures give 9 slots (0 to 8), with theArt[9] as the locked image.
		theUnLockStates    = new bool[nSizeforDescription];
		for(int i=0; i<theUnLockStates.Length; ++i)
		{
			theUnLockStates[i] = false;
		}
			
		// Without a data manager every slot stays locked.
		if(MainGame.GetDataManager !=null)
		{	
			//Unlock for Texture
			if(MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel1) == DataManager.eLevelRank.eLevelRank_Bronze ||
				MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel1) == DataManager.eLevelRank.eLevelRank_Silver ||
				MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel1) == DataManager.eLevelRank.eLevelRank_Gold)
			{
				theUnLockStates[0]= true;
			}
			if(MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel2)==DataManager.eLevelRank.eLevelRank_Bronze ||
				MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel2)==DataManager.eLevelRank.eLevelRank_Silver ||
				MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel2)==DataManager.eLevelRank.eLevelRank_Gold)
			{
				theUnLockStates[1] = true;
			}
			if(MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel3)==DataManager.eLevelRank.eLevelRank_Bronze ||
				MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel3)==DataManager.eLevelRank.eLevelRank_Silver ||
				MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel3)==DataManager.eLevelRank.eLevelRank_Gold)
			{
				theUnLockStates[2] = true;
			}
			if(MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel4)==DataManager.eLevelRank.eLevelRank_Bronze ||
				MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel4)==DataManager.eLevelRank.eLevelRank_Silver ||
				MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel4)==DataManager.eLevelRank.eLevelRank_Gold)
			{
				theUnLockStates[3] = true;
			}
			if(MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel5)==DataManager.eLevelRank.eLevelRank_Bronze ||
				MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel5)==DataManager.eLevelRank.eLevelRank_Silver ||
				MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel5)==DataManager.eLevelRank.eLevelRank_Gold)
			{
				theUnLockStates[4] = true;
			}
		
			//Unlock for Description
			if(MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel1)==DataManager.eLevelRank.eLevelRank_Gold)
			{
				theUnLockStates[5] = true;
			}
			if(MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel2)==DataManager.eLevelRank.eLevelRank_Gold)
			{
				theUnLockStates[6] = true;
			}
			if(MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel3)==DataManager.eLevelRank.eLevelRank_Gold)
			{
				theUnLockStates[7] = true;
			}
			if(MainGame.GetDataManager.CheckRankForLevel(DataManager.eScene.eLevel4)==DataManager.eLevelRank.eLevelRank_Gold)
			{
				theUnLockStates[8] = true;
			}
		}
		
		//set the first button as none
		theBack.gameObject.active = false;
		
		//setup default art
		SetupArt();
	}
	
	void Update ()
	{
		OnActiveState();
	}
	
	/// <summary>
	/// Buttons hide at the ends: at slot 0 only forward shows, and at the last slot only back
	/// shows. The last-slot test uses nSizeforDescription-1, which is slot 8 when there are 9
	/// slots.
	/// </summary>
	void OnActiveState()
	{
		//Activate button states
		if(nCounter4Art <= 0)
		{
			theFoward.gameObject.active = true;
	 		theBack.gameObject.active = false;
		}
		else if(nCounter4Art >= nSizeforDescription-1)
		{
			 theFoward.gameObject.active = false;
		 	 theBack.gameObject.active = true;   
		}
		else
		{
			theFoward.gameObject.active = true;
		    theBack.gameObject.active = true;
		}
		
		if(theBack.controlState == UIButton.CONTROL_STATE.ACTIVE)
			{
			 // Decrements, then clamps: from 0 the counter would reach -1 and is pulled back to 0.
			 if(0<=nCounter4Art)
			 {
			 	nCounter4Art--;
			 	if(nCounter4Art <= 0)
				{
					nCounter4Art =0;
				}
			 }
			 SetupArt();
			 // Setting the button back to NORMAL consumes the press. Without it, the counter would
			 // keep moving every frame while the state stays ACTIVE.
			 theBack.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
		if(theFoward.controlState == UIButton.CONTROL_STATE.ACTIVE)
			{
			 // Increments, then clamps at the last slot. With 9 slots, a press at 8 goes to 9 and
			 // is pulled back to 8.
			 if(nSizeforDescription > nCounter4Art)
			 {
			 	nCounter4Art++;
			 	if(nSizeforDescription -1<=nCounter4Art)
				{
					nCounter4Art = nSizeforDescription-1;
				}
			 }
			 SetupArt();
			 theFoward.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
	}
	
	/// <summary>
	/// An unlocked slot shows its own texture with no text. A locked slot shows that slot's hint
	/// over the locked-slot texture, so theArtUnlockDescription needs an entry for every slot.
	/// </summary>
	void SetupArt()
	{
		if(theUnLockStates[nCounter4Art])
		{
			theTextMesh4Description.text = "";
			renderer.material.mainTexture = theArt[nCounter4Art];
		}
		else
		{
		theTextMesh4Description.text = theArtUnlockDescription[nCounter4Art];
		renderer.material.mainTexture = theArt[nSizeforDescription];
		}
	}
}
