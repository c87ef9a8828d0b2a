/*
 * Drives a side-scrolling character either from player input or from an enemy state machine, then
 * runs shared movement, damage, position locking, achievement flags and death handling each frame.
 * For AI characters, AIControl first handles run-back timing and ledge or wall detection, then
 * hands off to one method per AIState. The patrol, guard and follow methods each run a sub-state
 * cycle: watching, chasing and attacking once CanSeeTarget spots the player, and walking back to
 * StartPos after the player has gone unseen for 10 seconds. Collision callbacks start melee swings
 * and kill the player on hazard tags. A player death runs ResetBackToLastCheckPoint, which
 * respawns the player 2 seconds later through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class AIScript : CharacterScript
{
	/// <summary>
	/// Sub-states used inside the PATROLING, GUARDING and FOLLOWING states; SAWPLAYERATTACKING and
	/// RETURNINGTOBASE are entered from sight checks, contact and ledge waits.
	/// </summary>
	public enum AISUBSTATE
	{
		DEFAULTSTATE, //No player nearby, patrolling
		SAWPLAYERATTACKING,
		RETURNINGTOBASE,
		INVESTIGATING,
		TAKINGDAMAGE
	}
	
	public float PatrolRange = 20.0f;
	public float AlarmRange;
	
	/// <summary>
	/// Sight allows a vertical gap of up to 1.7 times this, which is 5.1 units at 3. The gizmo
	/// boxes also use it as their height.
	/// </summary>
	private float CharacterHeight = 3.0f;
	/// <summary>
	/// Horizontal sight distance on either side used by CanSeeTarget; it also widens the blue gizmo
	/// box.
	/// </summary>
	private float VisualRange = 15.0f;
	/// <summary>
	/// Seconds since this enemy last touched the player. Contact zeroes it, and only PatrolingState
	/// counts it up; under 1 allows a swing, and over 2 triggers re-chasing.
	/// </summary>
	private float LastTouchedTarget;
	/// <summary>
	/// Countdown that spaces out re-aiming while chasing and delays heading home; it is set to 1 s
	/// on spotting the player and to 2 s on each re-aim.
	/// </summary>
	private float RecheckTargetDirTimer;
	/// <summary>
	/// Seconds left to stand at a ledge or wall before turning back; it starts at the full 5 s.
	/// </summary>
	private float fWaitAtEdgeTimer = WAIT_AT_EDGE_TIME;
	private const float WAIT_AT_EDGE_TIME = 5.0f;
	/// <summary>
	/// One-shot guard so the health achievement flag is cleared only on the first loss of hit
	/// points.
	/// </summary>
	private bool bNotHitYet = true;
	
	public AISUBSTATE AISubState = AISUBSTATE.DEFAULTSTATE;
	/// <summary>
	/// Set by OnCollisionStay once the attack cooldown has run out, and consumed by the next swing
	/// in SawTargetAttackingNow.
	/// </summary>
	private bool bAttackNow;
	/// <summary>
	/// While true, Update snaps the character back to LockPosition after movement each frame,
	/// pinning it in place.
	/// </summary>
	private bool bLocked;
	
	private Vector3 LockPosition;
	
	/// <summary>
	/// Result of the previous frame's ledge or wall test, kept so AIControl can tell when it flips.
	/// </summary>
	private bool bAtEdge = false;
	
	private void Update()
	{
		// Only AWESOMEFOLLOWER characters run AI and fall checks, and player-type characters read
		// input. Any other type skips both but still gets movement and damage below.
		if (AIType == AITYPE.AITYPE_AWESOMEFOLLOWER)
		{
			AIControl();
			CheckFalling();		
		}
		else if (AIType == AITYPE.AITYPE_PLAYER)
		{
			PlayerControl();
		}
		
		CharacterMovementAndAnimation();
		DamageManager();
		
		// This runs after movement, so a locked character ends the frame exactly where LockPos
		// captured it.
		if (bLocked)
		{
			transform.position = LockPosition;
		}		
		
		// Any difference from the starting hit points clears the health achievement flag, once per
		// character.
		if(StartHitPoints != HitPoints && MainGame.GetDataManager != null && bNotHitYet)
		{
			MainGame.GetDataManager.GrabAchievement.SetHealthNut = false;
			bNotHitYet = false;
		}
		
		// bRunDeathOnce keeps the death sequence from repeating every frame while HitPoints stays
		// at or below zero. The level 4 check clears the cave achievement only for deaths in that
		// scene.
		if(bRunDeathOnce == false && tag == "Player" && HitPoints <= 0)
		{
			if(MainGame.GetDataManager != null && MainGame.GetDataManager.GetCurrentLevelScene == DataManager.eScene.eLevel4)
				MainGame.GetDataManager.GrabAchievement.SetCaveDweller = false;
			
			ResetBackToLastCheckPoint();
			bRunDeathOnce = true;
			PlayAnim(ANIM_P_Dmge_KO_Fr);	
		}
		KeepTrackOfTime();
	}
	
	/// <summary>
	/// Captures the current position whether locking or unlocking, so a lock pins the character
	/// where it stood at that call.
	/// </summary>
	private void LockPos(bool lockme)
	{
		LockPosition = transform.position;
		bLocked = lockme;
	}
	
	/// <summary>
	/// Draws an axis-aligned rectangle of the given width and height centred on sp. It draws the
	/// left edge, then the right, top and bottom edges, reusing the two corner points between
	/// lines.
	/// </summary>
	private void DrawCharBox(Vector3 sp, float width, float height)
	{
		Vector3 l1v1 = sp;
		Vector3 l2v1 = sp;
		
		l1v1.x -= (width/2.0f);
		l2v1.x -= (width/2.0f);
		
		l1v1.y -= (height/2.0f);
		l2v1.y += (height/2.0f);
		
		Gizmos.DrawLine(l1v1, l2v1);
		
		l1v1.x += width;
		l2v1.x += width;
		
		Gizmos.DrawLine(l1v1, l2v1);		
		
		l1v1.y = (sp.y + (height/2.0f));
		l1v1.x = (sp.x - (width/2.0f));
		
		Gizmos.DrawLine(l1v1, l2v1);
		
		l1v1.y = (sp.y - (height/2.0f));
		l2v1.y = (sp.y - (height/2.0f));
		
		Gizmos.DrawLine(l1v1, l2v1);			
	}
	
	/// <summary>
	/// With PatrolRange 20, a patroller shows a red 24 by 3 box and a blue 39 by 11.25 sight box (3
	/// × 15 × 0.25), both centred on the current position. A guard gets a 2-wide red box instead.
	/// </summary>
	private void OnDrawGizmosSelected() 
	{
		if (AIState == AISTATE.PATROLING) 
		{
			Gizmos.color = Color.red;
			DrawCharBox(transform.position, (PatrolRange+4.0f), CharacterHeight);
			
			Gizmos.color = Color.blue;
			DrawCharBox(transform.position, (PatrolRange+4.0f+VisualRange), (CharacterHeight*VisualRange*0.25f));
		}
		
		if (AIState == AISTATE.GUARDING) 
		{
			Gizmos.color = Color.red;
			DrawCharBox(transform.position, (2.0f), CharacterHeight);
			
			Gizmos.color = Color.blue;
			DrawCharBox(transform.position, (2.0f+VisualRange), (CharacterHeight*VisualRange*0.25f));
		}
	}
	
	/// <summary>
	/// Issues a turn-around input based on the current MoveDirection, and a stopped character is
	/// sent right. Dying characters are left alone.
	/// </summary>
	protected void SwitchDirection()
	{
		if (AIState == AISTATE.DYING)
		{
			return;
		}
		
		if(MoveDirection == MOVEDIR.STOP_DIRECTION)
		{
			RightInput(1.0f);
		}
		
		if(MoveDirection == MOVEDIR.LEFT_DIRECTION)
		{
			RightInput(1.0f);
		}
		
		if(MoveDirection == MOVEDIR.RIGHT_DIRECTION)
		{
			LeftInput(1.0f);
		}
	}
	
	/// <summary>
	/// Per-frame AI step. It ends any run-back period and handles ledge waits, and only when not at
	/// an edge does it dispatch to the method for AIState.
	/// </summary>
	private void AIControl()
	{
		if (AIState == AISTATE.DYING)
		{
			return;
		}
		
		
		// When the RunBackABit timer drops below zero, it is clamped to zero and one direction
		// input is issued based on OriginalDirection. A stopped original direction falls through
		// to SwitchDirection.
		if (fRunBackTime > 0)
		{
			fRunBackTime -= Time.deltaTime;
			if (fRunBackTime < 0.0f)
			{
				fRunBackTime = 0.0f;

				if (OriginalDirection == MOVEDIR.RIGHT_DIRECTION)
				{
					LeftInput(1.0f);	
				}
				else if (OriginalDirection == MOVEDIR.LEFT_DIRECTION)
				{
					RightInput(1.0f);
				}
				else
				{
					SwitchDirection();
				}
			}
		}		
		
		RaycastHit hit;
		
		hit = new RaycastHit();
		// dv is -1 when facing left and 1 otherwise, so both rays are cast on the side the
		// character faces.
		float dv= facingDirection == MOVEDIR.LEFT_DIRECTION ? -1 : 1;
		
		bool bRecheck = bAtEdge;
		
		// Casts 2 units down from a point 0.5 units ahead, and finding no ground there counts as
		// an edge.
		bAtEdge = !Physics.Raycast(transform.position + new Vector3(0.5f*dv,0,0), Vector3.down, out hit, 2.0f, groundCheck);
		if (!bAtEdge)
		{
			//Check in front for ramps or walls, which could cause us to flip back and forth like idiots.
			bAtEdge = Physics.Raycast(transform.position, Vector3.right*dv, out hit, 2.5f, groundCheck);
		}
		
		// hit holds the result of whichever ray ran last, so the Enemy check below applies to a
		// collider blocking the way ahead.
		if(bRecheck != bAtEdge)
		{
			//Reset the wait, because now we're somewhere new.
			fWaitAtEdgeTimer = WAIT_AT_EDGE_TIME;
			
			if(hit.collider && hit.collider.tag == "Enemy")
			{
				//Let the other guy back off first.
				fWaitAtEdgeTimer = Random.Range (1.0f, 4.0f);
			}
		}
		
		// At an edge the character stops, idles and counts down. When the wait reaches zero it
		// flags RETURNINGTOBASE and turns away. The early return keeps the state methods from
		// overriding this during the frame.
		if (bAtEdge)
		{
			fWaitAtEdgeTimer -= Time.deltaTime;
			
			if (Anim_CurrentAnim != ANIM_IdleRight_P_)
			{
				SetMovementDirection(MOVEDIR.STOP_DIRECTION);
				DoAnim(ANIM_IdleRight_P_);
			}
			
			if (fWaitAtEdgeTimer <= 0)
			{
				AISubState = AISUBSTATE.RETURNINGTOBASE;
				
				bool bSwap = facingDirection == MOVEDIR.LEFT_DIRECTION;
				if (bSwap) { RightInput(1.0f); }
				else       { LeftInput (1.0f); }
			}
			
			return;
		}
		
		
		
		// WAITING skips all state logic. These are separate ifs, so CLIMBING handling runs
		// alongside whichever state method ran.
		if(AIState == AISTATE.WAITING)
			{ return; }
		
		if(AIState == AISTATE.GUARDING)
			{ GuardingState(); }
		
		if(AIState == AISTATE.FOLLOWING)
			{ FollowingState();}
		
		if(AIState == AISTATE.DYING)
			{ MoveDirection = MOVEDIR.STOP_DIRECTION; }
		
		if (MovementState == MOVEMENTSTATE.CLIMBING)
			{ AIClimb(); }
				
		if (AIState == AISTATE.PATROLING)
			{ PatrolingState(); }
		
	}
	
	/// <summary>
	/// Player only: each tap while under attack starts the defend animation and adds 2 seconds to
	/// DefendTimer, so repeated taps stack.
	/// </summary>
	public override void TapMe()
	{
		if (tag == "Player" && BeingAttacked)
		{
			PlayAnim(ANIM_DefendStart);
			DefendTimer += 2.0f;
		}
	}
	
	private void OnCollisionEnter(Collision collision)	
	{
		if (tag == "Player") OnColliderEnter(collision.collider);
		bool HitDeath = collision.gameObject.tag == "Death";
		bool HitDeathWater = collision.gameObject.tag == "DeathWater";
		// A Death or DeathWater hit on the player drops it into a falling, non-solid state,
		// detaches the camera and zeroes HitPoints, and Update turns that into the death and
		// respawn sequence. The sound plays only if hit points remained. Other characters only
		// return here.
		if (HitDeath || HitDeathWater)
		{
			if (tag == "Player")
			{
				SetMoveState(MOVEMENTSTATE.RUNNING);
				Func = null;
				
				rigidbody.useGravity = true;
				bIsOnGround = false;
				
				mainCamera.transform.parent = null;
				
				collider.isTrigger = true;
				if (HitPoints != 0 )
				{
					PlayDeathSound(HitDeath);
				}
				HitPoints = 0;
				
			}
			return;
		}		
		
		if ((collision.gameObject.tag == "Player") && (tag == "Enemy"))	
		{
			// ROPE ATTACK
			if(collision.gameObject.GetComponent<CharacterScript>().Anim_CurrentAnim == ANIM_P_Roll)
			{
				PlayAnim(ANIM_P_Dmge_Fr);
				
				// we're using func to reset back to the proper animation.
				Func = PlayAnim;
				InitInputPause(0.7f, ANIM_P_H_Sprint);			
				return;
			}
			// AI ATTACK

			if (AIState == AISTATE.DYING)
			{
				return;
			}
			
			// Contact with the player puts this enemy into the attacking sub-state even when the
			// cooldown below blocks a swing.
			AISubState = AISUBSTATE.SAWPLAYERATTACKING;
			
			float xdiff = transform.position.x - ThePlayer.transform.position.x;
			
			// No new swing starts while the attack cooldown is running or while this enemy plays
			// its hurt animation.
			if (fAttackTimer > 0.0f || Anim_CurrentAnim == ANIM_P_Dmge_Fr)
			{
				return;
			}
			
			// xdiff > 0 means the player is to the left. If this enemy is moving toward the
			// player, it starts a locked swing for 1 damage with a hit time of 0.4. If it is
			// moving away, it only turns and locks. Both paths start a random 0.7 to 2.3 s
			// cooldown.
			if (xdiff > 0.0f)
			{
				if (MoveDirection == MOVEDIR.LEFT_DIRECTION)
				{

					LeftInput(1.0f);
					DownInput(1.0f);

					LockPos(true);	
					PlayAnim(ANIM_AISwordAttack);
					AIScript normalTarget = (AIScript)collision.gameObject.GetComponent("AIScript");
					AttackTarget(normalTarget, 0.4f, 1.0f);
					LastTouchedTarget = 0.0f;
					fAttackTimer = Random.Range(0.7f, 2.3f);     
				}
				else if (MoveDirection == MOVEDIR.RIGHT_DIRECTION)
				{
					LockPos(true);
					LeftInput(1.0f);
					LastTouchedTarget = 0.0f;
					fAttackTimer = Random.Range(0.7f, 2.3f);  
				}
				
				
			}
			
			if (xdiff < 0.0f)
			{
				if (MoveDirection == MOVEDIR.RIGHT_DIRECTION)
				{
					RightInput(1.0f);
					DownInput(1.0f);
					
					LockPos(true);					
					
					PlayAnim(ANIM_AISwordAttack);
					AIScript normalTarget = (AIScript)collision.gameObject.GetComponent("AIScript");
					AttackTarget(normalTarget, 0.4f, 1.0f);			
					LastTouchedTarget = 0.0f;
					fAttackTimer = Random.Range(0.7f, 2.3f);                    
				}
				else if (MoveDirection == MOVEDIR.LEFT_DIRECTION)
				{
					LockPos(true);
					
					RightInput(1.0f);
					LastTouchedTarget = 0.0f;
					fAttackTimer = Random.Range(0.7f, 2.3f);                    
				}
			}
		}
		
		// Every collision that gets this far re-checks the ground, and landing resets the jump
		// count.
		CheckOnGround();
		if (bIsOnGround)
		 { JumpNumber = 0;	}
	}
	
	/// <summary>
	/// Continuous contact keeps LastTouchedTarget at zero and arms bAttackNow once the cooldown is
	/// below zero, so SawTargetAttackingNow swings on its next pass.
	/// </summary>
	private void OnCollisionStay(Collision collision)	
	{
		if ((collision.gameObject.tag == "Player") && (tag == "Enemy"))	
		{
			LastTouchedTarget = 0.0f;
			if (fAttackTimer < 0.0f)
			{
				bAttackNow = true;
			}
		}
	}
	
	private void AttackTarget(float hittime, float damage)
	{
		if (DamageTarget)
		{
			LockPos(true);
			
			DamageTimer = hittime;
			DamageAmount = damage;
			LastSeen = 0.0f;
			SwingingSword = true;
			DamageTarget.BeingAttacked = true;
		}
	}
	
	/// <summary>
	/// Starts a swing only when no damage timer is pending. It records the target, damage and hit
	/// time, and flags the target as being attacked.
	/// </summary>
	private void AttackTarget(AIScript dtarget, float hittime, float damage)
	{
		if (DamageTimer <= 0.0f)
		{
			LockPos(true);
			DamageTimer = hittime;
			DamageAmount = damage;
			DamageTarget = dtarget;
			SwingingSword = true;
			DamageTarget.BeingAttacked = true;
		}
	}
	
	/// <summary>
	/// Returns 1 if the target is to the left within VisualRange and this character is moving left
	/// or stopped, -1 for the mirror case on the right, and otherwise 0. The vertical gap must be
	/// under 5.1 units. Example: a target 10 units left and 3 above, while moving left, gives 1.
	/// </summary>
	private int CanSeeTarget(CharacterScript mytarget)
	{
		float xdiff = transform.position.x - mytarget.transform.position.x;
		
		if (xdiff > 0.0f && xdiff < VisualRange)
		{
			if (MoveDirection == MOVEDIR.LEFT_DIRECTION)
			{
				float ydiff = transform.position.y -  mytarget.transform.position.y;
				if (ydiff < 0.0f)
				{
					ydiff = -ydiff;
				}
				
				
				if (ydiff < (CharacterHeight*1.7f))
				{
					return 1;
				}
			}
			else if (MoveDirection == MOVEDIR.STOP_DIRECTION)
			{
				float ydiff = transform.position.y -  mytarget.transform.position.y;
				if (ydiff < 0.0f)
				{
					ydiff = -ydiff;
				}
				
				if (ydiff < (CharacterHeight*1.7f))
				{
					return 1;
				}
			}
		}
		
		if (xdiff < 0.0f && xdiff > -VisualRange)
		{
			if (MoveDirection == MOVEDIR.RIGHT_DIRECTION)
			{
				float ydiff = transform.position.y -  mytarget.transform.position.y;
				if (ydiff < 0.0f)
				{
					ydiff = -ydiff;
				}
				
				if (ydiff < (CharacterHeight*1.7f))
				{
					return -1;
				}
			}
			else if (MoveDirection == MOVEDIR.STOP_DIRECTION)
			{
				float ydiff = transform.position.y -  mytarget.transform.position.y;
				if (ydiff < 0.0f)
				{
					ydiff = -ydiff;
				}
				
				if (ydiff < (CharacterHeight*1.7f))
				{
					return -1;
				}
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Walks back and forth within PatrolRange/2 of StartPos.x. With a range of 20, it turns left
	/// past +10 and right past -10. A stopped character picks a side from
	/// GetGeneralPlayerDirection: right on 1, left otherwise.
	/// </summary>
	private void DoPatrolRange()
	{		
		if (AIState == AISTATE.DYING)
		{
			return;
		}
		
		float posdiff = transform.position.x - StartPos.x;
		if (MoveDirection == MOVEDIR.RIGHT_DIRECTION)
		{
			if (posdiff > (PatrolRange/2.0f))
			{
				LockPos(false);
				LeftInput(1.0f);
			}
		}
		else if (MoveDirection == MOVEDIR.LEFT_DIRECTION)
		{
			if (posdiff < -(PatrolRange/2.0f))
			{
				LockPos(false);
				RightInput(1.0f);
			}
		}
		else
		{
			//Pick a direction
			LockPos(false);
			int dir = GetGeneralPlayerDirection();
			if(dir == 1)
				RightInput(1.0f);
			else
				LeftInput(1.0f);
		}
	}
	
	/// <summary>
	/// Chase-and-attack step. It counts down the re-aim timer and attack cooldown, and switches the
	/// sub-state to cantfind once the target has been unseen for more than 10 s.
	/// </summary>
	private void SawTargetAttackingNow(CharacterScript mytarget, AISUBSTATE cantfind)
	{
		if (AIState == AISTATE.DYING)
		{
			return;
		}		
	
		RecheckTargetDirTimer -= Time.deltaTime;
		
		fAttackTimer -= Time.deltaTime;

		LastSeen += Time.deltaTime;

		if (CanSeeTarget(mytarget)!= 0 )
		{
			LastSeen = 0.0f;
		}

		if (LastSeen > 10.0f)
		{
			AISubState = cantfind;
		}		
		
		// A swing needs an expired cooldown, recent contact (bAttackNow or a touch under 1 s ago)
		// and a horizontal gap under 2 units, and it waits while the hurt animation plays.
		// mytarget is cast to AIScript, so it must be one.
		if (fAttackTimer < 0.0f)
		{
			if (bAttackNow || LastTouchedTarget < 1.0f)
			{
				float attackdistance = mytarget.transform.position.x - transform.position.x;
				
				if (attackdistance < 0.0f)
				{
					attackdistance = -attackdistance;  
				}
			
				if (attackdistance < 2.0f)
				{
					if (puppet.animation.IsPlaying(ANIM_P_Dmge_Fr))
					{
						return;
					}
				
					bAttackNow = false;
					PlayAnim(ANIM_AISwordAttack);
					fAttackTimer = Random.Range(0.7f, 3.3f);
					AttackTarget((AIScript)mytarget, 0.4f, 1.0f);  
				}
			}
		}
		
		
		// After more than 2 s without contact, the enemy re-aims at the target every 2 s at sprint
		// speed 5.4.
		if (LastTouchedTarget > 2.0f)
		{
			if (RecheckTargetDirTimer < 0.0f)
			{
				RecheckTargetDirTimer = 2.0f;
				float xdiff = transform.position.x - mytarget.transform.position.x;
				fMaxSpeed = 5.4f;

				if (xdiff > 0.0f)
				{
					LockPos(false);	
					LeftInput(1.0f);
					DoAnim(ANIM_P_H_Sprint);
				}
				
				if (xdiff < 0.0f)
				{
					LockPos(false);	
					RightInput(1.0f);
					DoAnim(ANIM_P_H_Sprint);
				}
			}
		}
	}
	
	/// <summary>
	/// Heads back to StartPos, but breaks off to attack if the player comes into view. Once the
	/// re-aim timer runs out, it walks toward StartPos.x and hands over to WhenIGetBack within 1
	/// unit. Example: a posdiff of 0.6 finishes, while a posdiff of 7 sends a left input unless the
	/// character is already moving left.
	/// </summary>
	private void ReturningToBase(AISUBSTATE WhenIGetBack)
	{
		if (ThePlayer == null)
		{
			Debug.Log("THE PLAYER IS NULL");
		}
		int seetarget = CanSeeTarget(ThePlayer);
		
		if (seetarget == 1)
		{
			RecheckTargetDirTimer = 1.0f;
			AISubState = AISUBSTATE.SAWPLAYERATTACKING;
			LockPos(false);
			LeftInput(1.0f);
		}
		
		if (seetarget == -1)
		{
			RecheckTargetDirTimer = 1.0f;
			AISubState = AISUBSTATE.SAWPLAYERATTACKING;
			LockPos(false);
			RightInput(1.0f);
		}
		
		RecheckTargetDirTimer -= Time.deltaTime;
		if (RecheckTargetDirTimer < 0.0f)
		{
			float posdiff = transform.position.x - StartPos.x;
			if (posdiff > 0.0f)
			{
				if (posdiff < 1.0f)
				{
					AISubState = WhenIGetBack;
				}
				else
				{
					LockPos(false);
					if (MoveDirection != MOVEDIR.LEFT_DIRECTION)
					{
						LeftInput(1.0f);
					}
				}
			}
			
			if (posdiff < 0.0f)	
			{
				if (posdiff > -1.0f)
				{
					AISubState = WhenIGetBack;
				}
				else
				{
					LockPos(false);	
					if (MoveDirection != MOVEDIR.RIGHT_DIRECTION)
					{
						RightInput(1.0f);
					}
					
				}
			}	
		}
	}
	
	private void FollowTarget(GameObject mytarget)
	{
		
	}
	
	/// <summary>
	/// Follower cycle. Sight switches to attacking, and losing the player for 10 s goes straight
	/// back to DEFAULTSTATE instead of returning to base. GotaSwing runs in any sub-state while
	/// bCanSwing is set.
	/// </summary>
	private void FollowingState()
	{
		if (AISubState == AISUBSTATE.DEFAULTSTATE && AIState != AISTATE.DYING)
		{
			if (ThePlayer == null)
			{
				Debug.Log("THE PLAYER IS NULL");
			}
			
			int seetarget = CanSeeTarget(ThePlayer);
			if (seetarget == 1)
			{
				RecheckTargetDirTimer = 1.0f;
				AISubState = AISUBSTATE.SAWPLAYERATTACKING;
				LockPos(false);
				LeftInput(1.0f);
				LastSeen = 0.0f;
			}
			
			if (seetarget == -1)
			{
				RecheckTargetDirTimer = 1.0f;
				AISubState = AISUBSTATE.SAWPLAYERATTACKING;
				LockPos(false);
				RightInput(1.0f);
				LastSeen = 0.0f;
			}
			
			
			FollowTarget(AITarget);
		}
		
		if (AISubState == AISUBSTATE.SAWPLAYERATTACKING)
		{
			SawTargetAttackingNow(ThePlayer, AISUBSTATE.DEFAULTSTATE);
		}
		
		if (AISubState == AISUBSTATE.RETURNINGTOBASE)
		{
			ReturningToBase(AISUBSTATE.DEFAULTSTATE);
		}
		
		if (bCanSwing)
		{
			GotaSwing();
		}
	}
	
	/// <summary>
	/// Patrol cycle, and the only place LastTouchedTarget counts up. Losing the player leads to
	/// RETURNINGTOBASE, and arriving home resumes DoPatrolRange.
	/// </summary>
	private void PatrolingState()
	{
		LastTouchedTarget += Time.deltaTime;

		if (AISubState == AISUBSTATE.DEFAULTSTATE && AIState != AISTATE.DYING)
		{
			if (ThePlayer == null)
			{
				Debug.Log("THE PLAYER IS NULL");
			}
			
			int seetarget = CanSeeTarget(ThePlayer);
			if (seetarget == 1)
			{
				RecheckTargetDirTimer = 1.0f;
				AISubState = AISUBSTATE.SAWPLAYERATTACKING;
				LockPos(false);
				LeftInput(1.0f);
				LastSeen = 0.0f;
			}
			
			if (seetarget == -1)
			{
				RecheckTargetDirTimer = 1.0f;
				AISubState = AISUBSTATE.SAWPLAYERATTACKING;
				LockPos(false);
				RightInput(1.0f);
				LastSeen = 0.0f;
			}
			
			DoPatrolRange();		
		}
		
		if (AISubState == AISUBSTATE.SAWPLAYERATTACKING)
		{
			SawTargetAttackingNow(ThePlayer, AISUBSTATE.RETURNINGTOBASE);
		}
		
		if (AISubState == AISUBSTATE.RETURNINGTOBASE)
		{
			ReturningToBase(AISUBSTATE.DEFAULTSTATE);
		}
		
		if (bCanSwing)
		{
			GotaSwing();
		}
		
	}
	
	/// <summary>
	/// Guard cycle, like patrol but with no range walking in the default sub-state; a moving guard
	/// receives down inputs there instead.
	/// </summary>
	private void GuardingState()
	{
		if (AISubState == AISUBSTATE.DEFAULTSTATE)
		{
			if (ThePlayer == null)
			{
				Debug.Log("THE PLAYER IS NULL 3");
			}
			
			int seetarget = CanSeeTarget(ThePlayer);
			if(MoveDirection == MOVEDIR.LEFT_DIRECTION)
			{
				DownInput(1.0f);
				DownInput(1.0f);
			}
			if(MoveDirection == MOVEDIR.RIGHT_DIRECTION)
			{
				DownInput(1.0f);
				DownInput(1.0f);
			}
			if (seetarget == 1)
			{
				RecheckTargetDirTimer = 1.0f;
				AISubState = AISUBSTATE.SAWPLAYERATTACKING;
				LockPos(false);
				LeftInput(1.0f);
				LastSeen = 0.0f;
			}
			
			if (seetarget == -1)
			{
				RecheckTargetDirTimer = 1.0f;
				AISubState = AISUBSTATE.SAWPLAYERATTACKING;
				LockPos(false);
				RightInput(1.0f);
				LastSeen = 0.0f;
			}
		}
		
		if (AISubState == AISUBSTATE.SAWPLAYERATTACKING)
		{
			SawTargetAttackingNow(ThePlayer, AISUBSTATE.RETURNINGTOBASE);
		}
		
		if (AISubState == AISUBSTATE.RETURNINGTOBASE)
		{
			ReturningToBase(AISUBSTATE.DEFAULTSTATE);
		}
		
		if (bCanSwing)
		{
			GotaSwing();
		}
		
	}
	
	/// <summary>
	/// Records the previous state and switches to the new one, and GUARDING also stops and shows
	/// idle. A state not listed leaves both fields unchanged.
	/// </summary>
	public override void SetAIState(AISTATE state)
	{
		switch (state)
		{
		case AISTATE.PLAYER:
			PreviousAIState = AIState;
			AIState = AISTATE.PLAYER;
			break;
		case AISTATE.WAITING:
			PreviousAIState = AIState;
			AIState = AISTATE.WAITING;
			break;
		case AISTATE.GUARDING:
			PreviousAIState = AIState;
			AIState = AISTATE.GUARDING;
			SetMovementDirection(MOVEDIR.STOP_DIRECTION); superSprite.PlayAnim(ANIM_IdleRight_P_);
			break;
		case AISTATE.DYING:
			PreviousAIState = AIState;
			AIState = AISTATE.DYING;
			break;
		case AISTATE.FOLLOWING:
			PreviousAIState = AIState;
			AIState = AISTATE.FOLLOWING;
			break;
		case AISTATE.PATROLING:
			PreviousAIState = AIState;
			AIState = AISTATE.PATROLING;
			break;
		}
	}
	
	/// <summary>
	/// Beyond 5 units, it steps toward the player only when the horizontal gap exceeds 3. Within 4
	/// units it sends a down input, and between 4 and 5 it does nothing. Example: diff.x of 6 at
	/// distance 6 gives a left input.
	/// </summary>
	protected void MoveTowardPlayer()
	{
		Debug.LogWarning("move toward player");
		if (ThePlayer)
		{
			if (AIState == AISTATE.DYING)
			{
				return;
			}			
		
			Vector3 diff = transform.position - ThePlayer.transform.position;
			
			if (diff.magnitude > 5.0f)
			{
				if (diff.x > 3.0f)
				{
					LeftInput(1.0f);

				}
				if (diff.x < -3.0f)
				{
					RightInput(1.0f);
				}

				
			}
			else if (diff.magnitude < 4.0f)
			{
				DownInput(1.0f);
			}
		}
	}
	
	/// <summary>
	/// AI only. If not already running back, it picks a 0.8 to 3 s period, stores the current
	/// direction and runs the other way, choosing a side at random when stopped. AIControl ends the
	/// period.
	/// </summary>
	private void RunBackABit()
	{
		if (AIState != AISTATE.PLAYER)
		{
			if (fRunBackTime <= 0.0f)
			{
				fRunBackTime = Random.Range(0.8f, 3.0f);
				OriginalDirection = MoveDirection;
				
				if (OriginalDirection == MOVEDIR.LEFT_DIRECTION)
				{
					RightInput(1.0f);
				}
				if (OriginalDirection == MOVEDIR.RIGHT_DIRECTION)
				{
					LeftInput(1.0f);
				}
				
				if (OriginalDirection == MOVEDIR.STOP_DIRECTION)
				{
					float choice = Random.Range(0.0f, 1.0f);
					if (choice < 0.5f)
					{
						LeftInput(1.0f);
					}
					else
					{
						RightInput(1.0f);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Lets go of the rope once swingtime passes -0.9 while moving right, or 0.9 while moving left.
	/// </summary>
	public override void AISwingCheck(float swingtime)
	{
		if (MoveDirection == MOVEDIR.RIGHT_DIRECTION &&
			swingtime < -0.9)
		{
			ReleaseRope();
		}
		
		if (MoveDirection == MOVEDIR.LEFT_DIRECTION &&
			swingtime > 0.9)
		{
			ReleaseRope();
		}
	}
	
	/// <summary>
	/// While RiseForXSeconds remains, sets velocity to 5 upward and pushes along the move
	/// direction: 10.5 during the first 0.2 s of RiseTotalTime, then 2.5. With a RiseTotalTime of
	/// 1, the fast push lasts until 0.8 remains. A stopped character pushes right.
	/// </summary>
	private void ClimbBlocks()
	{
     	if (RiseForXSeconds > 0)
		{
			float Xspeed = 1;
			if (MoveDirection == MOVEDIR.RIGHT_DIRECTION)
			{
				Xspeed = 1.0f;
			}
			
			if (MoveDirection == MOVEDIR.LEFT_DIRECTION)
			{
				Xspeed = -1.0f;
			}
			
			RiseForXSeconds -= Time.deltaTime;
			Vector3 velocity;
			if (RiseForXSeconds > (RiseTotalTime-0.2f))
			{
				velocity.x = Xspeed * 10.5f;
			}
			else
			{
				velocity.x = Xspeed * 2.5f;
			}	
		   	
			velocity.y = 5.0f;
			velocity.z = 0.0f;
			MyRigidBody.velocity = velocity;
		}
	}

	/// <summary>
	/// Player death and respawn. It clears any rope swing (making the body kinematic if one was
	/// active), silences audio except the listed clips, clears input pause and camera shake, hides
	/// the boss health bars and stops movement. It then re-initialises the player 2 seconds later
	/// through WaitForRespawn.
	/// </summary>
	public void ResetBackToLastCheckPoint()
	{			
		if(SwingState != SWINGSTATES.SWING_NOTSWINGING)
		{
			rigidbody.isKinematic = true;
		}
		
		
		SwingState = SWINGSTATES.SWING_NOTSWINGING;
		whipLineRenderer.SetVertexCount(0);
		SwingObject = null;
		FoundSwingObject = false;
		string[] sClip = new string[3];
		sClip[0] = "MusicController";
		sClip[1] = "Dmge";
		sClip[2] = "Trans";
		InGameHud.SelectiveTurnOffAllAudio(sClip);

		InitInputPause(0, string.Empty);
		KillCameraShake();
		HitPoints = 0;
		
		InGameHud hud = GameObject.Find ("InGameHudCamera").GetComponent<InGameHud>();
		if(hud)
		{
			hud.theBossHealth.gameObject.active = false;
			hud.theBossHealthOverLay.gameObject.active = false;
		}
		
		SetMovementDirection(MOVEDIR.STOP_DIRECTION); 
		
		StartCoroutine(WaitForRespawn(2.0f));
	}
	private IEnumerator WaitForRespawn(float fTimeToWait)
	{
		yield return new WaitForSeconds(fTimeToWait);
		
		ReInitPlayerVars();
	}
	
	/// <summary>
	/// Called from OnCollisionEnter for the player only; touching Level2Ground clears the rooftop
	/// achievement flag.
	/// </summary>
	void OnColliderEnter(Collider theGround)
	{
		if(theGround.tag == "Level2Ground")
		{
			MainGame.GetDataManager.GrabAchievement.SetRooftopVigilante = false;
		}
	}
}
