/*
 * Runs a level-select map in which the child level markers act as buttons and the camera pans
 * between them or zooms out to an overview. Start asks the data manager which levels are unlocked,
 * centres the camera on the current level and fills in the name, poster text and rank coins.
 * Update polls the buttons and either loads the pressed level or starts a pan, keeping every
 * marker disabled until the camera arrives. FixedUpdate runs the zoom state machine from flags
 * that OnActiveButton latches, and LevelSelectAnim reads the pan flags to animate its sprite.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour
{
	private LevelSelectMarker[] theLevels;
	private GameObject theCamera;
	/// <summary>
	/// Orthographic size at which zooming out stops; a zoom-out can only begin while the size is at
	/// or below it.
	/// </summary>
	private float fZoomOutValue = 38.0f;
	/// <summary>
	/// Replaced in Start by the camera's actual orthographic size, so zooming in always returns to
	/// the size the scene camera started with.
	/// </summary>
	private float fZoomInValue = 16.0f;
	public GameObject theCoinGold;
	public GameObject theCoinSilver;
	public GameObject theCoinBronze;
	public UIActionBtn theBackBn;
	public UIButton PlusButton;
	public UIButton MinusButton;
	
	private Transform theNextLocation;
	private LevelSelectMarker theCurrentLocation;
	private TextMesh theTextMeshLevelName;
	private TextMesh theTextMeshLevel4Poster;
	public TextMesh theTextMeshRankText;
	
	private TouchControl theTouchControl;
	private bool bLerping;
	private bool bMovingRight;
	private bool bZoom;
	/// <summary>
	/// Direction of the zoom state machine: DOWN grows the view toward fZoomOutValue and UP shrinks
	/// it back toward fZoomInValue.
	/// </summary>
	private eTouchZone theCurrentZoomState = eTouchZone.UP;
	private float fCurrentValue4Zoom;
	/// <summary>
	/// Where zooming in returns the camera to; set in Start and again each time a zoom-out begins,
	/// so it tracks the last marker the camera was on.
	/// </summary>
	private Vector3 vZoomInValue;
	/// <summary>
	/// Fixed overview position that the camera drifts to while zoomed out.
	/// </summary>
	private Vector3 vZoomOutValue = new Vector3(0.0f, 0.0f,-40.0f);
	/// <summary>
	/// bMinusOn and bPlusOn are set in Update and consumed in FixedUpdate; each is cleared when its
	/// zoom finishes or when the opposite zoom starts.
	/// </summary>
	private bool bMinusOn;
	private bool bPlusOn;
	
	/// <summary>
	/// Polled by LevelSelectAnim to flip and animate its sprite while a pan is under way.
	/// </summary>
	public bool GrabLerpingState { get { return bLerping; } }
	public bool GrabMovingRightState { get { return bMovingRight; } }
	
	void Start ()
	{
		theLevels = this.GetComponentsInChildren<LevelSelectMarker>();
		
		theCamera = GameObject.Find("MainCamera");
		
		theTouchControl = new TouchControl(100.0f, 100.0f, 1.0f);		
	
		if (MainGame.GetDataManager != null)
		{
			for (int i = 0; i < theLevels.Length; ++i)
			{
				LevelSelectMarker LevelPoster = theLevels[i];

				if (MainGame.GetDataManager != null && !MainGame.GetDataManager.UnLockLevelSelect(LevelPoster.theScene)) 
				{
                	// A locked level gets a disabled button and its first child object is switched
                	// on.
                	theLevels[i].GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);	
					theLevels[i].transform.GetChild(0).gameObject.active = true;
				}

				// Only the marker for the data manager's current scene moves the camera; x and y
				// come from the marker and z keeps the camera's depth.
				if (LevelPoster.theScene == MainGame.GetDataManager.GetCurrentLevelScene )
				{	
					Vector3 vCopiedValue = theLevels[i].transform.localPosition;
					Vector3 vCam = theCamera.transform.localPosition;
					vCopiedValue.z = vCam.z;				
					theCamera.transform.localPosition = vCopiedValue;
					
					theCurrentLocation = theLevels[i];
					theTextMeshLevelName = GameObject.Find ("LevelNameText").GetComponent<TextMesh>();
					theTextMeshLevel4Poster = GameObject.Find("LevelPostersText").GetComponent<TextMesh>();
					theTextMeshRankText.text = "Rank";
		
					theTextMeshLevelName.text = theCurrentLocation.transform.name;
					
					if (MainGame.GetDataManager != null)
					{
						theTextMeshLevel4Poster.text = MainGame.GetDataManager.GetLevelSelect(theCurrentLocation.theScene);	
					
						DataManager.eLevelRank theRank = MainGame.GetDataManager.CheckRankForLevel(theCurrentLocation.theScene);
						
						ShoWRankIcon(theRank);
					}
					else
					{
						Debug.LogWarning("No Data Manager Present, please get me so I can collect Poster Data");	
					}
				}
			}
			
			// The starting zoom-in target is the centred position, and it is set only when a data
			// manager exists.
			vZoomInValue = theCamera.transform.localPosition;			
		}
		
		
		fZoomInValue = theCamera.camera.orthographicSize;
		
		
		if (MainGame.GetDataManager != null && MainGame.GetDataManager.GrabAchievement != null && MainGame.GetDataManager.GrabAchievement.GetShowAchievements)
		{
			
		}
		
	}
	
	
	void FixedUpdate()
	{
		TouchMoveMap();
	}

	
	void Update ()
	{
		OnActiveButton();
		
		// Each frame does exactly one of three things: advance a running pan, start a one-off
		// automatic pan after a wrap-up, or scan the markers for a press.
		if (bLerping && null != theNextLocation)
		{
			Vector3 vPos = new Vector3(theNextLocation.localPosition.x, theNextLocation.localPosition.y, theCamera.transform.localPosition.z);
			
			// The lerp fraction is smoothDeltaTime * 1.5, so at 60 fps the camera covers about
			// 2.5% of the remaining gap each frame. It eases toward the target without reaching
			// it, so a 1-unit threshold ends the pan instead of exact equality.
			theCamera.transform.localPosition = Vector3.Lerp(theCamera.transform.localPosition, vPos, Time.smoothDeltaTime * 1.5f);
		
			float fDistance = Vector3.Distance(theCamera.transform.localPosition, vPos);
			
			if (fDistance < 1.0f)
			{
				// On arrival, markers are re-enabled (locked ones stay disabled), the labels and
				// coins are restored and the zoom-out button comes back. The camera is left
				// wherever it stopped within the threshold and is not snapped.
				EnableOrDisableAll(UIButton.CONTROL_STATE.NORMAL);
				
				theTextMeshLevelName.text = theCurrentLocation.transform.name;					
				
				MinusButton.gameObject.active = true;
				
				if (MainGame.GetDataManager != null)
				{
					theTextMeshLevel4Poster.text = MainGame.GetDataManager.GetLevelSelect(theCurrentLocation.theScene );	
					theTextMeshRankText.text = "Rank";
				
					
					DataManager.eLevelRank theRank = MainGame.GetDataManager.CheckRankForLevel(theCurrentLocation.theScene);
					
					ShoWRankIcon(theRank);
				}
				else
				{
					Debug.LogWarning("No Data Manager Present, please get me so I can collect Poster Data");	
				}
				
				bLerping = false;
			}
			
		}
		else if (MainGame.GetDataManager.bFromWrapUp)
		{
			for (int i = 0; i < theLevels.Length; ++i)
			{
				// Auto-advance pans right to the marker for the next level scene, but only when
				// the level currently selected has a rank other than None.
				if (theLevels[i].theScene == (MainGame.GetDataManager.GetNextLevelScene) && MainGame.GetDataManager.CheckRankForLevel(theCurrentLocation.theScene) != DataManager.eLevelRank.eLevelRank_None)
				{
					theNextLocation = theLevels[i].transform;
					theCurrentLocation = theLevels[i];
					
					bMovingRight = true;
						
					EnableOrDisableAll(UIButton.CONTROL_STATE.DISABLED);
					
					theTextMeshLevelName.text = string.Empty;				
					theTextMeshLevel4Poster.text = string.Empty;
					theTextMeshRankText.text = string.Empty;
					
					theCoinGold.active = false;
					theCoinSilver.active = false;
					theCoinBronze.active = false;

					bLerping = true;
					
					MinusButton.gameObject.active = false;
					break;
				}
				else if (theLevels[i].theScene == (MainGame.GetDataManager.GetNextLevelScene) && MainGame.GetDataManager.CheckRankForLevel(theCurrentLocation.theScene) == DataManager.eLevelRank.eLevelRank_None)
				{
					bLerping = false;
				}
				
			}
			
			// The flag is cleared whether or not a pan started, so auto-advance runs once; the
			// return skips the marker scan for this frame.
			MainGame.GetDataManager.bFromWrapUp = false;
			return;
		}
		else 
		{
			for (int i = 0; i < theLevels.Length; ++i)
			{
				UIButton theControl = theLevels[i].gameObject.GetComponent<UIButton>();
				// Pressing the marker the camera is already on loads that level. There is no break
				// here, so the scan goes on.
				if (theControl.controlState == UIButton.CONTROL_STATE.ACTIVE && theLevels[i].theScene == theCurrentLocation.theScene)
				{
					MainGame.GetDataManager.GrabAchievement.ResetChecks();
					MainGame.GetDataManager.LoadLevel(theCurrentLocation.theScene);
				}
				else if (theControl.controlState == UIButton.CONTROL_STATE.ACTIVE)
				{
					theNextLocation = theLevels[i].transform;

					// Equal x positions count as moving left.
					if (theCurrentLocation.transform.localPosition.x < theNextLocation.localPosition.x)
					{
						bMovingRight = true;
					}
					else
					{
						bMovingRight = false;
					}
					
					theCurrentLocation = theLevels[i];
					
					// All markers are disabled and the texts, coins and zoom-out button are hidden
					// for the whole pan, so the target cannot change mid-flight.
					EnableOrDisableAll(UIButton.CONTROL_STATE.DISABLED);
							
					theTextMeshLevelName.text = string.Empty;				
					theTextMeshLevel4Poster.text = string.Empty;
					theTextMeshRankText.text = string.Empty;
					
					theCoinGold.active = false;
					theCoinSilver.active = false;
					theCoinBronze.active = false;

					bLerping = true;
					
					MinusButton.gameObject.active = false;
					break;
				}
			}
		}
	}
	

	/// <summary>
	/// Locked levels are forced to DISABLED whatever state is requested, so re-enabling after a pan
	/// never unlocks them.
	/// </summary>
	private void EnableOrDisableAll(UIButton.CONTROL_STATE eState)
	{
		for (int i = 0; i < theLevels.Length; ++i)
		{
			if (!MainGame.GetDataManager.UnLockLevelSelect(theLevels[i].theScene))
			{
				theLevels[i].GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
				continue;
			}
			
			theLevels[i].GetComponent<UIButton>().SetControlState(eState);
		}
	}
	
	
	/// <summary>
	/// The plus and minus presses only set flags and do not clear them, so a press stays pending
	/// until TouchMoveMap acts on it.
	/// </summary>
	public void OnActiveButton()
	{
		if (theBackBn.controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			MainGame.GetDataManager.GrabAchievement.ResetChecks();
			MainGame.GetDataManager.LoadLevel(DataManager.eScene.eMainMenu);
		}
		
		
		if ( MinusButton.controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			bMinusOn = true;
		}
		
		if (PlusButton.controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			bPlusOn = true;
		}
	}
	
	public void TouchMoveMap()
	{
		// The swipe tracker advances every physics step; only its touch zone is used here, and it
		// is reset to NONE when a zoom finishes.
		theTouchControl.UpdateSwipeState();
		
		if (!bZoom)
		{
			// Starting a zoom-out saves the current camera position as the return point. It hides
			// every camera child, plus the first two grandchildren of Player-tagged children, and
			// hides every level marker.
			if (bMinusOn && theCamera.camera.orthographicSize <= fZoomOutValue)
			{
				bZoom = true;
				bPlusOn = false;
				
				vZoomInValue = theCamera.transform.localPosition;
				
				theCurrentZoomState = eTouchZone.DOWN;
				
				for (int i = 0; i < theCamera.transform.childCount; ++i)
				{
					if (theCamera.transform.GetChild(i).tag == "Player")
					{
						theCamera.transform.GetChild(i).GetChild(0).gameObject.active = false;
						theCamera.transform.GetChild(i).GetChild(1).gameObject.active = false;
					}
					
					theCamera.transform.GetChild(i).gameObject.active = false;
				}
				
				for (int i = 0; i < theLevels.Length; ++i)
				{
					theLevels[i].gameObject.active = false;	
				}
			}
			else if (bPlusOn && theCamera.camera.orthographicSize >= fZoomInValue)
			{
				// Starting a zoom-in captures no position; the camera returns to the vZoomInValue
				// saved when the zoom-out began.
				bZoom = true;
				bMinusOn = false;
				
				theCurrentZoomState = eTouchZone.UP;
			}
		}
		else
		{
			switch(theCurrentZoomState)
			{
				case eTouchZone.DOWN:
				{
					// The size grows by 6 units per second, so going from 16 to 38 takes about 3.7
					// s, while the position closes 8% of the remaining gap each step. When the
					// size passes the limit, the position snaps to the overview and the size is
					// left unclamped.
					theCamera.camera.orthographicSize += 6.0f * Time.deltaTime;
					theCamera.transform.localPosition = Vector3.Lerp(theCamera.transform.localPosition, vZoomOutValue, 0.08f);
					
					if (theCamera.camera.orthographicSize >= fZoomOutValue)
					{
						theCamera.transform.localPosition = vZoomOutValue;
					
						theTouchControl.GetTouchZone = eTouchZone.NONE;
						bZoom = false;
						bMinusOn = false;

					}
					
					break;
				}
				
				case eTouchZone.UP:
				{
					// This mirrors the zoom-out: the size shrinks by 6 units per second while the
					// camera eases back toward the saved position.
					theCamera.camera.orthographicSize -= 6.0f * Time.deltaTime;
								
					theCamera.transform.localPosition = Vector3.Lerp(theCamera.transform.localPosition, vZoomInValue, 0.08f);
					
					if (theCamera.camera.orthographicSize <= fZoomInValue)
					{
						// After snapping back, the hidden children and markers are restored and
						// the coins are redrawn for the current level.
						theCamera.transform.localPosition = vZoomInValue;	
						
						for (int i = 0; i < theCamera.transform.childCount; ++i)
						{
							if (theCamera.transform.GetChild(i).tag == "Player")
							{
								theCamera.transform.GetChild(i).GetChild(0).gameObject.active = true;
								theCamera.transform.GetChild(i).GetChild(1).gameObject.active = true;
							}
							
							theCamera.transform.GetChild(i).gameObject.active = true;
						}
		
						DataManager.eLevelRank theRank = MainGame.GetDataManager.CheckRankForLevel(theCurrentLocation.theScene);
						ShoWRankIcon(theRank);
						
						for (int i = 0; i < theLevels.Length; ++i)
						{
							theLevels[i].gameObject.active = true;	
						}
						
						theTouchControl.GetTouchZone = eTouchZone.NONE;
						bZoom = false;
						bPlusOn = false;
					}			
					break;
				}	
				default:
				{
					// Any other zone value cancels the zoom without moving the camera.
					bZoom = false;
					break;
				}			
			}
		}
	}
	/// <summary>
	/// The coins add up: gold shows all three, silver shows two, bronze shows one and None hides
	/// them all. Any other rank leaves the coins as they are.
	/// </summary>
	private void ShoWRankIcon(DataManager.eLevelRank theRank)
	{
		switch (theRank)
		{
			case DataManager.eLevelRank.eLevelRank_Gold:
			{
				theCoinGold.active = true;
				theCoinSilver.active = true;
				theCoinBronze.active = true;
				break;
			}
			
			case DataManager.eLevelRank.eLevelRank_Silver:
			{
				theCoinGold.active = false;
				theCoinSilver.active = true;
				theCoinBronze.active = true;
				break;
			}
			
			case DataManager.eLevelRank.eLevelRank_Bronze:
			{
				theCoinGold.active = false;
				theCoinSilver.active = false;
				theCoinBronze.active = true;
				break;
			}
			
			case DataManager.eLevelRank.eLevelRank_None:
			{
				theCoinGold.active = false;
				theCoinSilver.active = false;
				theCoinBronze.active = false;
				break;
			}

		}
	}
	
	/// <summary>
	/// Disables the button of each marker whose scene is eLevel5.
	/// </summary>
	private void DisableOnlyThese()
	{
		for (int i = 0; i < theLevels.Length; ++i)
		{
			if (theLevels[i].theScene == DataManager.eScene.eLevel5)
			{
				theLevels[i].GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
		}
	}
}
