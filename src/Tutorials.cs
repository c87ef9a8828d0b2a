/*
 * Runs one in-game tutorial step per trigger object, chosen by TutorialMode. The move-right step
 * starts on its own from Update once the HUD camera exists and the player is grounded. Other modes
 * start in OnTriggerEnter when the player touches the trigger. Starting a step runs Setup to find
 * the HUD pieces, then a SetUp method pauses play through TurnOnElements4Tutorial and shows text
 * and a hint. Once bTurnOnSwipeCheck is set, Update reads gestures and calls a Do method. On the
 * expected gesture it restores play, passes the move to the player AI and destroys the trigger.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Tutorials : MonoBehaviour
{
    /// <summary>
    /// Each trigger handles one of these modes; the instruction arrays are indexed by literal
    /// numbers, not by these values, so reordering the enum does not change which text a mode
    /// shows.
    /// </summary>
    public enum eTutorials
    {
        eTutorials_MoveRightLeft,
        eTutorials_MoveJump,
        eTutorials_Attach,
        eTutorials_MoveStop,
        eTutorials_MoveBlock,
        eTutorials_Attack_Sword,
        eTutorials_Attack_Gun,
        eTutorials_ZSwipe,
        eTutorials_ReleaseFromSwing,
        eTutorials_Roll,
        eTutorials_JumpClimbRight,
        eTutorials_JumpClimbLeft,
    };

    /// <summary>
    /// Language codes compared against sLanguage to choose between the English and Spanish
    /// instruction arrays.
    /// </summary>
    private const string LANGUAGE_ENGLISH = "en";
    private const string LANGUAGE_SPANISH = "es";

    /// <summary>
    /// Default mode; the move-right tutorial starts through SetupForFirstTutorial instead of
    /// waiting for a collision.
    /// </summary>
    public eTutorials TutorialMode = eTutorials.eTutorials_MoveRightLeft;
    /// <summary>
    /// Stage marker for the two-stage block and gun modes: MoveStop means the player must first tap
    /// to stop, and the mode's own value means the second gesture is awaited.
    /// </summary>
    private Tutorials.eTutorials NextTutorialMode;
    private Transform theArrow = null;
    private TextMesh theInstructions = null;
    private GameObject theInGameCamera = null;
    private GameObject thePlayer = null;
    private GameObject theClosetEnemy = null;
    private UIButton thePauseButton = null;
    private PosterScript thePoster;
    private AIScript thePlayerAI = null;
    /// <summary>
    /// Gesture reader created anew by each Setup call; Update polls it only while bTurnOnSwipeCheck
    /// is set.
    /// </summary>
    private TouchControl theTouch = null; 
    /// <summary>
    /// Nothing in this class reassigns this, so every text lookup picks the English array.
    /// </summary>
    private string sLanguage = LANGUAGE_ENGLISH;

    public Texture theArrowTex = null;
    public Texture theTouchTex = null;

    private int nCount4Block = 0;

    /// <summary>
    /// Gate for Update: gestures are read and dispatched only while true. It also stops
    /// SetupForFirstTutorial from starting the first tutorial a second time.
    /// </summary>
    private bool bTurnOnSwipeCheck = false;

    /// <summary>
    /// Texts by index: 0 Z swipe, 1 block hold, 2 gun second stage, 3 move right, 4 jump, 5 and 6
    /// wall jumps left and right, 7 roll, 8 stop, 9 block first stage, 10 sword, 11 gun first
    /// stage, 12 attach, 13 release. The Spanish array must keep the same order and length.
    /// </summary>
    string[] sInstructionsEN = new string[]
    {
        "Trace Z pattern  \n to slash poster",
        "When Zorro is standing \n touch and hold him to block",
        "Touch on \n  the side of the enemy to throw a knife ",
        "Swipe right \n to move",
        "Swipe to upper right \n to jump",
        "Swipe to upper left \n to wall jump left (do it quickly)",
        "Swipe to upper right \n to wall jump right (do it quickly)",
        "Swipe down to roll \n to avoid damage from long falls",
        "Touch Zorro while running \n to stop",
        "Touch Zorro while running \n to stop",
        "Tap outside of the line \n to attack with a sword",
        "Touch Zorro while running to stop \n  to ready for knife attack",
        "Zorro will swing from a nearby object \n Touch Zorro to continue",
        "Swipe to the right \n to release"
    };

    string[] sInstructionsES = new string[]
    {
        "Trace el patron de la Z \n a recortar anunciante",
        "Cuando Zorro esta de pie \n toque y mantenga lo que el bloque",
        "Toque en \n el lado del enemigo para lanzar un cuchillo",
        "Pase derecho \n para mover",
        "Pase a la parte superior derecha \n para saltar",
        "Pase a la parte superior izquierda \n para saltar la pared izquierda (hazlo rapidamente)",
        "Pase a la parte superior derecha \n para saltar la pared derecha (hazlo rapidamente)",
        "Pase a rodar hacia abajo \n para evitar danos por caidas de largo",
        "Toque Zorro mientras se ejecuta \n para detener",
        "Toque Zorro mientras se ejecuta \n para detener",
        "Pulse fuera de la linea de \n para atacar con una espada",
        "Toque Zorro mientras se ejecuta para detener \n de listas de agresion con arma blanca",
        "Zorro se abrira de un objeto cercano \n tactil Zorro para continuar",
        "Pase a la derecha \n para liberar"
    };

/************************************ Unities Built In Functions ******************************************/
    void Start()
    {
        // Hides the hint object until a SetUp method or the first tutorial turns it on.
        transform.FindChild("Arrow").gameObject.active = false;        
    }

    void Update()
    {
        // Polling waits until a tutorial has begun and Setup or SetupForFirstTutorial has found
        // the HUD camera.
        if ( bTurnOnSwipeCheck && theInGameCamera)
        {
            // Called before the switch so the Do methods read this frame's touch zone, tap region
            // and swipe length.
            theTouch.UpdateSwipeState();

            switch (TutorialMode)
            {
                case eTutorials.eTutorials_MoveRightLeft:
                    DoMoveRight();
                    break;
                case eTutorials.eTutorials_MoveJump:
                    DoMoveUpRight();
                    break;
                case eTutorials.eTutorials_Roll:
                    DoMoveRoll();
                    break;
                case eTutorials.eTutorials_ReleaseFromSwing:
                    DoReleaseFromRope();
                    break;

                case eTutorials.eTutorials_MoveStop:
                    DoMoveStop();
                    break;

                case eTutorials.eTutorials_MoveBlock:
                    DoMoveBlock();
                    break;

                case eTutorials.eTutorials_Attach:
                    DoMoveAttach();
                    break;

                case eTutorials.eTutorials_Attack_Sword:
                    DoMoveSword();
                    break;

                case eTutorials.eTutorials_Attack_Gun:
                    DoMoveGun();
                    break;

                case eTutorials.eTutorials_JumpClimbLeft:
                    DoMoveWallJumpLeft();
                    break;
                case eTutorials.eTutorials_JumpClimbRight:
                    DoMoveWallJumpRight();
                    break;

                // Z-swipe finishes on the first checked frame where the time scale is 1.
                // TurnOnElements4Tutorial leaves the time scale alone for this mode, so how long
                // this lasts depends on whatever else sets it.
                case eTutorials.eTutorials_ZSwipe:
                    if (Time.timeScale == 1.0f)
                    {
                        TurnOffElements4Tutorial();
                        Destroy(gameObject);
                    }
                    
                    break;
            }
        }
 
       // Runs every frame, but only acts for the move-right mode before its gesture check is on.
       // It therefore retries each frame until the player is grounded.
       SetupForFirstTutorial();
    }

    /// <summary>
    /// The parameter shadows the thePlayer field: here thePlayer is the entering collider, while
    /// Setup and the SetUp methods use the field found by tag.
    /// </summary>
    void OnTriggerEnter(Collider thePlayer)
    {
        // The move-right mode gets its Setup from SetupForFirstTutorial. Every other mode looks up
        // the HUD here on each entry, even for colliders that are not the player.
        if (TutorialMode != eTutorials.eTutorials_MoveRightLeft)
        {
            this.Setup();
        }
                   

        if (thePlayer.tag == "Player" && theInGameCamera)
        {
            thePlayerAI = thePlayer.GetComponent<AIScript>();

            // Ground-based modes start only if the player is grounded at the moment of entry.
            // Entering while airborne does nothing, because the later branches test only for other
            // modes.
            if (thePlayerAI.bIsOnGround && TutorialMode != eTutorials.eTutorials_ZSwipe && TutorialMode != eTutorials.eTutorials_Attach
                && TutorialMode != eTutorials.eTutorials_JumpClimbLeft && TutorialMode != eTutorials.eTutorials_JumpClimbRight
                && TutorialMode != eTutorials.eTutorials_ReleaseFromSwing)
            {
                bTurnOnSwipeCheck = true;

                switch (TutorialMode)
                {
                    case eTutorials.eTutorials_MoveJump:
                        SetUpMoveJump();
                        break;

                    case eTutorials.eTutorials_Roll:
                        SetUpRoll();
                        break;

                    case eTutorials.eTutorials_MoveStop:
                        SetUpMoveStop();
                        break;

                    case eTutorials.eTutorials_MoveBlock:
                        SetUpMoveBlock();
                        break;

                    case eTutorials.eTutorials_Attack_Sword:
                        SetUpAttackSword();
                        break;

                    case eTutorials.eTutorials_Attack_Gun:
                        SetUpAttackGun();
                        break;
                }


            }
            else if (TutorialMode == eTutorials.eTutorials_Attach)
            {
                SetUpAttach();
            }
            else if (TutorialMode == eTutorials.eTutorials_JumpClimbLeft)
            {
                // Wall jump starts only when the player is below the trigger and not falling fast.
                // For example, a vertical velocity of -1 passes, while -3 fails and clears
                // thePlayerAI.
                if (thePlayer.transform.position.y < transform.position.y)
                {
                    if (thePlayer.rigidbody.velocity.y > -2.0f)
                    {
                        SetUpWallJumpLeft();
                    }
                    else
                    {
                        thePlayerAI = null;
                    }
                }
                else
                {
                    thePlayerAI = null;
                }
            }
            else if (TutorialMode == eTutorials.eTutorials_JumpClimbRight)
            {
                // Same entry test as the left wall jump.
                if (thePlayer.transform.position.y < transform.position.y)
                {
                    if (thePlayer.rigidbody.velocity.y > -2.0f)
                    {
                        SetUpWallJumpRight();
                    }
                    else
                    {
                        thePlayerAI = null;
                    }
                }
                else
                {
                    thePlayerAI = null;
                }
            }
            else if (TutorialMode == eTutorials.eTutorials_ZSwipe)
            {
                // Z-swipe keeps time running and removes the nearest poster's BoxCollider. It then
                // hands the entering collider to that poster directly.
                TurnOnElements4Tutorial();
                theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[0] : sInstructionsEN[0];
    
                thePoster = FindClosetPoster();
                
                if ( thePoster)
                {
                    Destroy(thePoster.GetComponent<BoxCollider>());
                    thePoster.TriggerOnTriggerEnter(thePlayer);
                    bTurnOnSwipeCheck = true;
                }
                else
                {
                    Debug.LogWarning("No poster found for tutorial.");
                }
            }
            else if (TutorialMode == eTutorials.eTutorials_ReleaseFromSwing)
            {
                SetUpReleaseFromSwing();
            }
                
            
        }        
    }

    void Setup()
    {
        // Finds the HUD camera and player by tag, then the Instructions text under
        // PanelManager/LifeMeterPanel and the PauseButton. It creates a new TouchControl and hides
        // the text and hint. If either tagged object is missing, only a warning is logged and the
        // other fields stay unset.
        theInGameCamera = GameObject.FindWithTag("GUICamera");
        thePlayer = GameObject.FindWithTag("Player");

        if(theInGameCamera && thePlayer)
        {
            Transform thePanels = theInGameCamera.transform.FindChild("PanelManager");
            Transform theTextPanel = thePanels.transform.FindChild("LifeMeterPanel");

            theTouch = new TouchControl(100f, 100f, .1f);
           
            theArrow = transform.FindChild("Arrow");

            theInstructions = theTextPanel.FindChild("Instructions").GetComponent<TextMesh>();

            thePauseButton = GameObject.Find("PauseButton").GetComponent<UIButton>();

            theInstructions.gameObject.active = false;
            theArrow.gameObject.active = false;
            // The Instructions object's first child is shown and hidden together with the text in
            // every toggle in this class.
            theInstructions.transform.GetChild(0).gameObject.active = false;

        }
        else
        {
            Debug.LogWarning("In Game Hud Camera Not found for Tutorial Triggers");
        }
    }

    void TurnOnElements4Tutorial()
    {
        // Disables the player's testControl on its Touch Control child, so the usual touch
        // handling is off while this tutorial reads gestures.
        thePlayer.transform.FindChild("Touch Control").GetComponent<testControl>().enabled = false;
        // Silences all audio except the MusicController object. The music is paused separately so
        // TurnOffElements4Tutorial can play it again.
        string[] thingsToExceptPause = { "MusicController"};
        InGameHud.SelectiveTurnOffAllAudio(thingsToExceptPause);
        GameObject theMusicController = GameObject.Find("MusicController");

        if(theMusicController)
        {
            theMusicController.GetComponent<AudioSource>().Pause();
        }

        thePlayerAI.InitInputPause(0, string.Empty);

        // Every mode except Z-swipe freezes the game by setting the time scale to 0.
        if(TutorialMode != eTutorials.eTutorials_ZSwipe)
        {
            Time.timeScale = 0.0f;
        }
        

        theInstructions.gameObject.active = true;
        theInstructions.transform.GetChild(0).gameObject.active = true; 

        // Stays disabled until TurnOffElements4Tutorial sets it back to NORMAL.
        thePauseButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
    }

    void TurnOffElements4Tutorial()
    {
        // Undoes TurnOnElements4Tutorial: re-enables touch control, plays the music, unpauses the
        // AI and restores a time scale of 1 even for Z-swipe. It also hides the hint as well as
        // the text.
        thePlayer.transform.FindChild("Touch Control").GetComponent<testControl>().enabled = true;
        GameObject theMusicController = GameObject.Find("MusicController");

        if(theMusicController)
        {
            theMusicController.GetComponent<AudioSource>().Play();
        }

        thePlayerAI.UnPause();

        Time.timeScale = 1.0f;
        theInstructions.gameObject.active = false;
        theArrow.gameObject.active = false;
        theInstructions.transform.GetChild(0).gameObject.active = false;

        thePauseButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
    }

	Vector3 FindClosetEnemy()
	{
		// Returns the position of the Enemy-tagged object nearest the hint and records that object
		// in theClosetEnemy; with no enemies it returns the zero vector. The nCount test makes the
		// first enemy the starting candidate, and later ones replace it only if strictly closer,
		// so ties keep the earlier one.
		Vector3 theTarget = new Vector3(0.0f, 0.0f, 0.0f);
		float currDistance = 0.0f;
		int nCount = 0;

		GameObject[] theEnemies = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject theEnemy in theEnemies)
		{
			float nDistance = Vector3.Distance(theArrow.position, theEnemy.transform.position);
			if (nDistance < currDistance || nCount == 0)
			{
				currDistance = nDistance;
				theTarget = theEnemy.transform.position;
                theClosetEnemy = theEnemy;
			}

			++nCount;
		}

        if(!theClosetEnemy)
        {
            Debug.LogWarning("No Enemy for in scene for the tutorial.");
        }


		return theTarget;
		
	}

    IEnumerator WaitForThisTime(float fTime, eTutorials theTut)
	{
        // Second stage of the block and gun modes, started right after the first-stage tap.
        // StartCoroutine runs this up to its first yield at once, so the tap region is reset to
        // none in that same frame.
        theTouch.GetTapRegion = eTapRegion.eTapRegion_None;

        // WaitForSeconds counts scaled time, so this wait relies on TurnOffElements4Tutorial
        // having set the time scale back to 1 before the coroutine started.
        yield return new WaitForSeconds(fTime);

        if(theTut == eTutorials.eTutorials_MoveBlock)
        {
            thePlayerAI.SetMovementDirection(MOVEDIR.STOP_DIRECTION);
            thePlayerAI.PlayAnim("Idle_P_");

            theArrow.gameObject.active = true;
            theArrow.renderer.material.mainTexture = theTouchTex;
            theArrow.transform.position = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, theArrow.position.z);

            theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[1] : sInstructionsEN[1];
        }
        else if(theTut == eTutorials.eTutorials_Attack_Gun)
        {
            theArrow.gameObject.active = false;
            theInGameCamera.GetComponent<InGameHud>().theLines.gameObject.active = true;
            theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[2] : sInstructionsEN[2];
        }

        // Re-pauses for the second stage. Setting NextTutorialMode last switches DoMoveBlock or
        // DoMoveGun to their second-stage checks only after the new hint is in place.
        TurnOnElements4Tutorial();
        NextTutorialMode = theTut;
    }

    PosterScript FindClosetPoster()
	{

        // Picks the PosterScript nearest this trigger, not the hint. The first poster seeds the
        // search, and later ones replace it only when strictly closer. Returns null when the scene
        // has no posters, which OnTriggerEnter checks.
        float currDistance = 0.0f;
		int    nCount      = 0;
        PosterScript thePosterAlmostHere = null;

		PosterScript[] posters = FindObjectsOfType(typeof(PosterScript)) as PosterScript[];

        foreach (PosterScript poster in posters)
		{
			float nDistance = Vector3.Distance(transform.position, poster.transform.position);
			if (nDistance < currDistance || nCount == 0)
			{
				currDistance = nDistance;
				thePosterAlmostHere = poster;				
			}

			++nCount;
		}

        if(!thePosterAlmostHere)
        {
            Debug.LogWarning("No posters in the scene.");
        }

		return thePosterAlmostHere;
	}

    void SetupForFirstTutorial()
    {
        // The tag lookup is checked first, so the player lookup below only runs once a HUD camera
        // exists.
        if (GameObject.FindWithTag("GUICamera") && TutorialMode == eTutorials.eTutorials_MoveRightLeft && !bTurnOnSwipeCheck)
        {
            thePlayer = GameObject.FindGameObjectWithTag("Player");
            thePlayerAI = thePlayer.GetComponent<AIScript>();
            theInGameCamera = GameObject.FindWithTag("GUICamera");

            // If the player is still airborne nothing is set up, and the next Update tries again.
            if (thePlayerAI.bIsOnGround && theInGameCamera)
            {
                
                 this.Setup();
				
                // Set here so later frames skip this method and Update starts polling for the
                // right swipe.
                bTurnOnSwipeCheck = true;
                TurnOnElements4Tutorial();
                theArrow.gameObject.active = true;
                theArrow.renderer.material.mainTexture = theArrowTex;
                theArrow.transform.position = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, theArrow.position.z);

                theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[3] : sInstructionsEN[3];
            }
        }
    }

    void DoMoveRight()
    {
        // A right swipe or releasing the U key completes the step. TurnOffElements4Tutorial runs
        // first so the AI is unpaused and time is restored when the move arrives. Destroying the
        // trigger ends the tutorial so it cannot run twice.
        if (theTouch.GetTouchZone == eTouchZone.RIGHT || Input.GetKeyUp(KeyCode.U))
        {
            TurnOffElements4Tutorial();
            thePlayerAI.RightInput(1.0f);
            Destroy(gameObject);
        }
    }

    void DoMoveRoll()
    {
        // Same pattern as DoMoveRight, with a downward swipe sent as DownInput.
        if (theTouch.GetTouchZone == eTouchZone.DOWN || Input.GetKeyUp(KeyCode.U))
        {
            TurnOffElements4Tutorial();
            thePlayerAI.DownInput(1.0f);
            Destroy(gameObject);
        }
    }

    void DoMoveWallJumpLeft()
    {
        // Same pattern, with an up-left swipe sent as UpLeftInput.
        if (theTouch.GetTouchZone == eTouchZone.UP_LEFT || Input.GetKeyUp(KeyCode.U))
        {
            TurnOffElements4Tutorial();
            thePlayerAI.UpLeftInput(1.0f);
            Destroy(gameObject);
        }
    }

    void DoMoveWallJumpRight()
    {
        // DoMoveWallJumpRight and DoMoveUpRight accept the same up-right swipe and send the same
        // UpRightInput. They differ only in which SetUp method prepared the hint.
        if (theTouch.GetTouchZone == eTouchZone.UP_RIGHT || Input.GetKeyUp(KeyCode.U))
        {
            TurnOffElements4Tutorial();
            thePlayerAI.UpRightInput(1.0f);
            Destroy(gameObject);
        }
    }

    void DoMoveUpRight()
    {
        if (theTouch.GetTouchZone == eTouchZone.UP_RIGHT || Input.GetKeyUp(KeyCode.U))
        {
            TurnOffElements4Tutorial();
            thePlayerAI.UpRightInput(1.0f);
            Destroy(gameObject);
        }
    }

    void DoMoveStop()
    {
        // Only a centre tap completes the stop step; unlike the swipe steps there is no U-key
        // alternative.
        if(theTouch.GetTapRegion == eTapRegion.eTapRegion_Center)
        {
            TurnOffElements4Tutorial();
            thePlayerAI.TapInput(1.0f);
            Destroy(gameObject);
        }
    }

    void DoMoveBlock()
    {
        // Stage one, set by SetUpMoveBlock: a centre tap stops the player and restores time so the
        // 0.001-second wait can elapse. The coroutine then re-pauses play and moves
        // NextTutorialMode to MoveBlock.
        if (NextTutorialMode == eTutorials.eTutorials_MoveStop)
        {
            if (theTouch.GetTapRegion == eTapRegion.eTapRegion_Center)
            {
                TurnOffElements4Tutorial();
                thePlayerAI.TapInput(1.0f);
                StartCoroutine(this.WaitForThisTime(.001f, eTutorials.eTutorials_MoveBlock));
            }
        }
        else if (NextTutorialMode == eTutorials.eTutorials_MoveBlock)
        {
            // Stage two: a hold or releasing U starts the block. The flag is cleared so Update
            // stops dispatching while WaitToReleaseBlock runs, and that coroutine, not this
            // method, destroys the trigger.
            if (theTouch.GetSwipeLength == eSwipeLength.HOLD || Input.GetKeyUp(KeyCode.U))
            {
                TurnOffElements4Tutorial();
                thePlayerAI.CheckBlockStuffs();
                StartCoroutine(this.WaitToReleaseBlock(1.0f));
                bTurnOnSwipeCheck = false;
            }
        }
    }

    IEnumerator WaitToReleaseBlock( float fTime )
    {
        // Holds the block for one second of scaled time, then clears the defend timer, plays the
        // block-end animation and removes the trigger.
        yield return new WaitForSeconds(fTime);
        thePlayerAI.SetDefendTimer(0.0f);
        thePlayerAI.PlayAnim("Atk_Block_End");
        Destroy(gameObject);
    }

    void DoMoveAttach()
    {
        // Completes on a centre tap or U; no input is forwarded to the AI, only play is restored.
        if(theTouch.GetTapRegion == eTapRegion.eTapRegion_Center || Input.GetKeyUp(KeyCode.U))
        {
            TurnOffElements4Tutorial();
            Destroy(gameObject);
        }
    }

    void DoMoveSword()
    {
        // The side of the tap chooses the attack: the right side passes true to Decide and the
        // left side passes false. Either way, the HUD lines shown for this step are hidden.
        if(theTouch.GetTapRegion == eTapRegion.eTapRegion_SideRight)
        {
            TurnOffElements4Tutorial();
            theInGameCamera.GetComponent<InGameHud>().theLines.gameObject.active = false;
            thePlayer.GetComponent<AttackScript>().Decide(true);
            Destroy(gameObject);
        }
        else if(theTouch.GetTapRegion == eTapRegion.eTapRegion_SideLeft)
        {
            TurnOffElements4Tutorial();
            theInGameCamera.GetComponent<InGameHud>().theLines.gameObject.active = false;
            thePlayer.GetComponent<AttackScript>().Decide(false);
            Destroy(gameObject);
        }
    }

    void DoMoveGun()
    {
        // Stage one works like DoMoveBlock's: a centre tap stops the player. WaitForThisTime then
        // shows the lines and the second text and sets NextTutorialMode to Attack_Gun.
        if (NextTutorialMode == eTutorials.eTutorials_MoveStop)
        {
            if (theTouch.GetTapRegion == eTapRegion.eTapRegion_Center)
            {
                TurnOffElements4Tutorial();
                thePlayerAI.TapInput(1.0f);
                StartCoroutine(this.WaitForThisTime(.001f, eTutorials.eTutorials_Attack_Gun));
            }
        }
        else if (NextTutorialMode == eTutorials.eTutorials_Attack_Gun)
        {
            // Stage two repeats DoMoveSword's side-tap handling.
            if (theTouch.GetTapRegion == eTapRegion.eTapRegion_SideRight)
            {
                TurnOffElements4Tutorial();
                theInGameCamera.GetComponent<InGameHud>().theLines.gameObject.active = false;
                thePlayer.GetComponent<AttackScript>().Decide(true);
                Destroy(gameObject);
            }
            else if (theTouch.GetTapRegion == eTapRegion.eTapRegion_SideLeft)
            {
                TurnOffElements4Tutorial();
                theInGameCamera.GetComponent<InGameHud>().theLines.gameObject.active = false;
                thePlayer.GetComponent<AttackScript>().Decide(false);
                Destroy(gameObject);
            }
        }
    }

    void DoReleaseFromRope()
    {
        // Same gesture and input as DoMoveRight, used here to let go of the swing.
        if (theTouch.GetTouchZone == eTouchZone.RIGHT || Input.GetKeyUp(KeyCode.U))
        {
            TurnOffElements4Tutorial();
            thePlayerAI.RightInput(1.0f);
            Destroy(gameObject);
        }
    }

    void SetUpMoveJump()
    {
        // Most SetUp methods share this shape. They pause through TurnOnElements4Tutorial and put
        // the hint at the player's x and y while keeping its own z. They then choose its texture
        // and rotation and show the matching text index.
        this.TurnOnElements4Tutorial();
        theArrow.gameObject.active = true;
        theArrow.renderer.material.mainTexture = theArrowTex;
        theArrow.transform.position = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, theArrow.position.z);
        theArrow.transform.eulerAngles = new Vector3(315.0f, 270.0f, 90.0f);

        theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[4] : sInstructionsEN[4];
    }

    void SetUpWallJumpLeft()
    {
        this.TurnOnElements4Tutorial();
        theArrow.gameObject.active = true;
        theArrow.renderer.material.mainTexture = theArrowTex;
        // The wall-jump hint sits 5 units above the player instead of at its centre.
        theArrow.transform.position = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y + 5.0f, theArrow.position.z);
        // Differs from the right wall jump only in the first angle: 45 instead of 315, which is
        // -45.
        theArrow.transform.eulerAngles = new Vector3(45.0f, 270.0f, 90.0f);

        theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[5] : sInstructionsEN[5];
        // Wall-jump, attach and release modes set the check flag themselves, since they fall
        // outside the OnTriggerEnter branch that sets it.
        bTurnOnSwipeCheck = true;
    }

    void SetUpWallJumpRight()
    {
        this.TurnOnElements4Tutorial();
        theArrow.gameObject.active = true;
        theArrow.renderer.material.mainTexture = theArrowTex;
        theArrow.transform.position = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y + 5.0f, theArrow.position.z);
        theArrow.transform.eulerAngles = new Vector3(315.0f, 270.0f, 90.0f);

        theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[6] : sInstructionsEN[6];
        bTurnOnSwipeCheck = true;
    }

    void SetUpRoll()
    {
        this.TurnOnElements4Tutorial();
        theArrow.gameObject.active = true;
        theArrow.renderer.material.mainTexture = theArrowTex;
        theArrow.transform.position = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, theArrow.position.z);
        theArrow.transform.eulerAngles = new Vector3(0.0f, 90.0f, 270.0f);

        theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[7] : sInstructionsEN[7];
    }

    void SetUpMoveStop()
    {
        this.TurnOnElements4Tutorial();
        theArrow.gameObject.active = true;
        // Uses the touch icon instead of the arrow texture, matching a step that asks for a tap.
        theArrow.renderer.material.mainTexture = theTouchTex;
        theArrow.transform.position = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, theArrow.position.z);

        theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[8] : sInstructionsEN[8];
    }

    void SetUpMoveBlock()
    {
        // Stops the player before pausing, so the block step starts with the player standing.
        thePlayerAI.SetMovementDirection(MOVEDIR.STOP_DIRECTION);
        this.TurnOnElements4Tutorial();

        // Starts the two-stage block flow at its stop stage; DoMoveBlock and WaitForThisTime
        // advance it.
        NextTutorialMode = eTutorials.eTutorials_MoveStop;

        theArrow.gameObject.active = true;
        theArrow.renderer.material.mainTexture = theTouchTex;
        theArrow.transform.position = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, theArrow.position.z);

        theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[9] : sInstructionsEN[9];

    }

    void SetUpAttackSword()
    {
        this.TurnOnElements4Tutorial();

        // Shows the HUD lines that the sword text asks the player to tap outside of.
        theInGameCamera.GetComponent<InGameHud>().theLines.gameObject.active = true;

        theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[10] : sInstructionsEN[10];
    }

    void SetUpAttackGun()
    {
        // The gun mode also starts at its stop stage; WaitForThisTime later hides this hint and
        // shows the lines.
        NextTutorialMode = eTutorials.eTutorials_MoveStop;
        TurnOnElements4Tutorial();

        theArrow.gameObject.active = true;
        theArrow.renderer.material.mainTexture = theTouchTex;
        theArrow.transform.position = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, theArrow.position.z);
        // Enlarges the touch icon to 5 on x and z.
        theArrow.transform.localScale = new Vector3(5.0f, 1f, 5.0f);

        theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[11] : sInstructionsEN[11];
    }

    void SetUpAttach()
    {
        // No hint is shown for attach, only the text.
        TurnOnElements4Tutorial();
        theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[12] : sInstructionsEN[12];
        bTurnOnSwipeCheck = true;
    }

    void SetUpReleaseFromSwing()
    {
        TurnOnElements4Tutorial();
        theArrow.gameObject.active = true;
        theArrow.renderer.material.mainTexture = theArrowTex;
        theArrow.transform.position = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, theArrow.position.z);
        theInstructions.text = (sLanguage == LANGUAGE_SPANISH) ? sInstructionsES[13] : sInstructionsEN[13];
        bTurnOnSwipeCheck = true;
    }
}
