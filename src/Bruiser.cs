/*
 * Drives a melee boss on top of BossAI. Each living frame it runs its own landing, detour,
 * frustration and head checks before base.Update. It walks at the player, or detours to a random
 * point (vGotoPoint) when a wall is ahead. Attacks are picked in this order: a pending headbutt, a
 * ground smash when frustrated by an unreachable player, a leaping special once nSpecAtkQueue runs
 * out, otherwise a normal swing. It takes damage only while bVulnerable and regenerates in
 * LateUpdate.
 */
using UnityEngine;

public class Bruiser : BossAI {
	public float fAttackRange = 10;
	public float fStopMoveRange = 6;
	public float fAttackTime = 2;
	public float fBounceBackTime = 2; //how fast to do the next action after bounce back
	
	public float MELEE_RANGE = 4;
	/// <summary>
	/// Seconds the player must stay out of reach before the boss becomes frustrated.
	/// </summary>
	const float FRUST_TARGET_TIME = 5f;
	const string ATTCK_ANIM = "Attack";
	const string DEATH_ANIM = "Death";
	const string DMG_BCK_ANIM = "Dmg_Back";
	const string DMG_FRNT_ANIM = "Dmg_Front";
	const string IDLE_ANIM = "Idle";
	const string SPC_ANIM = "SpecialAttack";
	const string WLK_ANIM = "Walk";
	
	const string BLCK_ANIM = "Attack";
	const string GRND_PNCH_ANIM = "GroundSmash";
	const string HD_BUTT_ANIM = "HeadButt";
	
	const float MEGA_DMG = 3.0f;
	const float NORM_KB_VEL = 1.0f;
	const float SPC_KB_VEL = 2.0f;
	const float REGEN_VAL = 0.5f;
		
	
	int nSpecAtkQueue = 3; //the leap + 2 slugs
	
	/// <summary>
	/// Walking and the ground smash set this; being hit and the other attacks clear it. While it is
	/// false, a hit is answered with a quick attack instead of damage.
	/// </summary>
	bool bVulnerable = true;
	public Transform HeadCenter;
	public Transform BloodSpurt;
	
	float fLastDir;
	
	/// <summary>
	/// Set when the special leap starts and cleared by DoGroundCheck on landing; while it is set,
	/// DoMoving skips its normal walking branch.
	/// </summary>
	bool bInJump;
	bool bLeapAtPlayer;
	bool bHitWall;
	bool bFrustrated;
	bool bDoHeadButt;
	public float HeadCheckYTurnAround = 3f;
	
	float fAttackReset;
	/// <summary>
	/// Seconds the player has stayed within MELEE_RANGE without a break; a normal attack needs more
	/// than 0.2.
	/// </summary>
	float fNearTarget;
	float fFrustrationTimer;
	
	/// <summary>
	/// PlayAnimation switches these objects off and on again for each attack.
	/// </summary>
	public GameObject pBlade;
	public GameObject pHead;
	float fRegIntervalGen = 10f;
	float fRegIntervalHrd = 5f;
	float fStartHitPoints;
	float fTimeLeft;
	
	protected override void Init() {
		base.Init();
		bossAnimation = transform.GetChild(0).animation;
		bLeapAtPlayer = false;
		ResetMoveToPointData();
		HandleFacingUpdate();
		DoIdle();
		ResetFrustration();
		bDoHeadButt = false;
		// Starting hit points, the ceiling ManageHealthReg regenerates toward.
		fStartHitPoints = fHitpoints;
	}

	protected override void Update () {
		
		if(fHitpoints > 0) {
			DoGroundCheck();
			CheckMoveToPointBreakOut();
			UpdateFrustrationTimer();
			HandleHeadCheck();
			bool bAct = HandleSpecificAnimLogic();
			if(bAct) { return; }
			}
		
		
		base.Update ();
	}
	
	void UpdateFrustrationTimer() {
		
		bool bReadyForFrustration = false;
		// The player counts as out of reach when grounded and at least 1.5 units above the boss's
		// head.
		if(pCharScript && playerTransform) {
			if(playerTransform.position.y > HeadCenter.position.y && pCharScript.bIsOnGround) {
				float fYDist = Mathf.Abs(HeadCenter.position.y - playerTransform.position.y);
				if(fYDist >= 1.5f) {
					bReadyForFrustration = true;
					}
				}
			}
		
		bool bWaitingForClimb = pCharScript.bClimbWait && pCharScript.GetClimbWait() != CLIMBING_WAIT_STATE.CLIMB_NORMAL;
		
		// Climbing, standing out of reach above, or waiting to climb counts the 5 s timer down.
		// Anything else restarts it, so the 5 s must be continuous.
		if(pCharScript && (MOVEMENTSTATE.CLIMBING == pCharScript.MovementState || bReadyForFrustration || bWaitingForClimb)) {
			fFrustrationTimer -= Time.deltaTime;
			if(0 >= fFrustrationTimer) { bFrustrated = true; }					
			}
		else { 
			if(FRUST_TARGET_TIME != fFrustrationTimer) {fFrustrationTimer = FRUST_TARGET_TIME; }
			}
	}
	
	void ResetFrustration() {
		fFrustrationTimer = FRUST_TARGET_TIME;
		bFrustrated = false;
	}
	
	bool HandleSpecificAnimLogic() {
		// The leap fires once per special attack, 0.36 s into the clip, at twice
		// fThisFrameDistance along fDir. PlayAnimation clears bLeapAtPlayer when it switches to a
		// non-attack clip.
		if(SPC_ANIM == sCurrentAnim && bossAnimation[SPC_ANIM].time >= 0.36f && false == bLeapAtPlayer) { 
			rigidbody.velocity = new Vector3((fDir * fThisFrameDistance) * 2, 0,0); 
			bLeapAtPlayer = true;
			}
		else if(sCurrentAnim == SPC_ANIM && fDelay < Time.realtimeSinceStartup) {
			PlayAnimation(IDLE_ANIM);
			}
		
		return false;
	}
	
	/// <summary>
	/// Cancels a detour when GetGeneralDirectionFromMe returns 0, when a wall lies within 2.5 units
	/// ahead, during a damage clip, or when the player is grounded just behind (within 2.5 on x and
	/// 2 on y).
	/// </summary>
	void CheckMoveToPointBreakOut() {
		if(bMoveToPoint == true) {
			if(GetGeneralDirectionFromMe() == 0) {
				ResetMoveToPointData();
				HandleFacingUpdate();
				}
			float fDirForBreakCheck = bMoveToPoint == true ? fDesiredDir : fDir;
			RaycastHit hit;
			bool bHit;
			bHit = Physics.Raycast(transform.position, Vector3.right * fDirForBreakCheck, out hit, 2.5f, pCharScript.GetGroundCheck());
			
			if(bHit) { ResetMoveToPointData(); }
			
			if(sCurrentAnim.Contains("Dmg")) { ResetMoveToPointData(); }
			else if(GetRelativeDirectionToMe() == -1) {
				float fXDist = Mathf.Abs(playerTransform.position.x - transform.position.x);
				float fYDist = Mathf.Abs(playerTransform.position.y - transform.position.y);
				if(fXDist <= 2.5f && fYDist <= 2f && pCharScript.bIsOnGround) {
					ResetMoveToPointData();
					HandleFacingUpdate();
					}
				}
			}
	}
	
	protected override void DoDying () {
		
		// Guarding on the current clip makes the shutdown run once: the body stops, gravity is
		// turned off and the collider becomes a trigger.
		if(DEATH_ANIM != sCurrentAnim) { 
			fDelay = PlayAnimation(DEATH_ANIM);
			rigidbody.velocity = Vector3.zero;
			rigidbody.useGravity = false;
			collider.isTrigger = true;
			base.DoDying();
			}
		
	}
	
	protected override void DoAttacking() {
		base.DoAttacking();
		
		// A pending headbutt skips the cooldown and facing checks below, resets the queue to 3 and
		// clears frustration.
		if(bDoHeadButt) {
			bVulnerable = false;
			ResetFrustration();
			nSpecAtkQueue =  3;
			fDelay = PlayAnimation(HD_BUTT_ANIM) + Time.realtimeSinceStartup;
			fNextDecision = fDelay;
			fNearTarget = 0f;
			bDoHeadButt = false;
			return;
			}
		
		if(fAttackReset < Time.realtimeSinceStartup && GetRelativeDirectionToMe() == 1) {
			
			// The ground smash leaves the boss vulnerable afterwards, sets the queue to 2 and sets
			// no new cooldown.
			if(bFrustrated == true && Mathf.Abs(playerTransform.position.x - transform.position.x) <= 4f) { 
				bVulnerable = true; 
				ResetFrustration();
				nSpecAtkQueue = 2;
				fDelay = PlayAnimation(GRND_PNCH_ANIM) + Time.realtimeSinceStartup; 
				fNextDecision = fDelay;
				fNearTarget = 0;
				bDoHeadButt = false;
				}
			else if(bEnraged == true) {
				bVulnerable = false; 
				bEnraged = false; 
				nSpecAtkQueue =  3;
				fDelay = PlayAnimation(SPC_ANIM) + Time.realtimeSinceStartup; 
				// The leap's cooldown is 1.2 times fAttackTime, 2.4 s with the default 2.
				fAttackReset = Time.realtimeSinceStartup + fAttackTime * 1.2f;
				fNextDecision = Time.realtimeSinceStartup + fAttackTime*1.2f; 
				fNearTarget  = 0;
				bInJump =true;
				bDoHeadButt = false;
				}
			else if(fNearTarget > 0.2f) {
				bVulnerable = false; 
				fDelay = Time.realtimeSinceStartup + PlayAnimation(ATTCK_ANIM); 
				fAttackReset = Time.realtimeSinceStartup + fAttackTime;
				fNextDecision = Time.realtimeSinceStartup + fBounceBackTime; 
				fNearTarget  = 0;
				// Each swing uses one queue slot; with the queue at 3 and no hits taken, the third
				// swing makes the next attack the leap.
				nSpecAtkQueue--;
				bDoHeadButt = false;
			    if(nSpecAtkQueue <= 0) { bEnraged = true; }
				}
			}
	}
	
	protected override float PlayAnimation (string clipName)
	{
		// Turning the object off and on makes Unity call OnEnable on its enabled scripts, so a
		// script that clears its hit latch there, such as BossWeapon, is re-armed.
		if(SPC_ANIM == clipName || ATTCK_ANIM == clipName || GRND_PNCH_ANIM == clipName) {
			//prep attack
			pBlade.active = false;
			pBlade.active = true;
			}
		else if(null != pHead && HD_BUTT_ANIM == clipName) {
			pHead.active = false;
			pHead.active = true;
			}
		else {
			if(null != pHead) { pHead.active = false; }
			pBlade.active = false;
			bLeapAtPlayer = false;
			}
		return base.PlayAnimation (clipName);
	}
	
	public override void TakeDamage ()
	{
		base.TakeDamage ();
		
		if(bVulnerable == true) {
			// A hit while the player is behind (relative direction -1) costs MEGA_DMG, which is 3,
			// and gives a stronger knock-back; a hit from the front costs 1.
			bool bSpecialKnockback = GetRelativeDirectionToMe() == -1;
			
			//do damage, bounce back, etc
			if(bSpecialKnockback) { fHitpoints -= MEGA_DMG; } else { fHitpoints--; }
			
			HandleBloodSpurt(BloodSpurt.position, -1f);
			
			string anim = bSpecialKnockback ? DMG_BCK_ANIM : DMG_FRNT_ANIM;
			fDelay = Time.realtimeSinceStartup + PlayAnimation(anim); 
			fNextDecision = fDelay;
			float KnockBackVel = bSpecialKnockback ? SPC_KB_VEL : NORM_KB_VEL;
			rigidbody.velocity = new Vector3((fDir * -1) * KnockBackVel, 0, 0);
			nSpecAtkQueue--;
			
			if(nSpecAtkQueue <= 0) { bEnraged = true; }
			
			// The boss stays invulnerable until it walks again, and each hit restarts the regen
			// countdown.
			bVulnerable = false;
			ResetRegenTimeLeft();
			}
		else {
			// An invulnerable boss turns toward the player and answers with the attack clip at
			// double speed.
			HandleFacingUpdate();
			fDelay = Time.realtimeSinceStartup + PlayAnimation(ATTCK_ANIM); 
			bossAnimation[ATTCK_ANIM].speed = 2f;
			fNextDecision = fDelay;
			}
	}

	protected override void DoMoving ()
	{
		base.DoMoving ();
		
		float yDiff = playerTransform.position.y - transform.position.y;
		float fDirForCheck = bMoveToPoint == true ? fDesiredDir : fDir;
		RaycastHit hit;
		
		// Wall probe: a 2.5-unit ray on the player's ground-check layers, cast in the detour
		// direction while detouring and along fDir otherwise.
		bHitWall = Physics.Raycast(transform.position, Vector3.right * fDirForCheck, out hit, 2.5f, pCharScript.GetGroundCheck());
		
		
		bool bIsCloseBy = Mathf.Abs(yDiff) < 2.5f;
		bool bStartMoveToPoint = sCurrentAnim != SPC_ANIM && !bInJump && bHitWall == true;
		bool bIsBetweenZorroAndWall = IsBetweenZorroAndWall();
		
		// This is the usual case. If the boss isn't leaping, the player is near its height or no
		// wall is ahead, and the boss isn't pinned against a wall, it keeps or starts a detour at
		// a wall or walks straight at the player.
		if(sCurrentAnim != SPC_ANIM && !bInJump) {
			if(bIsCloseBy || bHitWall == false) {
				if(bIsBetweenZorroAndWall == false) {
					if(bMoveToPoint) {
						if(bStartMoveToPoint) {
							//gotta calc a new point
							ResetMoveToPointData();
							SetUpMoveToPointWhenFacingWall();
							WalkToPoint();
						} else { WalkToPoint(); }
						}
					else {
						if(bStartMoveToPoint == true) {
							//gotta calc a point
							if(false == bMoveToPoint) { SetUpMoveToPointWhenFacingWall(); }
							
							WalkToPoint();
							}
						else { WalkTowardsPlayer(); }
						}
					
					return;
					}
				}
			}
		
		if(bStartMoveToPoint == true) {
			if(false == bMoveToPoint) { SetUpMoveToPointWhenFacingWall(); }
			
			WalkToPoint();
			return;
		}
		
		// If the player is airborne behind the boss, it walks a short 3 to 5 units in its current
		// direction.
		if(pCharScript.bIsOnGround == false && GetRelativeDirectionToMe() == -1) { //youre in the air, tell him to go to you
				if(false == bMoveToPoint) { SetUpMoveToPointInYourCurDir(); }
				WalkToPoint();
				return;
			}
		
		if(bIsBetweenZorroAndWall) { 
			if(false == bMoveToPoint) { SetUpMoveToPointInYourCurDir(); }
			WalkToPoint();
			return;
			}
		
		if(sCurrentAnim != IDLE_ANIM) {
			DoIdle();
			}
	}
	void WalkTowardsPlayer() {
		bVulnerable = true;
		if(sCurrentAnim != WLK_ANIM && fDelay < Time.realtimeSinceStartup) {
			fDelay = PlayAnimation(WLK_ANIM);
			}
		rigidbody.velocity = new Vector3(fMoveSpeed * fDir, rigidbody.velocity.y, 0);
	}
	
	void WalkToPoint() {
		float dist = Mathf.Abs(transform.position.x - vGotoPoint.x);
		// Arrival means within 0.5 units on x; arrival or the break-out flag ends the detour and
		// switches to idle.
		if(dist >= 0.5f && false == bBreakOutOfMoveToPoint) {
			bVulnerable = true;
			if(sCurrentAnim != WLK_ANIM && fDelay < Time.realtimeSinceStartup) {
				fDelay = PlayAnimation(WLK_ANIM); 
				}
			
			rigidbody.velocity = new Vector3(fMoveSpeed * fDesiredDir, rigidbody.velocity.y, 0);
			
			}
		else { ResetMoveToPointData(); DoIdle(); }
	}
	
	bool IsBetweenZorroAndWall() {
		if(pCharScript.MovementState == MOVEMENTSTATE.CLIMBING) {
			int nDirToZorro = GetGeneralDirectionFromMe();
			// Probes away from the player: a hit means a wall is behind the boss while the player
			// climbs on the other side.
			float fCheckDir = nDirToZorro * -1.0f;
			RaycastHit hit;
			bool bHit;
			bHit = Physics.Raycast(transform.position, Vector3.right * fCheckDir, out hit, 2.5f, pCharScript.GetGroundCheck());
			
			if(bHit) { return true; }
			}
		
		return false;
	}
	
	void HandleHeadCheck() {
		if(null == HeadCenter) { return; }
		
		// These checks only apply when the player is in front and no headbutt is pending.
		if(GetRelativeDirectionToMe() == 1 && false == bDoHeadButt) {
			float yDiff = Mathf.Abs(HeadCenter.position.y  - playerTransform.position.y);
			bool bTooCloseYDist =  yDiff <= 2f;
			float xDiff = Mathf.Abs(HeadCenter.position.x - playerTransform.position.x);
			bool bTooCloseXDist = xDiff <= 1.5f;
			
			bool bWallIsAboveMe = playerTransform.position.y  > HeadCenter.position.y;
			
			if(bWallIsAboveMe || bTooCloseYDist ) {
				if(bTooCloseXDist && pCharScript.MovementState != MOVEMENTSTATE.CLIMBING) {
					// && binds before ||, so a climb-waiting player alone also sends the boss
					// away. An airborne player close overhead instead queues a headbutt for
					// DoAttacking.
					if(pCharScript.bIsOnGround && yDiff >= HeadCheckYTurnAround || pCharScript.bClimbWait) {
						if(false == bMoveToPoint) { SetUpMoveToPointWhenFacingWall(); }
						WalkToPoint();
						return;
						}
					else if(!pCharScript.bIsOnGround) {
						bDoHeadButt = true;
						}
					}
				}
			}
	}
	void SetUpMoveToPointWhenFacingWall() {
		bMoveToPoint = true;
		fDesiredDir = fDir * -1;
		// Example: fDir 1 at x = 10 with a roll of 7 gives fDesiredDir -1 and a target of x = 3.
		Vector3 vRand = Vector3.right * fDesiredDir * UnityEngine.Random.Range(5f, 12f);
		vGotoPoint = transform.position + vRand;
	}
	
	void SetUpMoveToPointInYourCurDir() {
		bMoveToPoint = true;
		fDesiredDir = fDir;
		Vector3 vRand = Vector3.right * fDesiredDir * UnityEngine.Random.Range(3f, 5f);
		vGotoPoint = transform.position + vRand;
	}
	
	void ResetMoveToPointData() {
		bMoveToPoint = false;
		vGotoPoint = transform.position;
		fDesiredDir = 0;
		bBreakOutOfMoveToPoint = false;
	}
	
	protected void DoGroundCheck() {
		// Runs only during the leap; any ground layer within 1 unit below ends it.
		if(bInJump) {
			RaycastHit rhInfo;
			const float GND_CHK_DIST = 1f;
			
			LayerMask lmMask = pCharScript.GetGroundCheck();
			bool rayHit = Physics.Raycast(transform.position, Vector3.down, out rhInfo, GND_CHK_DIST, lmMask);
			
			if(rayHit) {
				bInJump = false;
				}
			}
	}
	
	protected bool CanDoCatchUpJump() {
		return false;
		}
	
	protected override void SelectState() {
		//check distance and end choice, move within - check for air - jump towards zorro
			base.SelectState ();
			
			lastBossState = GetState();
			
			HandleFacingUpdate();
			
			if(fThisFrameDistance < MELEE_RANGE) { fNearTarget += Time.deltaTime; }
			else { fNearTarget = 0f; }
			
			float fDirectionToZorro = GetRelativeDirectionToMe();
			bool bCanAttack = GetStateActive(BossAI.eBossState.Attacking);
			bool bNoLongerFacingEachOther = fDirectionToZorro == -1 && bCanAttack;
			
			// Attacking switches on inside fAttackRange with the player in front. It switches off
			// when the player is out of range or gets behind.
			if (false == bCanAttack  && fThisFrameDistance <= fAttackRange && fDirectionToZorro == 1 ||
				bCanAttack && fThisFrameDistance > fAttackRange || bNoLongerFacingEachOther) {
				ToggleStateOnOff(BossAI.eBossState.Attacking);
				}
		
			bool isMoving = GetStateActive(BossAI.eBossState.Moving);
			
			// Moving switches off nearer than fStopMoveRange and on farther; at exactly that
			// distance it stays as it was.
			if(isMoving && fThisFrameDistance < fStopMoveRange || isMoving == false && fThisFrameDistance > fStopMoveRange) {
				ToggleStateOnOff(BossAI.eBossState.Moving);
				
				if(isMoving && sCurrentAnim != IDLE_ANIM && fDelay < Time.realtimeSinceStartup) {
						fDelay = PlayAnimation(IDLE_ANIM);
					}

				}
			
			if(GetState() != GetLastState() && GetState() == eBossState.Idle) { ResetMoveToPointData(); }
	}
	
	protected override void DoCustomAction() {
	}
	
	/// <summary>
	/// Mirrors the model on x; while detouring, facing follows the detour direction.
	/// </summary>
	protected void HandleFacingUpdate() {
		float fFacing = GetFacing();
		
		if(fFacing == -1) { //facing left; 
			transform.localScale = new Vector3(-1, 1,1);	
			}
		else {
			transform.localScale = new Vector3(1, 1,1);	
			}
	}
	
	float GetFacing() {
		return bMoveToPoint == true ? fDesiredDir : fDir;
	}
	
	protected override void DoIdle() {
		
		if(sCurrentAnim == SPC_ANIM || sCurrentAnim == GRND_PNCH_ANIM) { return; }
		
		if(IDLE_ANIM != sCurrentAnim && fDelay < Time.realtimeSinceStartup) {
			fDelay = PlayAnimation(IDLE_ANIM);
			}
	}
	
	/// <summary>
	/// BossWeapon reads these to decide which clip is a live attack.
	/// </summary>
	public string GetCurrentAnimation() { return sCurrentAnim; }
	public string GetNormalAttackAnimName() { return ATTCK_ANIM; }
	public string GetSpecialAttackAnimName() { return SPC_ANIM; }
	public string GetSecondarySpecialAttackAnimName() { return GRND_PNCH_ANIM; }
	public float GetTargetRelativeDir() { return GetRelativeDirectionToMe(); }
	
	
	protected void ManageHealthReg() {
		// Below the starting total, REGEN_VAL (0.5) returns per interval; on hard, recovering 2
		// points takes 4 intervals of 5 s, which is 20 s.
		if(fHitpoints < fStartHitPoints) {
			fTimeLeft -= Time.deltaTime;
			if(0 >= fTimeLeft) {
				fHitpoints += REGEN_VAL;
				ResetRegenTimeLeft();
				}
			}
		else { 
			float fChckVal = null != MainGame.GetDataManager && DataManager.eDifficulty.eDifficulty_Hard == MainGame.GetDataManager.SetTheDifficulty ? fRegIntervalHrd : fRegIntervalGen;
			if(fTimeLeft != fChckVal) { ResetRegenTimeLeft(); }
			}
	}
	
	void ResetRegenTimeLeft() {
		fTimeLeft = null != MainGame.GetDataManager && DataManager.eDifficulty.eDifficulty_Hard == MainGame.GetDataManager.SetTheDifficulty ? fRegIntervalHrd : fRegIntervalGen;
	}
	
	void LateUpdate() {
		if(fHitpoints > 0) {
			ManageHealthReg();
			}
		}
	

}
