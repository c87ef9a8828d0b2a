/*
 * Boss AI built on BossAI's state hooks. Init loads sounds, reads the shoot marker's position and
 * animation lengths, then runs the base init last. Each Update runs the base, then facing, sword
 * enabling and the jump block. SelectState picks Moving or Searching from the inherited hitpoints,
 * the distance to the marker and the flags below. Searching fires the gun and starts a cooldown
 * coroutine that ends in Attacking, the random sword combo, or Moving. The sword reports hits back
 * through MySwordIsTellingMeToDoSomething.
 */
using UnityEngine;
using System.Collections;

public class Capistrano : BossAI {
	
	private		const		string	sAnim_Attack1		= "Attack_1_P_";
	private		const		string	sAnim_Attack2		= "Attack_2_P_";
	private		const		string	sAnim_AttackSP		= "AttackSpcl_P_";
	private 	const  		string	sAnim_Idle			= "Idle_P_";
	private 	const  		string	sAnim_Strafe		= "Strafe_P_";
	private 	const   	string	sAnim_Death			= "Death_P_";
	private 	const   	string	sAnim_Block			= "Block_P_";
	private 	const   	string	sAnim_Walk			= "Walk_P_";
	private 	const  		string	sAnim_Damage		= "Dmge_Fr_P_";
	private		const		string	sAnim_Tired			= "Tired_P_";
	
	public		GameObject	theSword;
	public		GameObject	theBullet;
	public		Transform	theGunHand;
	
	/// <summary>
	/// Set by the cooldown coroutine when it ends at the marker, so SelectState keeps choosing
	/// Moving; the sword callback clears it.
	/// </summary>
	private bool			bGoForth;
	
	/// <summary>
	/// Stays the zero vector if the marker object is not in the scene.
	/// </summary>
	Vector3 				vShootPosition;
	
	Animation				theAnimation;
	
	System.Random			theRand;
	
	int						nAttackCount;
	string[]				theAttacks;
	
	/// <summary>
	/// True from the start of a gun attack until the coroutine's last wait ends; it blocks another
	/// shot.
	/// </summary>
	bool					bInCoolDown;
	/// <summary>
	/// While true, DoMoving drives away along -fDir; Update clears it once the boss is within 1
	/// unit of the marker in x.
	/// </summary>
	bool					bBackUpJack		= false;
	
	public		float			fAttackRange			= 4.0f;
	public		float			fStopMoveRange			= 12.0f;
	public		float			fStopGunAttackRange		= 6.0f;
	public 		float			fDistanceToShoot		= 6.0f;										// will shoot at zorro after 
	
	public		Transform		CapistranoRootRig;
				Renderer		theHitSignREND;
	
	float		fGunAttackAnimLength;
	float		fAttack2AnimLength;

	
	/// <summary>
	/// Allows a bullet to spawn; reset to true at each gun attack and cleared by an unblocked sword
	/// hit.
	/// </summary>
	bool		bOneBullet = true;
	
	AudioSource theCapAudioSource;
	AudioClip 	theStrafeSound;
	AudioClip	theAttackOneSound;
	AudioClip	theAttackTwoSound;
	
	AudioClip[]	theDamagesSound;
		
	public enum eDirection
	{
		eDirection_Right,
		eDirection_Left
	}
	
	private 	 eDirection		eCurrentDirection		= eDirection.eDirection_Left;
	
	/// <summary>
	/// Both distances are measured in x only, recomputed by SelectState outside Attacking.
	/// </summary>
	float		fDistanceFromShootMarker;	
	/// <summary>
	/// Target x set when a cooldown ends away from the marker; e.g. standing at x = 10 with
	/// fDistanceToShoot 6 gives 16.
	/// </summary>
	float 		fDistanceMovSho;

	public eDirection GetDirection
	{
		get
		{
			return eCurrentDirection;
		}	
	}
	
	float 	fDistanceShooting;
	
	#region 'main functions'
	protected override void Init ()
	{
		theCapAudioSource		= transform.FindChild("CaptainCap").GetComponent<AudioSource>();		
		
		// Four slots, the last two holding the same clip.
		theDamagesSound			= new AudioClip[4];
		
		theDamagesSound[0]		= (AudioClip)Resources.Load("AudioClips/Capistrano/Capistrano_Dmge_1");
		theDamagesSound[1]		= (AudioClip)Resources.Load("AudioClips/Capistrano/Capistrano_Dmge_3");
		theDamagesSound[2]		= (AudioClip)Resources.Load("AudioClips/Capistrano/Capistrano_Dmge_2");
		theDamagesSound[3]		= (AudioClip)Resources.Load("AudioClips/Capistrano/Capistrano_Dmge_2");
		
		theStrafeSound			= (AudioClip)Resources.Load("AudioClips/Capistrano/Capistrano_Strafe_2");
		theAttackOneSound		= (AudioClip)Resources.Load("AudioClips/Capistrano/Capistrano_Attack_1-1");
		theAttackTwoSound		= (AudioClip)Resources.Load("AudioClips/Capistrano/Capistrano_Attack_2-1");
		
		theRand					= new System.Random();
		
		GameObject theDeathMarker = GameObject.Find("CapistranoDeathLocation");
		
		if( theDeathMarker )
		{
			vShootPosition		= theDeathMarker.transform.position;
		}
		
		bInCoolDown				= false;
	
		if( CapistranoRootRig )
		{
			theHitSignREND			= CapistranoRootRig.renderer;
			theHitSignREND.material.color = Color.white;
		}
		else
		{
			Debug.LogWarning("Capistrano's Renderer not Found");
		}
		// for movement
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		
		// The clip lengths below are read once here and drive the waits in the cooldown coroutine.
		theAnimation				= transform.FindChild("CaptainCap").animation;
		
		fGunAttackAnimLength		= theAnimation[sAnim_AttackSP].length;
		
		fAttack2AnimLength			= theAnimation[sAnim_Attack2].length;
		
		// Six entries; DecideRandomSwordAttack compares nAttackCount against this length.
		theAttacks = new string[6]{sAnim_Attack1, sAnim_Attack1,
								   sAnim_Attack2, sAnim_Attack2, sAnim_Attack2,
								   sAnim_Attack1 };
		
		// if the base's init needs to run, it ocurrs at the very end
		base.Init ();
	}
	
	
	
	protected override void Update ()
	{
		// if the base's init needs to run, it ocurrs at the very beginning
		base.Update ();
		
		WhichSideIsOpponentOn();	
		CheckToDisableSword();
		IsZorroJumpOverMe();
		
		// Retreat ends on reaching the marker.
		if(	fDistanceFromShootMarker < 1.0f)
		{
			bBackUpJack = false;
		}
	}
	
	protected override void DoSearching ()
	{
		base.DoSearching ();
		
		ShouldIShootZorro();
	}
	
	protected override void DoDying ()
	{
		base.DoDying ();
		
		// Plays the ending movie, ends the level through MainGame only when a data manager exists,
		// then removes the boss.
		string sMovieToPlay = "";
		
		sMovieToPlay = "English/Lvl05_End_FinalBoss.m4v";
		
		if(sMovieToPlay != string.Empty)
		{
			iPhoneUtils.PlayMovie(sMovieToPlay, Color.black, iPhoneMovieControlMode.CancelOnTouch);
		}
				
		if( MainGame.GetDataManager != null )
		{
			MainGame.GetDataManager.GrabAchievement.EndGame();
			MainGame.EndLevel( pCharScript.collider );	
		}
		
		Destroy(gameObject);
		
	}
	
	protected override void DoAttacking ()
	{
		base.DoAttacking ();
		
		DecideRandomSwordAttack();
	}
	
	protected override void DoMoving ()
	{
		base.DoMoving ();
		
		// Both branches play the strafe; retreating only flips the sign of the inherited
		// direction.
		if(bBackUpJack == true)
		{
			AnimationAndSoundStrafe();
			
			rigidbody.velocity = new Vector3( 
			fMoveSpeed * -fDir, 
			rigidbody.velocity.y, 
			0 );
		}
		else
		{
			AnimationAndSoundStrafe();
			
			rigidbody.velocity = new Vector3( 
			fMoveSpeed * fDir, 
			rigidbody.velocity.y, 
			0 );
		}
	}
	
	protected override void SelectState ()
	{
		base.SelectState ();
		
		// Checked in order, so the first match wins. With fHitpoints 3 and the marker 5 units away
		// the boss retreats in Moving; once within 1 unit he switches to Searching. Full health
		// with bGoForth set keeps him moving.
		if(GetState() != eBossState.Attacking)
		{
			fDistanceFromShootMarker = Mathf.Abs(transform.position.x - vShootPosition.x);
			fDistanceShooting		 = Mathf.Abs(transform.position.x - fDistanceMovSho);
			
			if(fHitpoints < 4 && fDistanceFromShootMarker < 1.0f)
			{
				SetState (eBossState.Searching);
			}
			else if(fHitpoints < 4)
			{
				bBackUpJack = true;
				SetState (eBossState.Moving);
			}
			else if(bGoForth == true)
			{
				SetState (eBossState.Moving);
			}
			else if(fDistanceFromShootMarker < 1.0f || GetState() == eBossState.Searching || fDistanceShooting < 1.0f)
			{
				SetState (eBossState.Searching);
			}
			else if(bBackUpJack && !bInCoolDown || bOneBullet)
			{
				SetState (eBossState.Moving);
			}
		}
	}
	
	public override void TakeDamage ()
	{
		base.TakeDamage ();
		
		Vector3 		pos;
		
		// Damage counts only while Searching and not during the gun clip, which gives the player a
		// window after the shot.
		if(GetState() == 	eBossState.Searching && !theAnimation.IsPlaying(sAnim_AttackSP))
		{
			theAnimation.Stop();
			if(!theAnimation.IsPlaying(sAnim_Damage))
			{
				theAnimation.Play(sAnim_Damage);
				sCurrentAnim = sAnim_Damage;
				
				theCapAudioSource.Stop();
				
				// Integer Random.Range excludes its upper bound, so with four clips it picks index
				// 0, 1 or 2.
				int randDmgSound = Random.Range(0, theDamagesSound.Length - 1);
				theCapAudioSource.clip			= theDamagesSound[randDmgSound];
				theCapAudioSource.volume		= 1.0f;
				theCapAudioSource.Play();
			}
			
			fHitpoints--;
			
			pos = transform.position + Vector3.up * 2.5f;
			
			HandleBloodSpurt(pos, 0.0f);
		}
	}
	#endregion

	#region "other functions"
	/// <summary>
	/// Flips by negating local scale z and setting yaw to 180 or 0; the sign test makes each flip
	/// happen once per side change, and equal x leaves the facing as it is.
	/// </summary>
	protected void WhichSideIsOpponentOn()
	{
		if(pCharScript)
		{
			if(pCharScript.transform.position.x > transform.position.x)
			{
				// flip right
				if(transform.localScale.z > 0.0f)
				{
					Vector3 theScale = transform.localScale;
					theScale.z *= -1;
					transform.localScale = theScale;
					
					Quaternion theRot = transform.localRotation;
					theRot = Quaternion.Euler(theRot.eulerAngles.x, 180.0f, theRot.eulerAngles.z);
					transform.localRotation = theRot;
					
					eCurrentDirection = eDirection.eDirection_Right;
				}
			}
			
			if(pCharScript.transform.position.x < transform.position.x)
			{
				// flip left
				if(transform.localScale.z < 0.0f)
				{
					Vector3 theScale = transform.localScale;
					theScale.z *= -1;
					transform.localScale = theScale;
					
					Quaternion theRot = transform.localRotation;
					theRot = Quaternion.Euler(theRot.eulerAngles.x, 0.0f, theRot.eulerAngles.z);
					transform.localRotation = theRot;
					
					eCurrentDirection = eDirection.eDirection_Left;
				}
			}
		}
		else
		{
			Debug.LogWarning("No Player for flipping boss around");
		}
	}
	
	
	public void ShouldIShootZorro()
	{
		if(pCharScript && GetState() == eBossState.Searching)
		{
			// if not already doing the animation and not in cool down
			if(!theAnimation.IsPlaying(sAnim_AttackSP) && !bInCoolDown)
			{
				bInCoolDown = true;
				bOneBullet = true;
				// The cooldown starts even when the gun clip is not played because the boss is
				// away from both targets.
				StartCoroutine(WaitForCoolDownTimeToShoot(4.0f));
			
				if(fDistanceFromShootMarker < 1.0f ||
					fDistanceShooting < 1.0f)
				{
					theAnimation.Play(sAnim_AttackSP);
					sCurrentAnim = sAnim_AttackSP;
				}
			}
			
			if(theAnimation.IsPlaying(sAnim_AttackSP))
			{
				// A bullet spawns only after 0.4 s into the clip and only while no object tagged
				// Bullet exists, so one is out at a time.
				if(theAnimation[sAnim_AttackSP].time > 0.4f && bOneBullet && !GameObject.FindGameObjectWithTag("Bullet") )
				{
					Instantiate(theBullet, theGunHand.position + new Vector3(0,0.01f,0), Quaternion.identity);
				}
				
			}
		}
	}
	
	
	public void DecideRandomSwordAttack()
	{
		// After six attacks (count 6 > 5) the boss switches to Moving.
		if(nAttackCount > (theAttacks.Length -1))
		{
			SetState(eBossState.Moving);
		}
		else
		{
			if(! theAnimation.IsPlaying(sAnim_Attack1))
			{
				// Next's upper bound is exclusive, so indices 0 to 4 are picked.
				int randAttack = theRand.Next(0, theAttacks.Length - 1);
				
				theAnimation.Play(theAttacks[randAttack]);
				sCurrentAnim = theAttacks[randAttack];
				
				if(!theCapAudioSource.isPlaying)
				{
					theCapAudioSource.clip			= theAttackOneSound;
					theCapAudioSource.volume		= 1.0f;
					theCapAudioSource.Play();
				}
				
				nAttackCount++;
			}
		}
	}
	
	public CharacterScript ReturnTheOpponent()
	{
		return pCharScript;
	}
	
	/// <summary>
	/// Becomes kinematic while touching the player; strafing and the sword callback make him
	/// dynamic again.
	/// </summary>
	private void OnCollisionStay(Collision theOpponent)
	{
		if(theOpponent.gameObject.tag == "Player")
		{
			rigidbody.isKinematic = true;
		}
	}
	
	/// <summary>
	/// Waits for the gun clip, then while still Searching swings Attack2 with the sword on, plays
	/// Tired and waits the given time. Away from the marker by more than 1 unit he then attacks and
	/// sets a new target x; otherwise he moves on with bGoForth.
	/// </summary>
	IEnumerator WaitForCoolDownTimeToShoot(float time) 
	{
		if(GetState() == eBossState.Searching)
		{
			yield return new WaitForSeconds( fGunAttackAnimLength );
		}
		
		// stop base do not repeat animations
		theAnimation.Stop();		
		// enable sword
		if(GetState() == eBossState.Searching)
		{
			theSword.gameObject.active = true;
		// play attack2 animation
			if(!theAnimation.IsPlaying(sAnim_Attack2))
			{
				theAnimation.Play(sAnim_Attack2);
				sCurrentAnim = sAnim_Attack2;
				// wait until animation finishes
				yield return new WaitForSeconds(fAttack2AnimLength);
				
				theSword.gameObject.active = false;
			}
		}
		// play the tired animation until he retreats (should have moment of vulerability)
		if(!theAnimation.IsPlaying(sAnim_Tired))
		{
			theAnimation.Play(sAnim_Tired);
			sCurrentAnim = sAnim_Tired;
		}
		// wait for cool down animation to finish
		yield return new WaitForSeconds(time);	
		
		bInCoolDown = false;	
			
		if(fDistanceFromShootMarker > 1.0f)
		{
			SetState (eBossState.Attacking);
			fDistanceMovSho = transform.position.x + fDistanceToShoot;
		}
		else
		{
			SetState(eBossState.Moving);	
			bGoForth = true;
		}
	}
	
	void CheckToDisableSword()
	{
		// Runs every Update, so it overrides the coroutine's sword toggles: the sword is off only
		// while Searching without Attack2 playing.
		if(GetState() == eBossState.Searching && !theAnimation.IsPlaying(sAnim_Attack2))
		{
			theSword.gameObject.active = false;	
		}
		else
		{
			theSword.gameObject.active = true;
		}
	}
	
	void IsZorroJumpOverMe()
	{
		// The IsPlaying check keeps the block clip from restarting every frame.
		if(GetState() == eBossState.Jumping && !theAnimation.IsPlaying(sAnim_Block))
		{
			// stop base do not repeat animations
			theAnimation.Stop();
			// enable sword
			theSword.gameObject.active = true;
			theAnimation.Play(sAnim_Block);
			sCurrentAnim = sAnim_Block;
		}
	}
	
	public void MySwordIsTellingMeToDoSomething(bool bDidHeBlock)
	{
		// Both outcomes restore physics, start a retreat and clear bGoForth; a block also forces
		// Searching, while an unblocked hit cancels the pending bullet.
		if(bDidHeBlock)
		{
			rigidbody.isKinematic = false;
			
			bBackUpJack = true;
			
			SetState(eBossState.Searching);
			
			bGoForth = false;
		}
		else
		{
			rigidbody.isKinematic = false;
			
			bOneBullet = false;
			
			bBackUpJack = true;
			
			bGoForth = false;
		}
	}
	
	public void AnimationAndSoundStrafe()
	{
		if(! theAnimation.IsPlaying(sAnim_Strafe))
		{
			theAnimation.Play(sAnim_Strafe);
			sCurrentAnim = sAnim_Strafe;
		}
		
		if(!theCapAudioSource.isPlaying)
		{
			theCapAudioSource.clip			= theStrafeSound;
			// Quieter than the attack and damage sounds, and only started when nothing else is
			// playing.
			theCapAudioSource.volume		= 0.4f;
			theCapAudioSource.Play();
		}
		
		if (rigidbody.isKinematic)
		{
			rigidbody.isKinematic = false;
		}
	}
	#endregion
}
