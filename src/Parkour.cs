/*
 * On each call, decides whether a grounded, moving character should vault or climb. It casts seven
 * horizontal rays ahead at stepped heights and keeps the highest one that hits something
 * climbable. HandleParkour drives the flow: ScanAhead fills nNextTargetDelta and lastGoodHit, and
 * the hit row chooses leap or climb. SetupVaultInfo then launches the character by setting its
 * rigidbody velocity and animation. The constructor must receive an object carrying
 * CharacterScript, since every path reads pCharScript.
 */
using UnityEngine;

public class Parkour
{
    public enum eQueuedInput
    {
        eQueuedInput_None = 0,
        eQueuedInput_Up,
        eQueuedInput_Down,
        eQueuedInput_Tap,
    };

    // private -----------------------------------------
    private struct QueuedJump
    {
        public bool bNeedInput;
    };

    private enum eVaultType
    {
        eVaultType_None = 0,
        eVaultType_Leap,
        eVaultType_Climb,
    }

    /// <summary>
    /// TOP_HIT_MISS is one below the lowest scan row, so it can never be mistaken for a real hit
    /// row; rows run from TOP_LOW_LIM to TOP_HIGH_LIM.
    /// </summary>
    private const int TOP_HIT_MISS = -4;
    private const int TOP_LOW_LIM = -3;
    private const int TOP_HIGH_LIM = 3;

    private RaycastHit rcHit;
    /// <summary>
    /// lastGoodHit keeps the hit of the highest accepted row, because rcHit is overwritten by later
    /// rays and by the ground check.
    /// </summary>
    private RaycastHit lastGoodHit;
    private GameObject pPlayer;
    private CharacterScript pCharScript;

    private int nNextTargetDelta;
    private eVaultType eCurVault = eVaultType.eVaultType_None;

    /// <summary>
    /// scanDistance is the horizontal reach of each ray; rayCastYDelta is the vertical spacing
    /// between rows.
    /// </summary>
    private float scanDistance = 6.0f;
    private float rayCastYDelta = 2.0f;

    /// <summary>
    /// Launch velocities: x is a magnitude whose sign comes from GetDirFloat, and y is upward
    /// speed.
    /// </summary>
    private Vector3 vVaultUp = new Vector3(11.0f, 10.0f, 0f);
    private Vector3 vVaultAcross = new Vector3(9.0f, 8.0f, 0.0f);
    private Vector3 vVaultDown = new Vector3(9.0f, 5.0f, 0.0f);
    private Vector3 vVaultDown2 = new Vector3(7.0f, 5.0f, 0f);
    private Vector3 vVaultDown3 = new Vector3(6.5f, 5.0f, 0f);
    private Vector3 vStartTwoClimb = new Vector3(9.0f, 4.0f, 0.0f);


	public Parkour( GameObject pObj )
    {
        pPlayer = pObj;
        if (null != pPlayer)
        {
            pCharScript = pPlayer.GetComponent<CharacterScript>();
            if (null == pCharScript)
            {
                Debug.LogWarning("Char Script Null!!");
            }
        }
        else
        {
            Debug.LogWarning("Player Null!!");
        }
	}

    public void SetQueue(eQueuedInput inInput)
    {
        Debug.LogWarning( inInput );
    }

    public void DoShitSon()
    {
    }



    public void HandleParkour()
    {
        if (null == pCharScript)
        {
            Debug.LogError("charscript not found");
            return;
        }

        // Reaching the ground clears bParkourControl.
        if (pCharScript.bIsOnGround)
        {
            if (pCharScript.bParkourControl)
            {
                pCharScript.bParkourControl = false;
            }

        }

        if (eVaultType.eVaultType_None == eCurVault)
        {

            int nNewHitDelta = TOP_HIT_MISS;
            eVaultType eNewVaultType = eVaultType.eVaultType_None;

            // The caller seeds the result with TOP_HIT_MISS because ScanAhead leaves it untouched
            // when no ray hits.
            if (ScanAhead(ref nNewHitDelta) == true)
            {
                nNextTargetDelta = nNewHitDelta;


                // Rows 2 and 3, where the obstacle top is above the character, mean climb; rows -3
                // to 1 mean leap.
                switch (nNewHitDelta)
                {
                    case 2:
                    case 3:
                        {
                            eNewVaultType = eVaultType.eVaultType_Climb;
                        }
                        break;
                    default:
                        {
                            eNewVaultType = eVaultType.eVaultType_Leap;
                        }
                        break;
                }
                // A vault only starts from a grounded, NORMAL, unpaused state.
                if ((pCharScript.bIsOnGround == true) && (pCharScript.MovementState == MOVEMENTSTATE.NORMAL) && (pCharScript.InputIsPaused() == false))
                {
                    SetupVaultInfo(eNewVaultType);
                }
            }
        }
        // Cleared on every call, so the vault type set by SetupVaultInfo lasts only until the end
        // of this call.
        eCurVault = eVaultType.eVaultType_None;
    }

    public void ResetParkourData()
    {
        eCurVault = eVaultType.eVaultType_None;
    }



    private float GetDirFloat()
    {
        // Any direction other than LEFT, including NO_DIRECTION, yields +1.
        return pCharScript.MoveDirection == MOVEDIR.LEFT_DIRECTION ? -1.0f : 1.0f;
    }

    private bool ScanAhead(ref int nTopHit)
    {
        // Returns early while airborne or standing still, leaving nTopHit as given.
        if ((pCharScript.bIsOnGround == false) || (pCharScript.MoveDirection == MOVEDIR.NO_DIRECTION))
        {
            return false;
        }
        float fDir = GetDirFloat();

        // Rays go from the lowest row upward, so a later hit overwrites an earlier one and nTopHit
        // ends as the highest hitting row. Origin height is i*2-2: row -3 starts 8 units below the
        // position, and row 3 starts 4 units above it.
        for (int i = TOP_LOW_LIM; i <= TOP_HIGH_LIM; ++i)
        {
            if (Physics.Raycast(pPlayer.transform.position + new Vector3(0.3f * fDir, (i * rayCastYDelta) - 2.0f, 0.0f),
                fDir * Vector3.right, out rcHit, scanDistance, pCharScript.GetClimbable()))
            {
                // For the two highest rows the obstacle must be more than 2 units away in x, and a
                // closer hit resets to a miss. A hit on row 3 can still override a rejected row 2.
                if (i > 1)
                {
                    float fDist = Mathf.Abs(pPlayer.transform.position.x - rcHit.point.x);

                    if (fDist > 2.0f)
                    {
                        nTopHit = i;
                        lastGoodHit = rcHit;
                    }
                    else
                    {
                        nTopHit = TOP_HIT_MISS;
                    }
                }
                else
                {
                    nTopHit = i;
                    lastGoodHit = rcHit;
                }
            }
        }
        if (TOP_HIT_MISS != nTopHit)
        {
            // For leap rows -3 to 0, a 2-unit downward ray checks for ground just ahead of the
            // character; finding ground cancels the vault.
            if (nTopHit < 1)
            {
                if (Physics.Raycast(pPlayer.transform.position + new Vector3(0.3f * fDir, 0.0f, 0.0f), -Vector3.up, out rcHit, 2.0f, pCharScript.GetGroundCheck()))
                {
                    return false;
                }
            }
            return true;
        }
        return false;

    }



	void Start()
    {
	
	}

    private void SetupVaultInfo(eVaultType eType)
    {
        float fVaultPauseTime = 0.15f;
        eCurVault = eType;

        // Clearing bIsOnGround makes ScanAhead return false, so no further vault starts until it
        // is set true again.
        pCharScript.bIsOnGround = false;

        if (pCharScript.MovementState != MOVEMENTSTATE.CLIMBING)
        {
            // Leap rows pick a velocity by height; for example, row 0 moving left gives (-9, 8,
            // 0). Rows -1 to 1 also call InitInputPause with 0.15 and "Run_DblObjVal_St" and
            // assign PlayAnim to pCharScript.Func.
            if (eType == eVaultType.eVaultType_Leap)
            {
                if (TOP_LOW_LIM == nNextTargetDelta)
                {
                    pCharScript.PlayAnim("Jump_Loop_Down_P_");
                    pPlayer.rigidbody.velocity = new Vector3(GetDirFloat() * vVaultDown3.x, vVaultDown3.y, vVaultDown3.z);
                }
                else if (-2 == nNextTargetDelta)
                {
                    pCharScript.PlayAnim("Jump_Loop_Down_P_");
                    pPlayer.rigidbody.velocity = new Vector3(GetDirFloat() * vVaultDown2.x, vVaultDown2.y, vVaultDown2.z);
                }
                else if (-1 == nNextTargetDelta)
                {
                    pCharScript.InitInputPause(fVaultPauseTime, "Run_DblObjVal_St");
                    pCharScript.Func = new CharacterScript.DoSomethingWithThis(pCharScript.PlayAnim);
                    pPlayer.rigidbody.velocity = new Vector3(GetDirFloat() * vVaultDown.x, vVaultDown.y, vVaultDown.z);
                }
                else if (0 == nNextTargetDelta)
                {
                    pCharScript.InitInputPause(fVaultPauseTime, "Run_DblObjVal_St");
                    pCharScript.Func = new CharacterScript.DoSomethingWithThis(pCharScript.PlayAnim);
                    pPlayer.rigidbody.velocity = new Vector3(GetDirFloat() * vVaultAcross.x, vVaultAcross.y, vVaultAcross.z);
                }
                else if (1 == nNextTargetDelta)
                {
                    pCharScript.InitInputPause(fVaultPauseTime, "Run_DblObjVal_St");
                    pCharScript.Func = new CharacterScript.DoSomethingWithThis(pCharScript.PlayAnim);
                    pPlayer.rigidbody.velocity = new Vector3(GetDirFloat() * vVaultUp.x, vVaultUp.y, vVaultUp.z);
                }
            }
            else if( eType == eVaultType.eVaultType_Climb )
            {
                // Climb needs the hit within 3 units in x. Combined with ScanAhead's over-2 rule,
                // only obstacles 2 to 3 units away launch with vStartTwoClimb, and other climbs
                // set no velocity.
                if (( 2 == nNextTargetDelta ) && (Mathf.Abs(lastGoodHit.point.x - pPlayer.transform.position.x) < 3.0f ))
                {
                    pPlayer.rigidbody.velocity = new Vector3(GetDirFloat() * vStartTwoClimb.x, vStartTwoClimb.y, vStartTwoClimb.z);
                }
                else if ((3 == nNextTargetDelta) && (Mathf.Abs(lastGoodHit.point.x - pPlayer.transform.position.x) < 3.0f))
                {
                    pPlayer.rigidbody.velocity = new Vector3(GetDirFloat() * vStartTwoClimb.x, vStartTwoClimb.y, vStartTwoClimb.z);
                }
            }
        }
    }

    /// <summary>
    /// True while eCurVault holds a vault type.
    /// </summary>
    public bool VaultingRunning()
    {
        if (eVaultType.eVaultType_None != eCurVault)
        {
            return true;
        }
        return false;
    }
}
