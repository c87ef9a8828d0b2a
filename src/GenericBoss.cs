/*
 * Melee boss built on BossAI state handling. SelectState turns the Attacking and Moving states on
 * or off from the player distance. DoAttacking deals a hit each fAttackTime once the player has
 * stayed in melee range for over 0.3 seconds. Each landed hit and each damaging hit taken lowers
 * nSpecAtkQueue from 3. At zero the boss is enraged, and its next attack is a jumping special
 * whose damage window Update checks. Taking damage alternates between a knocked-back hit and a
 * block until the boss walks again.
 */
using UnityEngine;

public class GenericBoss : BossAI 
{
	private const string ATTCK_ANIM = "Attack";
	private const string DEATH_ANIM = "Death";
	private const string DMG_BCK_ANIM = "Dmg_Back";
	private const string DMG_FRNT_ANIM = "Dmg_Front";
	private const string IDLE_ANIM = "Idle";
	private const string SPC_ANIM = "SpecialAttack";
	private const string WLK_ANIM = "Walk";
	
	public float fAttackRange = 4f;
	public float fStopMoveRange = 6f;
	
	public float fAttackTime = 3.0f;	//attack at most every 3 seconds
	public float fBounceBackTime = 2f;
	
	public float MELEE_RANGE = 4f;
	
	private float fLastDir;
	private bool bInJump;
	private bool bHitWall;
	private bool bFiredSpecial;
	
	private float fAttackReset;
	private int nSpecAtkQueue = 3;
	private float fNearTarget;
	
	private bool bVulnerable = true;
	
	
	protected override void Init ()
	{
		base.Init ();
		// Animations live on the first child, so bossAnimation must be set before any
		// PlayAnimation call.
		bossAnimation = transform.GetChild(0).animation;
		
		ResetMoveToPointData();
	}
	
	protected override void Update ()
	{
		// The special attack hurts only between 0.3 and 0.7 seconds into its animation, and only
		// if the player is within 1 unit horizontally. It hits once per jump because bFiredSpecial
		// is set. While in this window before the hit lands, base.Update is skipped.
		if(!bFiredSpecial && sCurrentAnim == SPC_ANIM && Mathf.Abs(bossAnimation[SPC_ANIM].time -0.5f) < 0.2f)
		{
			if(Mathf.Abs(playerTransform.position.x - transform.position.x) < 1f)
			{
				pCharScript.TakeDamageFromCreatures(1, transform);	
				bFiredSpecial = true;
			}
			return;
		}
		
		// For the special attack, fDelay holds an absolute end time (set when it starts), so the
		// boss returns to idle once that time passes.
		if(sCurrentAnim == SPC_ANIM && fDelay < Time.realtimeSinceStartup )
		{
			PlayAnimation(IDLE_ANIM);	
		}
		
		base.Update ();
	}
	
	protected override void DoDying ()
	{
		if(sCurrentAnim != DEATH_ANIM)
		{
			fDelay = PlayAnimation(DEATH_ANIM);
			base.DoDying();
			// Zeroed velocity, no gravity and a trigger collider leave the dying boss in place
			// without physically blocking the player.
			rigidbody.velocity = Vector3.zero;
			rigidbody.useGravity = false;
			collider.isTrigger = true;	
		}
	}
	
	protected override void DoAttacking ()
	{
		base.DoAttacking ();
		
		// fAttackReset limits how often any attack can start.
		if(fAttackReset < Time.realtimeSinceStartup)
		{
			if(bEnraged)
			{
				bEnraged = false;
				nSpecAtkQueue = 3;
				
				// Jump velocity scales with the current distance. For example, fDir 1 and distance
				// 3 give (6, 11, 0). bInJump blocks walking until DoGroundCheck finds ground.
				rigidbody.velocity = new Vector3(fDir * fThisFrameDistance * 2, 11, 0);
				fDelay = PlayAnimation(SPC_ANIM) + Time.realtimeSinceStartup;
				fAttackReset = Time.realtimeSinceStartup + fAttackTime * 1.2f;
				
				fNextDecision = Time.realtimeSinceStartup + fAttackTime * 1.2f;
				
				fNearTarget = 0;
				bFiredSpecial = false;
				bInJump = true;
			}
			else
			{
				// fNearTarget builds up in SelectState only while the player stays inside
				// MELEE_RANGE. For example, two landed hits take the queue from 3 to 1, and one
				// damaging hit taken then brings it to 0 and enrages.
				if(fNearTarget > 0.3f)
				{
					fDelay = Time.realtimeSinceStartup + PlayAnimation(ATTCK_ANIM);
					fAttackReset = Time.realtimeSinceStartup + fAttackTime;
					fNextDecision = Time.realtimeSinceStartup + fBounceBackTime;
					
					fNearTarget = 0f;
					
					pCharScript.TakeDamageFromCreatures(1f, transform);
					nSpecAtkQueue--;
					
					if(nSpecAtkQueue <= 0 )
					{
						//ENRAGE !
						bEnraged = true;
					}
				}
			}
		}
	}
	
	public override void TakeDamage ()
	{
		base.TakeDamage ();
		
		{
			Debug.LogWarning("Boss Take Damage");	
			
			// After one damaging hit, bVulnerable stays false until WalkTowardsPlayer or
			// WalkToPoint sets it again, so repeated hits meanwhile play Block at double speed.
			if(bVulnerable)
			{
				fHitpoints--;
				
				fDelay = Time.realtimeSinceStartup + PlayAnimation(DMG_FRNT_ANIM);
				fNextDecision = fDelay;
				
				// The knockback of 15 units per second points opposite to fDir, which pushes the
				// boss away from the player.
				rigidbody.velocity = new Vector3(fDir * -1 * 15.0f, 0 ,0);
				
				nSpecAtkQueue--;
				
				
				if(nSpecAtkQueue <= 0 )
				{
					//ENRAGE !
					bEnraged = true;
				}
				
				bVulnerable = false;
			}
			else
			{
				HandleFacingUpdate();
				fDelay = Time.realtimeSinceStartup + PlayAnimation("Block");
				bossAnimation["Block"].speed = 2.0f;
				fNextDecision = fDelay;
			}
		}
	}
	
	
	protected override void DoMoving ()
	{
		base.DoMoving ();
		
		float yDist = playerTransform.position.y - transform.position.y;
		
		RaycastHit hit;
		// Looks 2.5 units ahead in the facing direction, using the player's ground layer mask to
		// find walls.
		bHitWall = Physics.Raycast(transform.position, Vector3.right * fDir, out hit, 2.5f, pCharScript.GetGroundCheck());
		
		DoGroundCheck();
		
		Debug.LogWarning("Relative: " + GetRelativeDirectionToMe());
		
		// Taken together, this is true unless the player is more than 2.5 units above the boss.
		bool bWithinRangeOnYAxis = Mathf.Abs(yDist) < 2.5f || yDist <= 2.5f;
		// The boss walks unless a special or jump is in progress, or the player is high above
		// while a wall is ahead.
		if(sCurrentAnim != SPC_ANIM && !bInJump && (bWithinRangeOnYAxis || !bHitWall)) 
		{
			//walk towards player.
			if(bMoveToPoint) 
				WalkToPoint();
			else 
				WalkTowardsPlayer();
			return;
		}
		
		bool bFacingWall = (sCurrentAnim != SPC_ANIM) && (!bInJump) && (bHitWall);
		// A blocked boss with the player above backs off to a point 5 units behind it instead of
		// pushing into the wall.
		if(!bMoveToPoint && bFacingWall)
		{
			SetUpMoveToPointWhenFacingWall();
			WalkToPoint();
			return;
		}
		
		//else
		{
			if(sCurrentAnim != IDLE_ANIM)
				DoIdle();
			return;
		}
	}

	private void WalkTowardsPlayer()
	{
		//standard walk towards player
		bVulnerable = true;
		
		if(sCurrentAnim != WLK_ANIM && fDelay < Time.realtimeSinceStartup )
		{
			fDelay = PlayAnimation(WLK_ANIM);
		}
		
		rigidbody.velocity = new Vector3(fMoveSpeed * fDir, rigidbody.velocity.y, 0f);
	}
	
	private void WalkToPoint()
	{
		float distance = Mathf.Abs(transform.position.x - vGotoPoint.x);
		// The walk ends within 0.5 units of the goal, or when the base class sets
		// bBreakOutOfMoveToPoint.
		if(distance >= 0.5f && !bBreakOutOfMoveToPoint)
		{
			//walk towards point
			bVulnerable = true;
			
			if(sCurrentAnim != WLK_ANIM && fDelay < Time.realtimeSinceStartup )
			{
				fDelay = PlayAnimation(WLK_ANIM);
			}
			
			rigidbody.velocity = new Vector3(fMoveSpeed * fDesiredDir, rigidbody.velocity.y, 0f);
		}
		else
		{
			ResetMoveToPointData();
			DoIdle();
		}
	}
	
	private void SetUpMoveToPointWhenFacingWall()
	{
		bMoveToPoint = true;
		// For example, fDir 1 at x 10 gives fDesiredDir -1 and a goal at x 5.
		fDesiredDir = fDir * -1;
		
		//move a little bit away.
		Vector3 vDir = Vector3.right * fDesiredDir * 5;
		vGotoPoint = transform.position + vDir;
	}

	private void ResetMoveToPointData()
	{
		bMoveToPoint = false;
		vGotoPoint = transform.position;
		fDesiredDir = 0f;	
	}
	
	protected void DoGroundCheck()
	{
		RaycastHit hit;
		if(bInJump && Physics.Raycast(transform.position, Vector3.down, out hit, 1, pCharScript.GetGroundCheck()))
		{
			 bInJump = false;
		}
	}

	
	protected bool CanDoCatchUpJump()
	{
		return false;
	}
	
	protected override void SelectState ()
	{
		base.SelectState ();
		
		// The state is saved before the toggles below, so the comparison at the end of this method
		// detects a change made in this frame.
		lastBossState = GetState();	
		
		HandleFacingUpdate();
			
		//If player close, inc enrage
		if(fThisFrameDistance < this.MELEE_RANGE)
		{
			fNearTarget += Time.deltaTime;
		}
		else
		{
			fNearTarget = 0;
		}

		
		//Should we attack?
		bool bCurrentlyAttacking = GetStateActive(eBossState.Attacking);
		// Attacking turns on at or within fAttackRange and off beyond it.
		if( ( (!bCurrentlyAttacking && fThisFrameDistance <= fAttackRange)
		|| (bCurrentlyAttacking && fThisFrameDistance > fAttackRange ) ) )
		{
			ToggleStateOnOff(eBossState.Attacking);			
		}
		
		//Should we move?
		bool bCurrentlyMoving = GetStateActive(eBossState.Moving);
		// Moving stops inside fStopMoveRange and resumes outside it. For example, at a distance of
		// 5 the boss stops moving and, being beyond 4, does not attack either.
		if( (bCurrentlyMoving && fThisFrameDistance < fStopMoveRange) 
		|| (!bCurrentlyMoving && fThisFrameDistance > fStopMoveRange) )
		{
			ToggleStateOnOff(eBossState.Moving);	
			
			// bCurrentlyMoving holds the state before the toggle, so the idle animation plays only
			// when movement is being switched off.
			if(bCurrentlyMoving && sCurrentAnim != IDLE_ANIM && fDelay < Time.realtimeSinceStartup)
			{
				fDelay = PlayAnimation(IDLE_ANIM);
			}
		}

		
		if(GetState() != GetLastState())
			Debug.Log(this.GetState());
	}
	
	protected override void DoCustomAction ()
	{
	}
	
	protected void HandleFacingUpdate()
	{
		// Any direction other than -1, including the 0 left by ResetMoveToPointData, faces right.
		float dir = bMoveToPoint ? fDesiredDir : fDir;
		
		if(dir == -1)
		{
			transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			transform.localScale = new Vector3(1, 1, 1);
		}
	}
	
	protected override void DoIdle ()
	{
		// Returning here keeps an idle request from cutting off the special attack animation.
		if(sCurrentAnim == SPC_ANIM) return; //dont cancel the special attack when in idle
		
		if(sCurrentAnim != IDLE_ANIM && fDelay < Time.realtimeSinceStartup )
		{
			fDelay = PlayAnimation(IDLE_ANIM);
		}
	}
}
