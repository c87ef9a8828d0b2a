/*
 * Drives the main menu by polling its buttons each frame. LoadInAssets blocks input with an
 * overlay until the download manager reports the music bundle or a failure, and shows its progress
 * message. The cheat-code object exists only while the credits are visible. OnActiveState opens
 * the level select, the dashboard or web links, and writes the chosen difficulty to the data
 * manager.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	public UIActionBtn theStartButton;
	public UIActionBtn theFaceBook;
	public UIActionBtn theYouTube;
	public UIActionBtn theTwitter;
	public UIActionBtn theOpenFeint;
	public UIActionBtn theAldaZaLogo;
	public UIRadioBtn theEasyButton;
	public UIRadioBtn theMediumButton;
	public UIRadioBtn theHardButton;
	
	public GameObject theCredits;
	private GameObject theCheatCode;
	
	private bool bCheckOnce;
	private bool bOnce = true;
	public GameObject BlockInput;
	private TextMesh theLoadingScreenMessage;
	
	void Start ()
	{
		// This text is refreshed every frame in LoadInAssets with the download manager's message.
		theLoadingScreenMessage = BlockInput.transform.FindChild("Loading Assets").GetComponent<TextMesh>();
		
	}
	
	void Update ()
	{
		LoadInAssets();

		
		// The cheat-code object is loaded from Resources once when the credits appear and
		// destroyed when they hide. Unity's null comparison treats a destroyed object as null, so
		// it can be created again next time.
		if (theCredits.active && null == theCheatCode)
		{
			theCheatCode = ((GameObject)Instantiate(Resources.Load("CheatCode")));
		}
		else if (!theCredits.active && null != theCheatCode)
		{
			Destroy(theCheatCode);	
		}
		
		if (!bCheckOnce)
		{
			bCheckOnce = true;
		}
		
		OnActiveState();
	}
	
	private void OnActiveState()
	{
		if (theStartButton.controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			MainGame.GetDataManager.LoadLevel(DataManager.eScene.eLevelSelect);
		}
		
		// Each link and dashboard button is set back to NORMAL after it is handled so it fires
		// once per press. The start button is not reset and only requests the level select.
		if (theOpenFeint.controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			if (MainGame.GetDataManager != null && MainGame.GetDataManager.GrabOpenFeint.isInitialized())
			{
				MainGame.GetDataManager.GrabOpenFeint.OpenDashboard();
				theOpenFeint.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			else
			{
				// When the dashboard is not initialized, a notification is shown instead.
				MainGame.GetDataManager.GrabOpenFeint.InGameNotification("Wait for Open Feint Connection", string.Empty);
				theOpenFeint.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
		}
		
		if (theFaceBook.controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			MainGame.GetDataManager.GrabOpenFeint.ShowWebLink("http://www.facebook.com/Aldaza");
			theFaceBook.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		
		if (theYouTube.controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			MainGame.GetDataManager.GrabOpenFeint.ShowWebLink("http://www.youtube.com/user/aldaza");
			theYouTube.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		
		if (theTwitter.controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			MainGame.GetDataManager.GrabOpenFeint.ShowWebLink("https://twitter.com/#!/Aldaza");
			theTwitter.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		
		if (theAldaZaLogo.controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			MainGame.GetDataManager.GrabOpenFeint.ShowWebLink("http://www.aldaza.com/");
			theAldaZaLogo.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		
		// The radio buttons are checked in order and the first one set wins. The difficulty is
		// written again every frame.
		if (theEasyButton.Value)
		{
			MainGame.GetDataManager.SetTheDifficulty = DataManager.eDifficulty.eDifficulty_Easy;	
		}
		else if (theMediumButton.Value)
		{
			MainGame.GetDataManager.SetTheDifficulty = DataManager.eDifficulty.eDifficulty_Medium;	
		}
		else if (theHardButton.Value)
		{
			MainGame.GetDataManager.SetTheDifficulty = DataManager.eDifficulty.eDifficulty_Hard;	
		}
	}
	
	private void LoadInAssets()
	{
		// The bundle download is requested only once (bOnce) and only while no level is loading.
		// When the music is available and the blocker is still up, the blocker and its children
		// are hidden.
		if (!Application.isLoadingLevel)
		{
			if (null != MainGame.GetDownloadManager && null == MainGame.GetDownloadManager.GetMusicOfZorro && bOnce)
			{
				bOnce = false;
				MainGame.GetDownloadManager.DownLoadAssetBundle("MusicBundle.assetbundle");
			}
			else if (MainGame.GetDownloadManager.GetMusicOfZorro != null && BlockInput.gameObject.active)
			{			
				BlockInput.gameObject.active = false;
				BlockInput.transform.FindChild("ZorroRunning").GetChild(0).gameObject.active = false;
				BlockInput.transform.FindChild("ZorroRunning").GetChild(1).gameObject.active = false;
				BlockInput.transform.GetChild(0).gameObject.active = false;
				BlockInput.transform.GetChild(1).gameObject.active = false;
				BlockInput.transform.GetChild(2).gameObject.active = false;
			}
		}
		
		if (null != MainGame.GetDownloadManager && null != theLoadingScreenMessage)
		{
			theLoadingScreenMessage.text = MainGame.GetDownloadManager.GetMessage;
		}
		
		// A failed download also hides the blocker, so the menu becomes usable without the music.
		if (MainGame.GetDownloadManager.GetFailedStatus)
		{
			
			BlockInput.gameObject.active = false;
			BlockInput.transform.FindChild("ZorroRunning").GetChild(0).gameObject.active = false;
			BlockInput.transform.FindChild("ZorroRunning").GetChild(1).gameObject.active = false;
			BlockInput.transform.GetChild(0).gameObject.active = false;
			BlockInput.transform.GetChild(1).gameObject.active = false;
			BlockInput.transform.GetChild(2).gameObject.active = false;

		}
		
		
	}
}
