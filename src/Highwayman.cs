/*
 * Drives a boss that chases, leaps at and strikes the player, blocks after each hit it takes, and
 * slowly regains hit points. SelectState switches BossAI's Attacking and Moving states from the
 * distance to the player. DoAttacking, DoMoving and DoIdle carry out the matching behaviour.
 * Update adds head-contact and special-attack hit checks before handing over to the base class.
 * The methods share state: a hit taken makes the boss block until it runs or leaps again, and
 * bInJump holds until a ground raycast finds the floor. Three regular attacks or unblocked hits,
 * in any mix, set bEnraged, which arms the leaping special.
 */
using UnityEngine;

public class Highwayman : BossAI 
{
	private const string DEATH_ANIM = "Death";
	private const string DMG_BCK_ANIM = "Dmg_Back";
	private const string DMG_FRNT_ANIM = "Dmg_Front";
	private const string IDLE_ANIM = "Idle";
	private const string SPC_ANIM = "SpecialAttack";
	private const string RUN_ANIM = "Run";
	private const string BLK_ANIM = "Block";
	private const string FLIP_ANIM = "FrFlipJump";
	private const float REGEN_VAL = 1f;
	
	public Transform tBloodSpurt;
	
	private bool bEngaged;
	private bool bInJump;
	private bool bHitWall;
	private bool bFiredSpecial;
	private bool bJumpOffHead;
	private float fLastDir;
	private float fAttackReset;
	private float fNearTarget;
	private float fCliffX;
	private float fStartHitPoints;
	private float fTimeLeft;
	private string[] ATTCK_ANIM = { "Attack", "AttackVariation" };
	
	public float fAttackRange = 4f;
	public float fStopMoveRange = 6f;
	public float fAttackTime = 3f;
	public float fBounceBackTime = 2f;
	public float nProximityAtkTime = 0.3f;
	public float nDistForRegAttack = 4f;
	public float fJumpMod = 9f;
	public float fInitialEngageRange = 15f;
	
	/// <summary>
	/// Counts down on each regular attack and each unblocked hit taken; at zero or below bEnraged
	/// is set, and the special leap resets it to 3.
	/// </summary>
	private int nSpecAtkQueue = 3;
	/// <summary>
	/// Cleared when a hit lands and set again by Run or the special leap; while it is false,
	/// TakeDamage blocks instead of removing hit points.
	/// </summary>
	private bool bVulnerable = true;
	private float fRegIntervalGen = 10f;
	private float fRegIntervalHrd = 5f;
	
	protected override void Init()
	{
		base.Init();
		bossAnimation = transform.GetChild( 0 ).animation;
		bMoviePlayed = false;
		fStartHitPoints = fHitpoints;
	}
	
	protected override void Update()
	{
		CheckInJump();
		if( GetState() != BossAI.eBossState.Dying )
		{
			// Player landed on top of us
			if( playerTransform && !bJumpOffHead )
			{
				// Fires when the two velocities differ by under 3 and the bodies are within 2
				// units horizontally. The player's y must also be 1.5 to 2.5 below this
				// transform's y. Example: boss y 5 and player y 3 give |3 - 5 + 2| = 0.
				// bJumpOffHead blocks repeats until CheckInJump finds ground.
				if( ( playerTransform.rigidbody.velocity - rigidbody.velocity ).magnitude < 3f
					&& Mathf.Abs( playerTransform.position.x - transform.position.x ) < 2f
					&& Mathf.Abs( playerTransform.position.y - transform.position.y + 2f ) < 0.5f )
				{
					DoJumpOffHead();
				}
			}
			
			// The special's hit window is animation time 0.3 to 0.7 s; the player must then be
			// within 1 unit horizontally, and bFiredSpecial limits it to one hit per leap.
			if( !bFiredSpecial && sCurrentAnim == SPC_ANIM && Mathf.Abs( bossAnimation[SPC_ANIM].time - 0.5f ) < 0.2f )
			{
				if( Mathf.Abs( playerTransform.position.x - transform.position.x ) < 1f )
				{
					pCharScript.TakeDamageFromCreatures( 1f, transform );
					bFiredSpecial = true;
				}
				// Returning skips base.Update on every frame inside the window, whether or not the
				// hit landed.
				return;
			}
			
			if( sCurrentAnim == SPC_ANIM && fDelay < Time.realtimeSinceStartup )
			{
				PlayAnimation( IDLE_ANIM );
			}
		}
		base.Update();
	}
	
	protected override void DoDying()
	{
		if( sCurrentAnim != DEATH_ANIM )
		{
			if( !bMoviePlayed )
			{
				string path = "NonLanguage/Lvl01_BossDefeat_tracksbg.m4v";
				iPhoneUtils.PlayMovie( path, Color.black, iPhoneMovieControlMode.CancelOnTouch );
				bMoviePlayed = true;
			}
			fDelay = PlayAnimation( DEATH_ANIM );
			// Setting time to the clip's length with ClampForever holds the final frame of the
			// death pose.
			bossAnimation[DEATH_ANIM].time = bossAnimation[DEATH_ANIM].length;
			bossAnimation.wrapMode = WrapMode.ClampForever;
			Physics.IgnoreCollision( playerTransform.collider, collider );
		}
		base.DoDying();
	}
	
	protected override void DoAttacking()
	{
		base.DoAttacking();
		// Nothing starts before fAttackReset passes or while airborne, which spaces attacks by
		// fAttackTime, or 1.2 times it after a special.
		if( fAttackReset < Time.realtimeSinceStartup && !bInJump )
		{
			if( bEnraged && fThisFrameDistance > 6f )
			{
				// Special leaping attack
				bEnraged = false;
				nSpecAtkQueue = 3;
				// Horizontal speed scales with distance: 8 units away facing +x gives 16 on x and
				// 11 up.
				rigidbody.velocity = new Vector3( fDir * fThisFrameDistance * 2f, 11f, 0f );
				fDelay = PlayAnimation( SPC_ANIM ) + Time.realtimeSinceStartup;
				fAttackReset = Time.realtimeSinceStartup + fAttackTime * 1.2f;
				fNextDecision = Time.realtimeSinceStartup + fAttackTime * 1.2f;
				fNearTarget = 0f;
				bFiredSpecial = false;
				bInJump = true;
				bVulnerable = true;
			}
			else if( fNearTarget > nProximityAtkTime )
			{
				// fNearTarget is accumulated in SelectState, so this needs the player within
				// nDistForRegAttack for more than nProximityAtkTime seconds in a row; the player
				// is then pushed along fDir and damaged at once.
				pCharScript.rigidbody.velocity = new Vector3( fDir * 10f, 2f, 0f );
				// Integer Random.Range excludes the upper bound, so the index is 0 or 1.
				int nAttackIndex = Random.Range( 0, 2 );
				fDelay = Time.realtimeSinceStartup + PlayAnimation( ATTCK_ANIM[nAttackIndex] );
				bossAnimation[ATTCK_ANIM[nAttackIndex]].speed = 1.5f;
				fAttackReset = Time.realtimeSinceStartup + fAttackTime;
				fNextDecision = Time.realtimeSinceStartup + fBounceBackTime;
				fNearTarget = 0f;
				pCharScript.TakeDamageFromCreatures( 1f, transform );
				nSpecAtkQueue--;
				if( nSpecAtkQueue <= 0 )
				{
					bEnraged = true;
				}
			}
		}
	}
	
	public override void TakeDamage()
	{
		base.TakeDamage();
		if( bVulnerable )
		{
			HandleBloodSpurt( tBloodSpurt.position, -4f );
			fHitpoints--;
			fDelay = Time.realtimeSinceStartup + PlayAnimation( DMG_FRNT_ANIM );
			fNextDecision = fDelay;
			// Knocks the boss back at 15 units per second opposite to fDir.
			rigidbody.velocity = new Vector3( fDir * -1f * 15f, 0f, 0f );
			nSpecAtkQueue--;
			if( nSpecAtkQueue <= 0 )
			{
				bEnraged = true;
			}
			bVulnerable = false;
			ResetRegenTimeLeft();
		}
		else
		{
			// Face the player and block
			if( fDir == -1f )
			{
				transform.localScale = new Vector3( -1f, 1f, 1f );
			}
			else
			{
				transform.localScale = new Vector3( 1f, 1f, 1f );
			}
			fDelay = Time.realtimeSinceStartup + PlayAnimation( BLK_ANIM );
			bossAnimation[BLK_ANIM].speed = 2f;
			fNextDecision = fDelay;
		}
	}
	
	protected override void DoMoving()
	{
		base.DoMoving();
		float fHeightDiff = playerTransform.position.y - transform.position.y;
		bHitWall = CheckWall();
		
		// Lunge requires a distance over 10 and no jump in progress. No ground may lie within 1
		// unit below the point 20 units ahead. The boss must be over 5 units from fCliffX and
		// within 2.5 of the player's height.
		if( fThisFrameDistance > 10f && !bInJump && CanDoCatchUpJump()
			&& Mathf.Abs( fCliffX - transform.position.x ) > 5f && Mathf.Abs( fHeightDiff ) < 2.5f )
		{
			Lunge();
		}
		else if( sCurrentAnim != SPC_ANIM && !bInJump
			&& ( fHeightDiff < 2.5f || !bHitWall && fThisFrameDistance > 12f ) )
		{
			// && binds tighter than ||, so this runs when the player is less than 2.5 above, or
			// when no wall is near and the player is over 12 away.
			Run();
		}
		else if( !bInJump && fHeightDiff >= 2.5f )
		{
			if( pCharScript.bIsOnGround || pCharScript.MovementState != MOVEMENTSTATE.NORMAL )
			{
				if( bHitWall || fThisFrameDistance < 12f )
				{
					if( Mathf.Abs( fCliffX - transform.position.x ) > 5f )
					{
						JumpOverCliff();
					}
					else
					{
						ShortHopBack();
					}
				}
			}
		}
	}
	
	protected override void SelectState()
	{
		base.SelectState();
		lastBossState = GetState();
		
		if( fDir == -1f )
		{
			transform.localScale = new Vector3( -1f, 1f, 1f );
		}
		else
		{
			transform.localScale = new Vector3( 1f, 1f, 1f );
		}
		
		// Engagement has hysteresis: it starts inside fInitialEngageRange, ends only beyond
		// fSightRange, and keeps its previous value between the two.
		if( fThisFrameDistance < fInitialEngageRange )
		{
			bEngaged = true;
		}
		else if( fThisFrameDistance > fSightRange )
		{
			bEngaged = false;
		}
		
		if( fThisFrameDistance < nDistForRegAttack )
		{
			fNearTarget += Time.deltaTime;
		}
		else
		{
			fNearTarget = 0f;
		}
		
		bool bAttacking = GetStateActive( BossAI.eBossState.Attacking );
		// Parsed as (not attacking and within fAttackRange) or (attacking and beyond it), so the
		// toggle fires only when the flag disagrees with the distance.
		if( !bAttacking && fThisFrameDistance <= fAttackRange || bAttacking && fThisFrameDistance > fAttackRange )
		{
			ToggleStateOnOff( BossAI.eBossState.Attacking );
		}
		
		bool bMoving = GetStateActive( BossAI.eBossState.Moving );
		if( bEngaged )
		{
			// Same pattern against fStopMoveRange; at exactly that distance neither side holds and
			// Moving keeps its value.
			if( bMoving && fThisFrameDistance < fStopMoveRange || !bMoving && fThisFrameDistance > fStopMoveRange )
			{
				ToggleStateOnOff( BossAI.eBossState.Moving );
				if( bMoving && sCurrentAnim != IDLE_ANIM && fDelay < Time.realtimeSinceStartup )
				{
					rigidbody.velocity = Vector3.zero;
					fDelay = PlayAnimation( IDLE_ANIM );
				}
			}
		}
	}
	
	protected override void DoCustomAction()
	{
	}
	
	protected override void DoIdle()
	{
		if( sCurrentAnim == SPC_ANIM )
		{
			return;
		}
		
		if( sCurrentAnim == ATTCK_ANIM[0] || sCurrentAnim == ATTCK_ANIM[1] )
		{
			if( fDelay < Time.realtimeSinceStartup )
			{
				AttackHopBack();
			}
		}
		
		if( sCurrentAnim != IDLE_ANIM && fDelay < Time.realtimeSinceStartup )
		{
			fDelay = PlayAnimation( IDLE_ANIM );
		}
	}
	
	protected void ManageHealthReg()
	{
		// Below the starting value the countdown runs; e.g. on hard with 8 of 10 points, one point
		// returns after 5 s and the next 5 s later.
		if( fHitpoints < fStartHitPoints )
		{
			fTimeLeft -= Time.deltaTime;
			if( 0f >= fTimeLeft )
			{
				fHitpoints += REGEN_VAL;
				ResetRegenTimeLeft();
			}
		}
		else
		{
			float fRegenInterval = ( MainGame.GetDataManager != null && MainGame.GetDataManager.SetTheDifficulty == DataManager.eDifficulty.eDifficulty_Hard ) ? fRegIntervalHrd : fRegIntervalGen;
			// At full health the countdown is held at the current interval, so regeneration after
			// damage always waits a whole interval.
			if( fTimeLeft != fRegenInterval )
			{
				ResetRegenTimeLeft();
			}
		}
	}
	
	private void ResetRegenTimeLeft()
	{
		float fRegenInterval = ( MainGame.GetDataManager != null && MainGame.GetDataManager.SetTheDifficulty == DataManager.eDifficulty.eDifficulty_Hard ) ? fRegIntervalHrd : fRegIntervalGen;
		fTimeLeft = fRegenInterval;
	}
	
	void LateUpdate()
	{
		if( fHitpoints > 0f )
		{
			ManageHealthReg();
		}
	}
	
	private void CheckInJump()
	{
		RaycastHit hit;
		// Uses the player's ground mask and reaches 1 unit below the pivot; a hit ends both the
		// jump and the head-jump lock.
		if( bInJump && Physics.Raycast( transform.position, Vector3.down, out hit, 1f, pCharScript.GetGroundCheck() ) )
		{
			bInJump = false;
			bJumpOffHead = false;
		}
	}
	
	private bool CheckWall()
	{
		RaycastHit hit;
		// Looks 15.5 units ahead; any hit records fCliffX, but it counts as a wall only within 5.5
		// units.
		if( Physics.Raycast( transform.position, Vector3.right * fDir, out hit, 15.5f, pCharScript.GetGroundCheck() ) )
		{
			fCliffX = hit.point.x;
			if( Mathf.Abs( fCliffX - transform.position.x ) > 5.5 )
			{
				return false;
			}
			return true;
		}
		return false;
	}
	
	private void Run()
	{
		bVulnerable = true;
		bossAnimation[RUN_ANIM].speed = 1.8f * ( fMoveSpeed / 9f );
		if( sCurrentAnim != RUN_ANIM && fDelay < Time.realtimeSinceStartup )
		{
			fDelay = PlayAnimation( RUN_ANIM );
		}
		rigidbody.velocity = new Vector3( fMoveSpeed * fDir, rigidbody.velocity.y, 0f );
	}
	
	private void Lunge()
	{
		bossAnimation[FLIP_ANIM].time = 0.1f;
		rigidbody.velocity = new Vector3( fJumpMod * fDir * 1.85f, 12f, 0f );
		fDelay = PlayAnimation( FLIP_ANIM ) + Time.realtimeSinceStartup;
		bossAnimation[FLIP_ANIM].speed = 1f;
		bInJump = true;
	}
	
	private void JumpOverCliff()
	{
		bossAnimation[FLIP_ANIM].time = 0.1f;
		fDelay = Time.realtimeSinceStartup + PlayAnimation( FLIP_ANIM );
		bossAnimation[FLIP_ANIM].speed = 1f;
		fNextDecision = fDelay;
		bInJump = true;
		rigidbody.velocity = new Vector3( fJumpMod * 1.3f * fDir, 22f, 0f );
	}
	
	private void AttackHopBack()
	{
		RaycastHit hit;
		// Hops back only if nothing in the ground mask lies within 4 units behind the boss.
		if( !Physics.Raycast( transform.position, Vector3.right * -1f * fDir, out hit, 4f, pCharScript.GetGroundCheck() ) )
		{
			// Playing the flip clip backwards from 0.12 s before its end turns it into a backward
			// flip.
			bossAnimation[FLIP_ANIM].speed = -1f;
			bossAnimation[FLIP_ANIM].time = bossAnimation[FLIP_ANIM].length - 0.12f;
			fDelay = Time.realtimeSinceStartup + PlayAnimation( FLIP_ANIM );
			rigidbody.velocity = new Vector3( fDir * -1f * 8f, 6f, 0f );
			bInJump = true;
		}
	}
	
	private void ShortHopBack()
	{
		RaycastHit hit;
		if( !Physics.Raycast( transform.position, Vector3.right * fDir * -1f, out hit, 4f, pCharScript.GetGroundCheck() ) )
		{
			bossAnimation[FLIP_ANIM].speed = -1f;
			bossAnimation[FLIP_ANIM].time = bossAnimation[FLIP_ANIM].length - 0.12f;
			fDelay = Time.realtimeSinceStartup + PlayAnimation( FLIP_ANIM );
			fNextDecision = fDelay + 0.25f;
			bInJump = true;
			rigidbody.velocity = new Vector3( fJumpMod * 1.1f * fDir * -1f, 4f, 0f );
		}
	}
	
	private bool CanDoCatchUpJump()
	{
		RaycastHit hit;
		// Casts down 1 unit from the point 20 units ahead; ground there rules out the catch-up
		// jump.
		if( Physics.Raycast( transform.position + new Vector3( fDir * 20f, 0f, 0f ), Vector3.down, out hit, 1f, pCharScript.GetGroundCheck() ) )
		{
			return false;
		}
		return true;
	}
	
	private void DoJumpOffHead()
	{
		float fCliffOffset = fCliffX - transform.position.x;
		// Dividing by fDir tests the side, and a negative result means the obstacle is behind.
		// E.g. fDir 1 with fCliffX 3 units to the left gives -3, so the boss flips forward;
		// otherwise it flips backward.
		if( Mathf.Abs( fCliffOffset ) < 4f && fCliffOffset / fDir < 0f )
		{
			bossAnimation[FLIP_ANIM].speed = 1f;
			bossAnimation[FLIP_ANIM].time = 0.1f;
			fDelay = Time.realtimeSinceStartup + PlayAnimation( FLIP_ANIM );
			rigidbody.velocity = new Vector3( fDir * 10f, 10f, 0f );
		}
		else
		{
			bossAnimation[FLIP_ANIM].speed = -1f;
			bossAnimation[FLIP_ANIM].time = bossAnimation[FLIP_ANIM].length - 0.12f;
			fDelay = Time.realtimeSinceStartup + PlayAnimation( FLIP_ANIM );
			rigidbody.velocity = new Vector3( fDir * -1f * 10f, 10f, 0f );
		}
		bJumpOffHead = true;
		bInJump = true;
		pCharScript.PlayAnim( "Stnd_S_Jump_St_P_" );
		fNextDecision = fDelay;
	}
}
