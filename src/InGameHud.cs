/*
 * Drives the in-level heads-up display. Each frame, Update refreshes the time, ammo, score and
 * combo text, but only when their values change. It then tints the health bar through ColorChange
 * and calls OnActiveState to react to the pause, exit and yes/no buttons. Pausing is a two-state
 * toggle: sCurrentPanelName names the panel the next pause press brings in, and once the pause
 * panel is current while time still runs, Update freezes time, input and audio. FixedUpdate drives
 * a full-screen fade overlay through FadeTransition for level start, player death and level exit,
 * while PostScreenGUI and PostScreenGUI2 build the end-of-level Facebook prompt and review screen.
 */
using UnityEngine;
using System.Collections;

public class InGameHud : MonoBehaviour
{
    /// <summary>
    /// Direction for FadeInOut: Out lerps alpha from 1 toward 0, and In lerps it from 0 toward 1.
    /// </summary>
    public enum eFadeState { eFadeState_In = 0, eFadeState_Out, };

    private const string sLifeMeterPanelName = "LifeMeterPanel";
    private const string sPausePanelName = "PausePanel";
    /// <summary>
    /// Name of the panel the next pause press brings in. It flips between the two constants on each
    /// handled press, starting at the pause panel.
    /// </summary>
    private string sCurrentPanelName;
    /// <summary>
    /// Debounce for the pause button. A handled press clears it, and it is set again only once the
    /// button reads OVER or NORMAL, so holding the button ACTIVE toggles just once.
    /// </summary>
    private bool bCanClick;
    public UIActionBtn theExitButton;
    public UIActionBtn theYesButton;
    public UIActionBtn theNoButton;
    public UIPanelManager thePanelManager;

    /// <summary>
    /// Title position captured in Start, so PostScreenGUI2 can undo the move PostScreenGUI makes to
    /// y = 1.
    /// </summary>
    private Vector3 vTitlePos;
    public Transform theBossHealth;
    public Transform theBossHealthOverLay;
    /// <summary>
    /// Original x scale of the boss bar, captured in Start before the bar is hidden, and exposed
    /// read-only below.
    /// </summary>
    private float fScaleBossHealthX;
    public float GetfScaleBossHealthX
    {
        get { return fScaleBossHealthX; }
    }

    public UIPanel theLifeMeterPanel;
    public UIPanel thePausePanel;

    private GameObject theMainCamera;
    public GameObject theLifeMeterGUI;
    public GameObject theWantedPoster;
    public GameObject theWantedPostetBG;
    public GameObject theRightHudDisplay;
    public UIButton thePauseButton;
    public Renderer theFadeBG;

    private TextMesh thePosters;
    private TextMesh thePosters4Pause;
    public TextMesh theTitleForPause;
    public TextMesh theScore;
    public TextMesh theScoreInPlay;
    public TextMesh theTopScore;
    public TextMesh theTimeScore;
    public TextMesh theFinalTime;
    public TextMesh theTopFinalTime;
    public TextMesh theInstructions;
    public TextMesh theAmmoText;
    public TextMesh theComboText;
    public GameObject theLines;

    private GameObject theGOPlayer;
    private AIScript thePlayer;
    private CharacterScript thePlayerChar;
    public Transform theHealthBar;
    private float fHitPoints;
    private float fStartHitPoints;
    /// <summary>
    /// Last red and green values written to the health bar; the material colour is reassigned only
    /// when either one differs.
    /// </summary>
    private float fLastRVal;
    private float fLastGVal;
    /// <summary>
    /// fLastTimeSet, fLastScore and nLastAmmo cache what is on screen, so Update rebuilds each text
    /// mesh only when its value changes.
    /// </summary>
    private float fLastTimeSet;
    private float fLastScore;
    private int nLastAmmo;
    /// <summary>
    /// Set by the fade-in branch of FadeTransition and cleared by its fade-out branch once the
    /// overlay is transparent. FixedUpdate uses it to fade back out after a fade-in stops.
    /// </summary>
    private bool bFading;
    /// <summary>
    /// True from Start. FixedUpdate clears it only while bFading is true.
    /// </summary>
    private bool bInitialFading;
    /// <summary>
    /// Set when play resumes, so the next Update re-enables the player's Touch Control child.
    /// </summary>
    private bool bPosterPopUp;

    /// <summary>
    /// Set from outside through SetFadeOutLevel. While it is true, FixedUpdate pulls the overlay to
    /// opaque black.
    /// </summary>
    private bool bFadeOutLevel;
    public bool SetInitialFading
    {
        set { bInitialFading = value; }
    }
    public bool SetFadeOutLevel
    {
        set { bFadeOutLevel = value; }
    }
    /// <summary>
    /// Chooses what the pause panel shows: true for the Facebook yes/no prompt set by
    /// PostScreenGUI, false for the results set by PostScreenGUI2.
    /// </summary>
    private bool bYesNo;
    private int nLastComboScore;
    /// <summary>
    /// Starts at -1, which 1 - hp/start never equals while hit points lie between zero and their
    /// start value. This means the first ColorChange call always resets the flicker state.
    /// </summary>
    private float fPrevHitPointPercent = -1.0f;
    /// <summary>
    /// Flicker bounds and step for ColorChange: fMod climbs by 0.01 per call until it exceeds 0.15,
    /// then falls until it drops below 0.
    /// </summary>
    private const float MOD_UPLIM = 0.15f;
    private const float MOD_LOWLIM = 0.0f;
    private const float MOD_INC = 0.01f;
    /// <summary>
    /// Either +1 or -1, so it sets whether fMod rises or falls on the next step.
    /// </summary>
    private float fIncrementDir = DEFAULT_INC_DIR;
    private const float DEFAULT_INC_DIR = 1.0f;
    private float fMod = DEFAULT_MOD_VAL;
    private const float DEFAULT_MOD_VAL = 0.0f;
    
    void Start()
    {


        // Saved before any screen moves the title.
        vTitlePos = theTitleForPause.transform.localPosition;
        fScaleBossHealthX = theBossHealth.localScale.x;

        // Boss bars and lines stay hidden until a resume finds a BossAI in the scene.
        theBossHealth.gameObject.active = false;
        theBossHealthOverLay.gameObject.active = false;
        theLines.gameObject.active = false;


        bFading = false;
        bFadeOutLevel = false;

        // The overlay starts fully opaque black, and FixedUpdate then fades it out while
        // bInitialFading is set.
        bInitialFading = true;
        theFadeBG.renderer.material.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);

        
        if (GameObject.Find("Main Camera"))
        {
            theMainCamera = GameObject.Find("Main Camera");
        }

        if (GameObject.Find("Posters"))
        {
            thePosters = GameObject.Find("Posters").GetComponent<TextMesh>();
        }
        // The poster and its first two children are hidden together, the same way as on resume and
        // in WantedPosterOnOff(false).
        theWantedPoster.gameObject.active = false;
        theWantedPoster.transform.GetChild(0).gameObject.active = false;
        theWantedPoster.transform.GetChild(1).gameObject.active = false;

        // The player is looked up by name once here; its AIScript and CharacterScript are fetched
        // lazily in Update.
        theGOPlayer = GameObject.Find("Zorro Player");

        if (MainGame.GetDataManager != null)
        {
            string sPoster = MainGame.GetDataManager.GetCurrentNumberofPosterCollected4Level().ToString();
            string sPoster2 = MainGame.GetDataManager.GetTotalAmountOfPostersInLevel().ToString();
            thePosters.text = "Posters: " + sPoster + " / " + sPoster2;
        }
        
         GuiManager.UpdateScreenPositioniPhone(theLifeMeterGUI.transform, GuiManager.eMoveTo.eMoveTo_Left);
        // The first pause press will bring in the pause panel.
        sCurrentPanelName = sPausePanelName;
        bCanClick = true;
        GuiManager.UpdateScreenPositioniPhone(thePauseButton.transform, GuiManager.eMoveTo.eMoveto_Right);
        GuiManager.UpdateScreenPositioniPhone(theRightHudDisplay.transform, GuiManager.eMoveTo.eMoveto_Right);



        // Parenting to the camera at its local origin keeps the HUD fixed relative to the view as
        // the camera moves.
        if (null != theMainCamera)
        {
            transform.parent = theMainCamera.transform;
            transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }
    /// <summary>
    /// Runs the overlay fades on fixed steps. The initial fade-out comes first, then either the
    /// death fade-in or the fade-out that follows a fade-in, and finally the level-exit fade-in.
    /// </summary>
    void FixedUpdate()
    {
        // The first level fades in from black at speed 3; other scenes use 0.5, which is six times
        // slower.
        if (bInitialFading && null != MainGame.GetDataManager &&
            (MainGame.GetDataManager.GetCurrentSceneName == "Level 1-1" ||
             MainGame.GetDataManager.GetCurrentSceneName == "Level 1-1 NEW ART"))
        {
            FadeTransition(false, 3.0f);
            // bFading is set only by FadeTransition's fade-in branch. So bInitialFading clears
            // only after a death or level-exit fade has begun, and until then the fade-out repeats
            // each step.
            if (bFading)
            {
                bInitialFading = false;
            }
        }
        else if (bInitialFading)
        {
            FadeTransition(false, 0.5f);
            if (bFading)
            {
                bInitialFading = false;
            }
        }

        // A dead player pulls the overlay toward opaque at speed 2. Otherwise, after any fade-in,
        // the overlay fades out at speed 1 until it is transparent, which clears bFading.
        if (thePlayerChar && thePlayerChar.HitPoints <= 0.0f)
        {
            FadeTransition(true, 2.0f);
        }
        else if (bFading)
        {
            FadeTransition(false, 1.0f);
        }


        if (bFadeOutLevel)
        {
            // Above 0.85 alpha the overlay snaps to black, whose alpha is already 1, so the
            // speed-6 fade-in that follows leaves it unchanged.
            if (theFadeBG.material.color.a > 0.85f) 
            {
                theFadeBG.material.color = Color.black;
            }
            FadeTransition(true, 6.0f);
        }
    }

    // Update is called once per frame
    void Update()
    {


        // All HUD refreshing waits for the camera found in Start; OnActiveState at the end runs
        // regardless.
        if (null != theMainCamera)
        {

            if (theGOPlayer)
            {
                // Both components are fetched once, while both are still null.
                if (null == thePlayer && null == thePlayerChar)
                {
                    thePlayer = theGOPlayer.GetComponent<AIScript>();
                    thePlayerChar = theGOPlayer.GetComponent<CharacterScript>();
                }

                fHitPoints = thePlayer.HitPoints;
                fStartHitPoints = thePlayer.StartHitPoints;

                float fTime = thePlayer.GrabfCurrentTime;


                // Shown time is the stored level time plus the player's running timer. The cast
                // applies to fAdjust before dividing, so 125.7 gives 125, which is 2 minutes and 5
                // seconds, displayed as "Time: 2 : 05".
                if (fLastTimeSet != fTime)
                {
                    float fAdjust = MainGame.GetDataManager.ModifyCurrentTime4Level + fTime;
                    int nMin = (int)fAdjust / 60;
                    int nSecs = (int)fAdjust % 60;


                    theTimeScore.text = "Time: " + nMin.ToString() + " : " + AddZero(nSecs) + nSecs.ToString();
                    fLastTimeSet = fTime;
                }

                int nAmmo = MainGame.GetDataManager.ModifyCurrentAmmo4Player;
                if (nLastAmmo != nAmmo)
                {
                    theAmmoText.text = nAmmo.ToString();
                    nLastAmmo = nAmmo;
                }

                float fScoreInPlay = MainGame.GetDataManager.ModifyCurrentScore4Level;
                if (fScoreInPlay != fLastScore)
                {
                    theScoreInPlay.text = "Score: " + fScoreInPlay.ToString();
                    fLastScore = fScoreInPlay;
                }


                // This is true right after a pause press brings in the pause panel while time
                // still runs. Setting timeScale to 0 below stops the block repeating until resume
                // restores 1.
                if (thePanelManager.CurrentPanel.name == sPausePanelName && Time.timeScale == 1.0f) 
                {
                    if (GameObject.Find("PostersPause"))
                    {
                        thePosters4Pause = GameObject.Find("PostersPause").GetComponent<TextMesh>();
                    }

                    string sPoster = MainGame.GetDataManager.GetCurrentNumberofPosterCollected4Level().ToString();
                    string sPoster2 = MainGame.GetDataManager.GetTotalAmountOfPostersInLevel().ToString();

                    // With bYesNo set by PostScreenGUI, only the yes/no buttons are shown;
                    // otherwise the results fields are filled.
                    if (bYesNo)
                    {
                        theYesButton.gameObject.active = true;
                        theNoButton.gameObject.active = true;
                    }
                    else
                    {
                        theYesButton.gameObject.active = false;
                        theNoButton.gameObject.active = false;
                        thePosters4Pause.text = "Posters: " + sPoster + " / " + sPoster2;



                        string sScore = MainGame.GetDataManager.ModifyCurrentScore4Level.ToString();

                        theScore.text = "Score: " + sScore;
                        theTopScore.text = "Top Score: " + MainGame.GetDataManager.GetTopScore4Level().ToString();
                    }




                    // Input, time and audio are frozen in the same order as in PostScreenGUI2.
                    thePlayerChar.InitInputPause(0.0f, null);
                    Time.timeScale = 0.0f;

                    string[] sMaintainingAudio = { "" };
                    SelectiveTurnOffAllAudio(sMaintainingAudio);
                    
                }

                // One frame after resuming, the player's touch controls are switched back on.
                if (bPosterPopUp)
                {
                    theGOPlayer.transform.FindChild("Touch Control").gameObject.active = true;
                    bPosterPopUp = false;
                }

                ColorChange();

                int nComboScore = thePlayerChar.GetComboCount();
                if (nLastComboScore != nComboScore)
                {
                    // Counts under 2 show nothing; otherwise a literal zero follows the count, so
                    // a count of 3 shows "+30pt Combo".
                    if (nComboScore < 2)
                    {
                        theComboText.text = "";
                    }
                    else
                    {
                        theComboText.text = "+" + nComboScore + "0pt Combo";
                    }

                    nLastComboScore = nComboScore;
                }

                // achievements
                if (null != MainGame.GetDataManager)
                {
                    // This is checked every frame and only ever sets the flag to true.
                    if (nComboScore >= 7)
                    {
                        MainGame.GetDataManager.GrabAchievement.SetCombo = true;
                    }
                }
            }
            else
            {
                Debug.LogWarning("Zorro cannot be found where did he go!");
            }

        }

        OnActiveState();

    }

    /// <summary>
    /// Tints the health bar, using red for the share of health lost and green for what remains,
    /// with green flickering while the player is hurt.
    /// </summary>
    public void ColorChange()
    {
        if (Application.isPlaying)
        {
            // Share of hit points lost: 75 of 100 gives 0.25.
            float fRVal = fHitPoints / fStartHitPoints;
            fRVal = 1.0f - fRVal;

            // A new health value restarts the flicker from 0, moving upward.
            if (fPrevHitPointPercent != fRVal)
            {
                // reset the color modified values
                fPrevHitPointPercent = fRVal;
                fIncrementDir = DEFAULT_INC_DIR;
                fMod = DEFAULT_MOD_VAL;
            }

            // don't do anything if max value is reached
            if (fRVal != 0.0f)
            {
                // if we are past the limits
                // simple modification to light flickering
                if (fMod > MOD_UPLIM)
                {
                    fIncrementDir = -1.0f;
                }
                else if (fMod < MOD_LOWLIM)
                {
                    fIncrementDir = 1.0f;
                }

                // increment value accordingly
                fMod += MOD_INC * fIncrementDir;
            }
            
            // get the colour scale
            float fValR = fRVal * 1.0f;
            // With fRVal 0.25, red is 0.25 and green is 0.75 * 0.35 = 0.2625 plus fMod. At full
            // health, red is 0 and green holds at 0.35, because fMod was reset and does not move.
            float fValG = ((1.0f - fRVal) * 0.35f) + fMod;


            if (fLastRVal != fValR || fLastGVal != fValG)
            {
                // Alpha is fixed at 0.85.
                theHealthBar.renderer.material.color = new Color(fValR, fValG, 0.0f, 0.85f);
            }

            fLastRVal = fValR;
            fLastGVal = fValG;
        }
    }

    /// <summary>
    /// Both login callbacks end on the review screen whatever the result; only the logging differs.
    /// </summary>
    public void GoToPostScreenSuccess()
    {
        Debug.Log("Logged into FB, Success!");
        PostScreenGUI2();
    }

    public void GoToPostScreenFailed(string sError)
    {
        Debug.Log("Could not login into FB, Failed!");
        Debug.Log("THIS IS WHY YOU FAILED--->" + sError);

        PostScreenGUI2();
    }

    /// <summary>
    /// Polls button states each frame: Yes, No and Exit first, then the two pause branches, then
    /// re-arming the pause button.
    /// </summary>
    private void OnActiveState()
    {
         
        // Resetting Yes to NORMAL after handling stops the same press from being handled again
        // next frame; No does the same.
        if (theYesButton.controlState == UIButton.CONTROL_STATE.ACTIVE && null != MainGame.GetDataManager)
        {
            if (null == MainGame.FBInterface)
            {
                MainGame.FBInterface = new testFBinterface();
            }
            MainGame.GetDataManager.SetPostScoreToFB = true;

            PostScreenGUI2();
            theYesButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
        if (theNoButton.controlState == UIButton.CONTROL_STATE.ACTIVE && null != MainGame.GetDataManager)
        {
            MainGame.GetDataManager.SetPostScoreToFB = false;

            PostScreenGUI2();
            theNoButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }

        // Exit posts only if the player chose to post and the interface reports it is authorised.
        // It then clears the level score and time, unloads unused assets and loads level select.
        if (theExitButton.controlState == UIButton.CONTROL_STATE.ACTIVE && null != MainGame.GetDataManager)
        {
            if (MainGame.GetDataManager.SetPostScoreToFB && MainGame.FBInterface.isAuth())
            {
                MainGame.GetDataManager.PostStringToFB();
            }

            MainGame.GetDataManager.ModifyCurrentScore4Level = 0;
            MainGame.GetDataManager.ModifyCurrentTime4Level = 0.0f;
            Resources.UnloadUnusedAssets();
            MainGame.GetDataManager.LoadLevel(DataManager.eScene.eLevelSelect);
            
        }


        // pause code

        if (thePauseButton.controlState == UIButton.CONTROL_STATE.ACTIVE && 
            sCurrentPanelName == sLifeMeterPanelName && bCanClick)
        {
            // Clearing bCanClick also stops the pause branch below from toggling straight back in
            // this same call, since sCurrentPanelName now matches that branch.
            bCanClick = false;
            // Bringing in the life meter panel resumes play: the player is unpaused, the poster
            // and instructions are hidden, and music and time are restarted.
            thePanelManager.BringIn(sCurrentPanelName);
            sCurrentPanelName = sPausePanelName;

            if (null != thePlayerChar)
            {
                thePlayerChar.UnPause();
            }          

            theWantedPoster.gameObject.active = false;
            theWantedPoster.transform.GetChild(0).gameObject.active = false;
            theWantedPoster.transform.GetChild(1).gameObject.active = false;
            theInstructions.gameObject.active = false;
            theInstructions.transform.GetChild(0).gameObject.active = false;

            
            // Boss bars return only when a BossAI exists in the scene.
            BossAI theBossAI = FindObjectOfType(typeof(BossAI)) as BossAI;
            if (theBossAI)
            {
                theBossHealth.gameObject.active = true;
                theBossHealthOverLay.gameObject.active = true;
            }
            else
            {
                theBossHealth.gameObject.active = false;
                theBossHealthOverLay.gameObject.active = false;
            }
            theLines.gameObject.active = false;
            
            GameObject theMusicController = GameObject.Find("MusicController");
            if (theMusicController)
            {
                theMusicController.GetComponent<AudioSource>().Play();
            }

            bPosterPopUp = true;
            // Restoring timeScale to 1 lets Update's pause check fire again the next time the
            // pause panel is current.
            Time.timeScale = 1.0f;
        }
        if (thePauseButton.controlState == UIButton.CONTROL_STATE.ACTIVE && 
            sCurrentPanelName == sPausePanelName && bCanClick)
        {
            bCanClick = false;
            // This only brings in the pause panel and hides the boss UI; Update freezes the game
            // on its next run, once this panel is current.
            thePanelManager.BringIn(sCurrentPanelName);
            sCurrentPanelName = sLifeMeterPanelName;

            theBossHealth.gameObject.active = false;
            theBossHealthOverLay.gameObject.active = false;
            theLines.gameObject.active = false;
        }


        // Re-arms the debounce once the button is released.
        if (thePauseButton.controlState == UIButton.CONTROL_STATE.OVER || thePauseButton.controlState == UIButton.CONTROL_STATE.NORMAL)
        {
            bCanClick = true;
        }

        
    }

    /// <summary>
    /// Refreshes the in-play poster count, or logs a warning when there is no data manager.
    /// </summary>
    public void UpdatePosterGUI()
    {
        if (null != MainGame.GetDataManager)
        {
            StartCoroutine(HideUnHide());
            string sPoster = MainGame.GetDataManager.GetCurrentNumberofPosterCollected4Level().ToString();
            string sPoster2 = MainGame.GetDataManager.GetTotalAmountOfPostersInLevel().ToString();
            thePosters.text = "Posters: " + sPoster + " / " + sPoster2;
        }
        else
        {
            Debug.LogWarning("No Data Manager Present to update the Poster index");
        }
    }

    public void UpdateAmmoGUI()
    {
        if (null != MainGame.GetDataManager)
        {

        }
        else
        {
            Debug.LogWarning("No Data Manager Present to update the Poster index");
        }

    }
    
    /// <summary>
    /// Builds the end-of-level review on the pause panel, fills its fields, freezes input, time and
    /// audio, optionally posts to Facebook, then evaluates achievements.
    /// </summary>
    public void PostScreenGUI2()
    {
        if (null != MainGame.GetDataManager)
        {
            bYesNo = false;
            TransitionPanel(thePausePanel);
            MainGame.GetDataManager.bFromWrapUp = true;

            // Enables every pause-panel child, undoing PostScreenGUI's hiding, and then hides Yes
            // and No again.
            for (int i = 0; i < thePausePanel.transform.childCount; ++i)
            {
                thePausePanel.transform.GetChild(i).gameObject.active = true;
            }


            thePausePanel.transform.FindChild("Yes").gameObject.active = false;
            thePausePanel.transform.FindChild("No").gameObject.active = false;
            theTitleForPause.transform.localPosition = vTitlePos;
            if (GameObject.Find("PostersPause"))
            {
                thePosters4Pause = GameObject.Find("PostersPause").GetComponent<TextMesh>();
            }

            theTitleForPause.text = "Review";

            thePauseButton.gameObject.active = false;
            string sPoster = MainGame.GetDataManager.GetCurrentNumberofPosterCollected4Level().ToString();
            string sPoster2 = MainGame.GetDataManager.GetTotalAmountOfPostersInLevel().ToString();
            thePosters4Pause.text = "Posters: " + sPoster + " / " + sPoster2;



            // Uses the stored level time only, without the running timer that Update adds.
            // Formatting matches Update's, so 65 shows "Time: 1:05".
            float fAdjust = MainGame.GetDataManager.ModifyCurrentTime4Level;
            int nMin = (int)fAdjust / 60;
            int nSecs = (int)fAdjust % 60;
            theFinalTime.text = "Time: " + nMin.ToString() + ":" + AddZero(nSecs) + nSecs.ToString();

            float fTop = MainGame.GetDataManager.GetTopTime4Level();
            int nTopMin = (int)fTop / 60;
            int nTopSecs = (int)fTop % 60;
            theTopFinalTime.text = "Lowest Time: " + nTopMin.ToString() + ":" + AddZero(nTopSecs) + nTopSecs.ToString();

            string sScore = MainGame.GetDataManager.ModifyCurrentScore4Level.ToString();
            theScore.text = "Score: " + sScore;
            theTopScore.text = "Top Score: " + MainGame.GetDataManager.GetTopScore4Level().ToString();

            thePlayerChar.InitInputPause(0.0f, null);
            Time.timeScale = 0.0f;

            string[] sMaintainingAudio = { "" };
            SelectiveTurnOffAllAudio(sMaintainingAudio);

            // post to facebook
            if (MainGame.GetDataManager.SetPostScoreToFB)
            {
                MainGame.GetDataManager.PostStringToFB();
            }




            // Achievements
            MainGame.GetDataManager.GrabAchievement.HealthNut();
            MainGame.GetDataManager.GrabAchievement.Combo();
            MainGame.GetDataManager.GrabAchievement.RooftopVigilante();
            MainGame.GetDataManager.GrabAchievement.CaveDweller();
            MainGame.GetDataManager.GrabAchievement.RunningMan();
            MainGame.GetDataManager.GrabAchievement.Vengeance();
            MainGame.GetDataManager.GrabAchievement.Overachiever();
            MainGame.GetDataManager.GrabAchievement.Notoriety();
        }
        else
        {
            Debug.LogWarning("No Data Manager Present to update the Poster index");
        }







    }

    /// <summary>
    /// Shows the Facebook yes/no prompt. It does not freeze time itself; Update does that on its
    /// next run, because the pause panel is current and bYesNo is true.
    /// </summary>
    public void PostScreenGUI()
    {
        if (null != MainGame.GetDataManager)
        {
            bYesNo = true;
            TransitionPanel(thePausePanel);
            MainGame.GetDataManager.bFromWrapUp = true;

            // Hides every child, then re-enables only the yes/no buttons, the title and
            // PauseScroll.
            for (int i = 0; i < thePausePanel.transform.childCount; ++i)
            {
                thePausePanel.transform.GetChild(i).gameObject.active = false;
            }
            theYesButton.gameObject.active = true;
            theNoButton.gameObject.active = true;

            theTitleForPause.gameObject.active = true;
            thePausePanel.transform.FindChild("PauseScroll").gameObject.active = true;
            // Moves the title to y = 1; PostScreenGUI2 restores the position saved in Start.
            theTitleForPause.transform.localPosition = new Vector3(theTitleForPause.transform.localPosition.x, 1.0f, theTitleForPause.transform.localPosition.z);
            theTitleForPause.text = "Post results \n to Facebook";

            thePauseButton.gameObject.active = false;
        }
        else
        {
            Debug.LogWarning("No Data Manager Present to update the Poster index");
        }



    }

    IEnumerator HideUnHide()
    {
        yield return new WaitForSeconds(3.0f);
    }

    /// <summary>
    /// Makes the target the manager's initial panel, brings it in by name, then calls
    /// DeActivateAllButOne.
    /// </summary>
    private void TransitionPanel(UIPanel theCurrentPanel)
    {
        thePanelManager.initialPanel = theCurrentPanel;
        thePanelManager.deactivateAllButInitialAtStart = true;
        thePanelManager.BringIn(theCurrentPanel.name);
        thePanelManager.DeActivateAllButOne();
    }

    /// <summary>
    /// Start and end alphas are reset on every call, so the result is a fixed alpha set by t =
    /// deltaTime * speed. For example, 0.02 * 5 gives t = 0.1, so alpha is 0.9 for Out and 0.1 for
    /// In, with RGB unchanged.
    /// </summary>
    private void FadeInOut(Transform theObject, float fFadeOutSpeed, eFadeState eStateFade)
    {
        if (eStateFade == eFadeState.eFadeState_Out)
        {
            Color theStartColor = theObject.renderer.material.color;
            Color theEndColor = theObject.renderer.material.color;

            theStartColor.a = 1.0f;
            theEndColor.a = 0.0f;

            theObject.renderer.material.color = Color.Lerp(theStartColor, theEndColor, Time.deltaTime * fFadeOutSpeed);
        }
        else
        {
            Color theStartColor = theObject.renderer.material.color;
            Color theEndColor = theObject.renderer.material.color;

            theStartColor.a = 0.0f;
            theEndColor.a = 1.0f;

            theObject.renderer.material.color = Color.Lerp(theStartColor, theEndColor, Time.deltaTime * fFadeOutSpeed);
        }
    }

    public void WantedPosterBGOff()
    {
        theWantedPostetBG.gameObject.active = false;
    }

    /// <summary>
    /// Shows or hides the poster together with its first two children.
    /// </summary>
    public void WantedPosterOnOff(bool bOnOff)
    {
        theWantedPoster.gameObject.active = bOnOff;
        theWantedPoster.transform.GetChild(0).gameObject.active = bOnOff;
        theWantedPoster.transform.GetChild(1).gameObject.active = bOnOff;
    }

    /// <summary>
    /// Each call moves the overlay alpha by smoothDeltaTime * fSpeed of the remaining distance, so
    /// alpha 0.5 at 0.02 * 2 becomes 0.52 when fading in. It acts only in play mode.
    /// </summary>
    public void FadeTransition(bool bFadeIn, float fSpeed)
    {
        if (Application.isPlaying)
        {
            if (bFadeIn)
            {
                // The fade-in branch sets bFading on every call, even when the overlay is already
                // opaque.
                bFading = true;
                Color theStartColor = theFadeBG.material.color;
                Color theEndColor = theFadeBG.material.color;

                theEndColor.a = 1.0f;

                if (theStartColor != theEndColor)
                {
                    theFadeBG.material.color = Color.Lerp(theStartColor, theEndColor, Time.smoothDeltaTime * fSpeed);
                }
            }
            else
            {
                Color theStartColor = theFadeBG.material.color;
                Color theEndColor = theFadeBG.material.color;

                theEndColor.a = 0.0f;

                if (theStartColor != theEndColor)
                {
                    theFadeBG.material.color = Color.Lerp(theStartColor, theEndColor, Time.smoothDeltaTime * fSpeed);
                }
                else
                {
                    // bFading is cleared only once the overlay compares equal to its transparent
                    // target.
                    bFading = false;
                }
            }
        }
    }

    /// <summary>
    /// Stops every AudioSource found in the scene.
    /// </summary>
    public static void TurnOffAllAudio()
    {
        AudioSource[] audioSources = (AudioSource[])AudioSource.FindObjectsOfType(typeof(AudioSource));
        foreach (AudioSource audioS in audioSources)
        {
            audioS.Stop();
        }
    }

    /// <summary>
    /// Pauses each source whose GameObject name matches no entry in the list; sources that match
    /// keep playing.
    /// </summary>
    public static void SelectiveTurnOffAllAudio(string[] sAudioNames)
    {
        AudioSource[] audioSources = (AudioSource[])AudioSource.FindObjectsOfType(typeof(AudioSource));
        foreach (AudioSource audioS in audioSources)
        {
            bool bPause = true;
            foreach (string sData in sAudioNames)
            {
                if (sData == audioS.name)
                {
                    bPause = false;
                }
            }

            if (bPause)
            {
                audioS.Pause();
            }
        }
    }

    /// <summary>
    /// Returns "0" for 0 to 9 and "" otherwise, including negatives and values of 10 or more.
    /// Callers put it before the number, so 7 shows "07" and 42 shows "42".
    /// </summary>
    public static string AddZero(int theNumber)
    {
        if (theNumber == 0 || theNumber == 1 || theNumber == 2 ||
            theNumber == 3 || theNumber == 4 || theNumber == 5 ||
            theNumber == 6 || theNumber == 7 || theNumber == 8 || theNumber == 9)
        {
            return "0";
        }

        return "";
    }
}
