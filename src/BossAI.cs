using UnityEngine;
using System.Collections;


public class BossAI : MonoBehaviour {
	// -----------------====== Data Members ======-----------------  
	public enum eSoundType {
		eSoundType_Attack,
		eSoundType_Damage
	};
	
	protected enum eBossState {
		
		Idle			= 0,
		Searching		= 1 << 1,
		Moving			= 1 << 2,
		Attacking		= 1 << 3,
		Jumping			= (1 << 4) | (1 << 2) | (1 << 1),
		Dying			= 512 + (1 << 6) + (1 << 4) + (1 << 2) + (1 << 1),
	};
	protected bool					bEnraged;
	public float					fHitpoints;
	private float					fTotalHitPoints;			// Total HP
	private float					fLastHitPoints;				// So we can update boss health
	protected float					DETHTIME		= 3.0f;		// how long until boss does some specific actions
	public float 					fSightRange;				// Enemy Sight Distance
	public float					fMoveSpeed 		= 5.0f;		// Enemy Move Speed
	
	protected float					fDelay;						// how long to sleep between giving the player moments to breathe
	protected float					fNextDecision;				// Time for next decision
	protected float					fDir;						// direction for bruiser to face
	protected float					fThisFrameDistance;
	protected float					fQueueCustomAction;
	protected float					fDesiredDir;
	
	protected Transform				playerTransform;			// Player location and extra data to get to it
	protected CharacterScript 		pCharScript;
	
	// animation sound stuff
	protected Animation				bossAnimation;
	protected string				sCurrentAnim		= string.Empty;

	protected eBossState			lastBossState;
	private eBossState				theBossState;

	// -----------------====== Functions ======----------------- 
	// used to consolidate and abstract the real state stuff
	protected eBossState GetState() {
		return theBossState;
	}
	protected eBossState GetLastState() {
		return lastBossState;
	}
	
	protected void SetState(eBossState stateToSet) {
		theBossState = stateToSet;
	}
		
	protected void AddState(eBossState stateToAdd) {
		theBossState |= stateToAdd;
	}
	
	protected bool GetStateActive(eBossState stateToCheck) {
		return ((theBossState & stateToCheck) == (eBossState)0x00000000) ? false : true;
	}
		
	protected void ToggleStateOnOff(eBossState stateToToggle) {
		theBossState ^= stateToToggle;
	}
	
	protected virtual float PlayAnimation(string clipName) {

		if (null != bossAnimation) {
			if (null != bossAnimation[clipName] && null != bossAnimation[clipName].clip) {
				sCurrentAnim = clipName;
				bossAnimation.Play(clipName);
				return Mathf.Abs(bossAnimation[clipName].length / bossAnimation[clipName].speed);
			}
			else {
				return -1;
			}
		}
		else {
			return -1;
		}
	}

	protected bool bBreakOutOfMoveToPoint;
	
	// Boss can only die once and only once
	private bool bOnlyDieOnce	= true;
	protected bool bMoveToPoint;
	protected Vector3 vGotoPoint;
	
	void Start ()
	{
		bLookForInGameGui = true;
		fTotalHitPoints = fHitpoints;
		fLastHitPoints = fHitpoints;
		
		if (!rigidbody)
			gameObject.AddComponent<Rigidbody>();

		Init();
		
		bMoviePlayed = false;

	}
	
	protected virtual void Init()
	{
		if (GameObject.FindWithTag("Player"))
			playerTransform = GameObject.FindWithTag("Player").transform;

		if (playerTransform)
			pCharScript = playerTransform.GetComponent<CharacterScript>();

		if (MainGame.GetDataManager != null && !bSpeedScaled) {
			fMoveSpeed = MainGame.GetDataManager.SetDifficulty4Enemies(fMoveSpeed);
			bSpeedScaled = true;
		}
	}
	
	// health bar
	float fBossHealthBarY;
	bool bLookForInGameGui;
	bool bSpeedScaled;
	float fScaleXofHealthBar;
	protected bool bMoviePlayed;
	
	GameObject theInGameHudCamera;
	InGameHud theInGameHud;

	protected float GetDistFromPlayer() {
		if (playerTransform) {
			if (playerTransform.position.x < transform.position.x) fDir = -1.0f;
			else fDir = 1.0f;
			return Vector3.Distance(playerTransform.position, transform.position);
		}

		return 9999.0f;
	}
	
	// This will return a 1 if the player is in the same direction the body is facing
	// and a -1 if the player is in the opposite direction that the body is facing
	// and returns 0 if the boss is straight on with the body
	// The goto point is taken into account too.
	protected float GetRelativeDirectionToMe() {
		
		float fFacingDirToApproach = bMoveToPoint ? fDesiredDir : fDir;
		
		int nDirection = GetGeneralDirectionFromMe();
		
		if (nDirection < 0) {
			if (fFacingDirToApproach < 0)
				return 1.0f;
			else
				return -1.0f;
		} else if (nDirection > 0) {
			if (fFacingDirToApproach < 0)
				return -1.0f;
			else
				return 1.0f;
		} 
		return 0.0f;	
	}
	
	// this will return a 1 if the Player is located to the right of the boss
	// and -1 if the player is located to the left of the boss
	// and 0 if the boss is straight on with the body
	protected int GetGeneralDirectionFromMe() {
		if (playerTransform.position.x < transform.position.x)
			return -1;
		else if (playerTransform.position.x > transform.position.x) 
			return 1;
		else
			return 0;
	}
	
	protected IEnumerator DeathTimer(float time) {
		yield return new WaitForSeconds(time);
		if (!bMoviePlayed && MainGame.GetDataManager != null) {
			string sMovieToPlay = string.Empty;
			if(MainGame.GetDataManager.GetCurrentSceneName == "Level 3-2") {
 				sMovieToPlay = "NonLanguage/Lvl03_End_burning.m4v";
			}
			if (string.Empty != sMovieToPlay) {
				iPhoneUtils.PlayMovie(sMovieToPlay, Color.black, iPhoneMovieControlMode.CancelOnTouch);
				bMoviePlayed = true;
			}
		
		}
		MainGame.EndLevel(playerTransform.collider);
	}
	
	protected virtual void Update() {
	
		if (bLookForInGameGui) {
			theInGameHudCamera = GameObject.Find("InGameHudCamera");
			if (theInGameHudCamera) {
				theInGameHud = theInGameHudCamera.GetComponent<InGameHud>();
			}

			if (theInGameHud && theInGameHudCamera) {
				theInGameHud.theBossHealthOverLay.gameObject.active = true;
				theInGameHud.theBossHealth.gameObject.active = true;
				fBossHealthBarY = theInGameHud.theBossHealthOverLay.transform.localPosition.y;

				fScaleXofHealthBar = theInGameHud.GetfScaleBossHealthX;
				Vector3 fixScale = theInGameHud.theBossHealth.transform.localScale;
				fixScale.x = fScaleXofHealthBar;
				theInGameHud.theBossHealth.renderer.material.color = Color.green;
				theInGameHud.theBossHealth.transform.localScale = fixScale;
				bLookForInGameGui = false;
			}
		}
		
		if (!playerTransform) {
			Init();
			if (!playerTransform)		// Check again if boss/player spawn in the same update
				return;
		}

		// Now for the logic update
		fThisFrameDistance = GetDistFromPlayer();

		if (fHitpoints <= 0.0f) {
			theBossState = eBossState.Dying;
		}

		if (GetState() == eBossState.Dying) {	// We are dying and cant do a thing about it
			DoDying();
		}
		else if (fQueueCustomAction != 0.0f &&									// check for custom queued action
			fQueueCustomAction < Time.realtimeSinceStartup)	{					// called from last frame
			
			DoCustomAction();													// possibly transition to break-off-from-attack-moving
		}	
		else if (fNextDecision < Time.realtimeSinceStartup &&					// Player in range
			fSightRange > fThisFrameDistance) {
		
			SelectState();
			
			if(GetStateActive(eBossState.Searching)) {
				DoSearching();
				if(fNextDecision > Time.realtimeSinceStartup)
					return;
			}
			
			if(GetStateActive(eBossState.Attacking)) {
				DoAttacking();
				if(fNextDecision > Time.realtimeSinceStartup)
					return;
			}
			
			if(GetStateActive(eBossState.Moving)) {
				DoMoving();
				if(fNextDecision > Time.realtimeSinceStartup)	
					return;
			}
		}
		else {
		
			DoIdle();

		}

		UpdateHealthBar();
		
	}
	
	// Boss Health Stuff
	void UpdateHealthBar() {

		if (theInGameHud) {
			if (fSightRange > fThisFrameDistance) {
				if (fBossHealthBarY == theInGameHud.theBossHealthOverLay.transform.localPosition.y) {
				theInGameHud.theBossHealthOverLay.gameObject.active = true;
				theInGameHud.theBossHealth.gameObject.active = true;
				}
			}
				if (fHitpoints != fLastHitPoints) {

					float fHealthRatio = fHitpoints / fTotalHitPoints;
					fLastHitPoints = fHitpoints;
					Vector3 fixScale = theInGameHud.theBossHealth.transform.localScale;
					if (fixScale.x > 0.0f) {
						fixScale.x = fScaleXofHealthBar * fHealthRatio;
						if (fixScale.x <= 0.0f) {
							// it appears to be malforrmed 
							// fixing it by hand when it's 0.0f
							fixScale.x = 0.0f;
						}
						theInGameHud.theBossHealth.transform.localScale = fixScale;
					}
					if (fHealthRatio < 0.25f) {
						theInGameHud.theBossHealth.renderer.material.color = Color.red;
					}
					else if (fHealthRatio < 0.50f) {
						theInGameHud.theBossHealth.renderer.material.color = new Color(1.0f, 0.549f, 0.0f);
					}
					else if (fHealthRatio < 0.75) {
						theInGameHud.theBossHealth.renderer.material.color = Color.yellow;
					}
				}
		}

	}
	

	public virtual void TakeDamage(){

	}
	
	// each virtual has an overridded version...
	protected virtual void DoIdle(){}
	protected virtual void SelectState() {}
	protected virtual void DoMoving() {}
	protected virtual void DoDying() {
	
		if (bOnlyDieOnce) {
			StartCoroutine(DeathTimer(DETHTIME));
			
			bOnlyDieOnce = false;
		}
	}
	protected virtual void DoSearching() {}
	protected virtual void DoAttacking() {}
	protected virtual void DoCustomAction() {}
	
	// sound array data members for each boss
	private		string[] BRUISE_ATTCKS	=	{ "Boss_Attack_1",
											  "Boss_Attack_2",
											  "Boss_Attack_3" };
	private		string[] BRUISE_DMG		=	{ "Boss_Dmge_1",
											  "Boss_Dmge_2" };
	
	private		string[] DESERT_ATTCKS	=	{ "DesertBoss_Attack_1",
											  "DesertBoss_Attack_2",
											  "DesertBoss_Attack_3" };
	private		string[] DESERT_DMG		=	{ "DesertBoss_Dmge_1",
											  "DesertBoss_Dmge_2",
											  "DesertBoss_Dmge_3" };
	
	private		string[] CAPN_ATTCKS1	=	{ "Capistrano_Attack_1-1",
											  "Capistrano_Attack_1-2" };
	private		string[] CAPN_ATTCKS2	=	{ "Capistrano_Attack_2-1",
											  "Capistrano_Attack_2-2" };
	private		string[] CAPN_DMG		=	{ "Capistrano_Dmge_1",
											  "Capistrano_Dmge_2",
											  "Capistrano_Dmge_3" };
	
	public string GetRandomSound(eSoundType eSound)
	{
		string retVal = string.Empty;
		int nRand = -1;

		if ("Bruiser" == name) {
			switch (eSound) {
			case eSoundType.eSoundType_Attack:
				nRand = Random.Range(0, BRUISE_ATTCKS.Length);
				retVal = BRUISE_ATTCKS[nRand];
				break;
			case eSoundType.eSoundType_Damage:
			default:
				nRand = Random.Range(0, BRUISE_DMG.Length);
				retVal = BRUISE_DMG[nRand];
				break;
			}	
		} else if ("Captain Capistrano" == name) {
			switch (eSound) {
			case eSoundType.eSoundType_Attack:
				if (sCurrentAnim.Contains("1")) {
					nRand = Random.Range(0, CAPN_ATTCKS1.Length);
					retVal = CAPN_ATTCKS1[nRand];
				} else {
					nRand = Random.Range(0, CAPN_ATTCKS2.Length);
					retVal = CAPN_ATTCKS2[nRand];
				}
				break;
			case eSoundType.eSoundType_Damage:
			default:
				nRand = Random.Range(0, CAPN_DMG.Length);
				retVal = CAPN_DMG[nRand];
				break;
			}
		} else if ("Highwayman" == name) {
			switch (eSound) {
			case eSoundType.eSoundType_Attack:
				nRand = Random.Range(0, DESERT_ATTCKS.Length);
				retVal = DESERT_ATTCKS[nRand];
				break;
			case eSoundType.eSoundType_Damage:
			default:
				nRand = Random.Range(0, DESERT_DMG.Length);
				retVal = DESERT_DMG[nRand];
				break;
			}			
		}
		return retVal;
	}
	

	
	// Just a helper to centralize the bloodspurt stuff
	protected void HandleBloodSpurt(Vector3 vSpurtLocation, float fOffset) {
		
		GameObject BloodSpray = (GameObject)Resources.Load("fx/Bloodspray",typeof(GameObject));
		int nDirection = GetGeneralDirectionFromMe();
		
		Vector3 vSpurtLoc = vSpurtLocation;
		vSpurtLoc.x += nDirection * fOffset;
		
		Quaternion vQuatRotate = Quaternion.Euler(0,180,0);
		if (nDirection == -1) {
			// we need 0 rotate
			vQuatRotate = Quaternion.identity;
		}
		
		Instantiate(BloodSpray, vSpurtLoc , vQuatRotate);		
	}
}
