/*
 * Handles the player's attack input: Decide picks the nearest enemy on the tapped side, and
 * LaunchAttack turns that choice into an animation, a hit and a blood effect. LaunchAttack sorts
 * the target into a HIGH, MID or LOW angle and a knife or sword range. It then lets KnifeAttack or
 * SwordAttack write the animation name into the attacker's Anim_GeneralAttack. Those helpers
 * report back only through the shared fail flag, so they must run after AttackAngle is set and
 * before fail is read. Dead targets and targets behind the player reset the touch control's
 * next-attack state instead of attacking.
 */
using UnityEngine;
 
public class AttackScript : MonoBehaviour {
	public	CharacterScript	attackerCScript;

	public	float			SwordDist	= 5;	// Distance for Guard
	public	float			KnifeDist	= 10;	// Distance for Snake

	public CameraScript cameraScript;
	
	// Distance for JS to stop firing (PlayerTwo needs to run to the player)
	public	float			DeadZoneEnd = 7;

	// Use this for initialization
	void Start () {
		// Overwrites any value assigned in the inspector, so the attacker is always the
		// CharacterScript on this same object.
		attackerCScript = GetComponent<CharacterScript>();
	}

	/// <summary>
	/// Set by LaunchAttack on every call that gets past the dying-enemy check; nothing else in this
	/// class reads it.
	/// </summary>
	Transform		enemyTransform;
	public bool		turnAround;
	/// <summary>
	/// Set to true by SwordAttack, KnifeAttack or GunAttack when no animation fits the attacker's
	/// state, and read by LaunchAttack right after each call. It is cleared at the end of
	/// LaunchAttack so each attack starts fresh.
	/// </summary>
	bool			fail;

	ATTACKTYPE			AttackType;
	ATTACKANGLE 		AttackAngle;

	testControl resetHelper;

	/// <summary>
	/// Finds the testControl on the child named "Touch Control" once and caches it, then calls its
	/// ResetNextAttack. This is used whenever an attack is refused.
	/// </summary>
	void ResetNextAttack (){

		if (!resetHelper){
			resetHelper = attackerCScript.transform.FindChild("Touch Control").GetComponent<testControl>();
		} 

		resetHelper.ResetNextAttack();

	}





/// <summary>
/// Given no enemy, plays a plain sword swing. Otherwise it chooses the attack angle and weapon,
/// turns the player around if the target is behind, applies 1 damage when in reach, and plays
/// Anim_GeneralAttack.
/// </summary>
public void LaunchAttack (Transform enemy){

	if (attackerCScript.InputIsPaused ()) {
		return;
	}
	
		// Attacks are ignored mid-swing, while the "Swng_Atch_P_" animation plays, or while
		// climbing is in a wait state.
		if (!attackerCScript || attackerCScript.SwingState != SWINGSTATES.SWING_NOTSWINGING
			|| attackerCScript.Anim_CurrentAnim == "Swng_Atch_P_" || attackerCScript.GetClimbWait() != CLIMBING_WAIT_STATE.CLIMB_NORMAL)
			return;
		
		
		// No Enemy Sword Attack
		if (!enemy){

			// In the air, only the WALK movement state gets a jump swing; any other air state does
			// nothing.
			if (attackerCScript.bIsOnGround) {	// On Ground Attack

				if (attackerCScript.MoveDirection == MOVEDIR.STOP_DIRECTION){	// No Movement
					attackerCScript.PlayAnim ("Atk_Stnd_Swd_M");
				}			
				else {
					attackerCScript.PlayAnim ("Atk_Run_Swd");
				}
			}
			else if (attackerCScript.MovementState == MOVEMENTSTATE.WALK) {		// In The Air Attacks
				
				attackerCScript.PlayAnim( "Atk_Jump_Swd_L" );

			}

			return;
		}//end noEnemy sword attck
		
			//  Check For Dying Enemy
		if (enemy.GetComponent<AIScript>() && enemy.GetComponent<AIScript>().AIState == AISTATE.DYING ||
			(enemy.GetComponent<AIBase>() && enemy.GetComponent<AIBase>().fHealth <= 0.0f) || 
			(enemy.GetComponent<BossAI>() && enemy.GetComponent<BossAI>().fHitpoints <= 0.0f)) {
		
				// Any of the three enemy kinds counts as dead here: an AIScript in the DYING
				// state, or an AIBase or BossAI with health at or below zero.
				ResetNextAttack();
				return;
		}			


		enemyTransform = enemy;	// Store Enemy For Later
		
		//To Determine Attack Type
		Vector3		difference;
		float		dist;
		bool		bSwordInReach = false;

		// The point below or above the enemy at the player's height gives the horizontal leg of a
		// right triangle. Acos(horizontal / full distance) is then the elevation of the target.
		// For example, dx 4 and dy 3 give 4/5 and about 0.64 rad, which is above the 0.628 rad
		// (36°) limit, so HIGH or LOW. dx 4 and dy 2 give about 0.46 rad, which is MID.
		Vector3 vYIntercept;		
		vYIntercept.z = transform.position.z;
		difference = transform.position - enemyTransform.position;
		dist = difference.magnitude;		// Distance Enemy
		
		vYIntercept.x = enemyTransform.position.x;
		vYIntercept.y = transform.position.y;
		Vector3 vDistanceFromMeToYIntercept = transform.position - vYIntercept;
		float fDistFromMeYIntercept	= vDistanceFromMeToYIntercept.magnitude;
		float angle	= Mathf.Acos(fDistFromMeYIntercept/dist);
		if (angle > 0.62831855f && transform.position.y < enemyTransform.position.y){
			AttackAngle = ATTACKANGLE.HIGH;
		}
		else if (angle > 0.62831855f && transform.position.y > enemyTransform.position.y){
			AttackAngle = ATTACKANGLE.LOW;			
		}
		else {
			AttackAngle = ATTACKANGLE.MID;
		}


		// The knife is used only strictly between DeadZoneEnd and KnifeDist; with the defaults 7
		// and 10, a distance of 8 picks the knife. Anything else goes straight to the sword path
		// through fail.
		if (dist < KnifeDist && dist > DeadZoneEnd) {
			AttackType = ATTACKTYPE.KNIFE;

		}
		else{
			fail = true;
			AttackType = ATTACKTYPE.SWORD;
		}
			

			
		if (AttackType == ATTACKTYPE.KNIFE) {
			KnifeAttack();
		}		


		// Also reached when KnifeAttack found no knife animation. A sword hit is counted only if
		// SwordAttack succeeded and the target is within SwordDist.
		if (fail) {
			fail = false;
			AttackType = ATTACKTYPE.SWORD;
			SwordAttack();
			if (!fail && dist <= SwordDist) {
				// Close enough to deal sword damage
				bSwordInReach = true;
			}				
		}

		// Check Orientation
		if (attackerCScript.facingDirection == MOVEDIR.LEFT_DIRECTION && difference.x < 0) { //player is attacking left and target is to the right let go
			// difference is player minus enemy, so a negative x means the enemy is to the right.
			// The player is turned toward it and stopped, and no attack happens.
			attackerCScript.SetMovementDirection(MOVEDIR.RIGHT_DIRECTION);
			attackerCScript.DoAnim("Idle_P_");
			attackerCScript.SetMovementDirection(MOVEDIR.STOP_DIRECTION);
			
			ResetNextAttack();
			return;
		}
		else if (attackerCScript.facingDirection == MOVEDIR.RIGHT_DIRECTION && difference.x > 0) { // Player right and target left let go
			attackerCScript.SetMovementDirection(MOVEDIR.LEFT_DIRECTION);
			attackerCScript.DoAnim("Idle_P_");
			attackerCScript.SetMovementDirection(MOVEDIR.STOP_DIRECTION);
			ResetNextAttack();
			return;
		}
			
		if (!fail) {
			
			// Damage is applied directly only for a sword in reach, or for a non-sword attack
			// whose current animation name has no "Kn" in it.
			if (bSwordInReach || (AttackType != ATTACKTYPE.SWORD && !attackerCScript.Anim_GeneralAttack.Contains("Kn"))) {
			
			bool bAttackedWithSword = false;
			if (enemy.GetComponent<CharacterScript>()) {
				enemy.GetComponent<CharacterScript>().TakeDamage(1.0f);
				bAttackedWithSword = true;
			} else if (enemy.GetComponent<AIBase>()) {
				enemy.GetComponent<AIBase>().TakeDamage(1);
				bAttackedWithSword = true;
			} else if (enemy.GetComponent<BossAI>()) {
				enemy.GetComponent<BossAI>().TakeDamage();
			}
			
			if (bAttackedWithSword) {
				// The combo timer restarts on the first hit of a combo or on any hit landing
				// within the combo window.
				if (attackerCScript.GetComboCount() == 0 || attackerCScript.WithInComboTime()) {
					attackerCScript.InitiateComboTimer();
				}
			}
		
			BLOODSPURT_TYPE eSpurt = BLOODSPURT_TYPE.NONE;
			if (bAttackedWithSword) {
				if (enemy.GetComponent<CharacterScript>()) {
					eSpurt = BLOODSPURT_TYPE.HENCHMEN;
				} else if (enemy.GetComponent<AIBase>()) {
					eSpurt = (enemy.name.Contains("Snake") ?
											BLOODSPURT_TYPE.SNAKE : BLOODSPURT_TYPE.GUARD);
				}
			}
			if (eSpurt != BLOODSPURT_TYPE.NONE) {
				// Only henchmen and snakes set a direction and prefab path. A GUARD spurt leaves
				// nDirection at 0, so no effect is spawned for it.
				int nDirection = 0;
				string sPrefabPath = string.Empty;
				if (eSpurt == BLOODSPURT_TYPE.HENCHMEN) {
					nDirection = enemy.GetComponent<CharacterScript>().GetGeneralPlayerDirection();
					sPrefabPath = "fx/Bloodspray";
				} else if (eSpurt == BLOODSPURT_TYPE.SNAKE) {
					nDirection = enemy.GetComponent<AIBase>().GetGeneralPlayerDirection();
					sPrefabPath = "fx/AlternateBloodspray";
				}
				if (nDirection != 0) {
					// Play Bloodspurt depending on enemy direction
					GameObject BloodSprayPrefab = (GameObject)Resources.Load(sPrefabPath,typeof(GameObject));
				
					if (BloodSprayPrefab) {
						Vector3 vPosition = enemy.position + Vector3.up;
					
						// The spray is turned 180° about Y unless the enemy's direction is -1.
						Quaternion vRotate = Quaternion.Euler(0,180,0);
						if (nDirection == -1) {
							vRotate = Quaternion.identity;
						}
						
						// Play Bloodspurt effect
						Instantiate(BloodSprayPrefab, vPosition, vRotate);
					}
				}
			}
			}
		
			// Plays whenever no attack helper failed, even if no damage was dealt this call.
			attackerCScript.PlayAnim(attackerCScript.Anim_GeneralAttack);
		}
	
		fail = false;

}


/// <summary>
/// Picks the enemy nearest to the player along x on the tapped side, then calls LaunchAttack with
/// it, or with null when none qualifies.
/// </summary>
public	void Decide ( bool TapRight){

		int		closest = -1;
		float	closestDist = 100000000.0f;
		
		if (!attackerCScript || attackerCScript.GetEnemyList() == null)
			return;
 
 		float xDistance;
		float yDistance;
		Transform enemyRef;
		// This is captured before the facing change below. If the tap changed the desired
		// direction, the player is stopped rather than left running the old way.
		MOVEDIR currentPlayerDirection = attackerCScript.MoveDirection;

		int		myDir = 1;

		if (!TapRight){  // player tapped left
			myDir = -1;
			if (attackerCScript.facingDirection != MOVEDIR.LEFT_DIRECTION)
				attackerCScript.SetMovementDirection(MOVEDIR.LEFT_DIRECTION);
				
		}
		else if (attackerCScript.facingDirection != MOVEDIR.RIGHT_DIRECTION)
				attackerCScript.SetMovementDirection(MOVEDIR.RIGHT_DIRECTION);

		if (currentPlayerDirection != attackerCScript.DesiredDirection) {
				// Stop Motion of Character
			attackerCScript.SetMovementDirection(MOVEDIR.STOP_DIRECTION);		
		}		

		for (int i = 0; i < attackerCScript.GetEnemyList().Length; i++) {

			enemyRef = attackerCScript.GetEnemyList()[i];			// shortcut to get array element
			
			if(enemyRef){	//----


				xDistance = enemyRef.position.x - attackerCScript.transform.position.x;

				if ((myDir == -1 && xDistance < 0) || (myDir == 1 && xDistance > 0)){
						
					if (attackerCScript.bIsOnGround){
						xDistance = Mathf.Abs(xDistance);
						yDistance = Mathf.Abs(enemyRef.position.y - attackerCScript.transform.position.y);

						
						// On the ground, targets beyond SwordDist must be within 1 unit
						// vertically, while closer ones may be up to 2.5 units off. A target at
						// exactly SwordDist passes neither test.
						if ((xDistance > SwordDist && yDistance < 1.0)
							|| (xDistance < SwordDist && yDistance < 2.5f)){ // Same Ground level
						

							if (xDistance < closestDist){
							
								closestDist = xDistance;
								closest = i;
																
							}
						}
					}
					else {  // Taping in the air
							
								if (xDistance < SwordDist){
									// In the air, the target must lie between 4.5 units below and
									// 2.5 units above the player.
									if (enemyRef.position.y - attackerCScript.transform.position.y > -4.5f){
									
										if (enemyRef.position.y - attackerCScript.transform.position.y < 2.5f){
												if (xDistance < closestDist){
													
													closestDist = xDistance;
													closest = i;
																		
												}
											}
										}	
									}
								}
					}

			} //---
		}

			if (closest != -1 && attackerCScript.GetEnemyList()[closest])
				LaunchAttack(attackerCScript.GetEnemyList()[closest]);
			else
				LaunchAttack(null);




	}
	
	/// <summary>
	/// Picks a sword animation for standing (by angle), walking on the ground, or jumping while in
	/// WALK state; any other state sets fail.
	/// </summary>
	private void SwordAttack(){
			
			if (attackerCScript.MoveDirection == MOVEDIR.STOP_DIRECTION && attackerCScript.bIsOnGround) { // on base
				if (AttackAngle == ATTACKANGLE.LOW)
					attackerCScript.Anim_GeneralAttack = "Atk_Stnd_Swd_L";
				else if (AttackAngle == ATTACKANGLE.MID)
					attackerCScript.Anim_GeneralAttack = "Atk_Stnd_Swd_M";
				else if (AttackAngle == ATTACKANGLE.HIGH)
					attackerCScript.Anim_GeneralAttack = "Atk_Stnd_Swd_H";
			}
			
			else if (attackerCScript.MovementState == MOVEMENTSTATE.WALK
					 && attackerCScript.bIsOnGround) { // moving
				attackerCScript.Anim_GeneralAttack = "Atk_Run_Swd";
			}
				
				// jump swings (check attack angle if needed)
			
			else if (attackerCScript.MovementState == MOVEMENTSTATE.WALK
			   && attackerCScript.bIsOnGround == false) { // jumping
				
				if (AttackAngle == ATTACKANGLE.LOW)
					attackerCScript.Anim_GeneralAttack = "Atk_Jump_Swd_L";
				
				else if (AttackAngle == ATTACKANGLE.MID)
					attackerCScript.Anim_GeneralAttack = "Atk_Jump_Swd_M";
				else if (AttackAngle == ATTACKANGLE.HIGH)
					attackerCScript.Anim_GeneralAttack = "Atk_Jump_Swd_H";
			}
			else {
				fail = true;
			      }
	}
	
	/// <summary>
	/// Each successful knife choice uses one unit of the player's ammo. Climbing leaves both fail
	/// and the animation untouched. Without a data manager nothing happens and fail stays false.
	/// </summary>
	private void KnifeAttack(){
			if (MainGame.GetDataManager != null) {
				if (attackerCScript.MoveDirection == MOVEDIR.STOP_DIRECTION && attackerCScript.bIsOnGround && MainGame.GetDataManager.ModifyCurrentAmmo4Player > 0) { // on base
					
					if (AttackAngle == ATTACKANGLE.LOW)
						attackerCScript.Anim_GeneralAttack = "Atk_Stnd_Knf_L_P_";
							
					else if (AttackAngle == ATTACKANGLE.MID)
						attackerCScript.Anim_GeneralAttack = "Atk_Stnd_Knf_M_P_";
				
					else if (AttackAngle == ATTACKANGLE.HIGH)
						attackerCScript.Anim_GeneralAttack = "Atk_Stnd_Knf_H_P_";
					
					// update weapon
					MainGame.GetDataManager.ModifyCurrentAmmo4Player -= 1;
				}
				
				else if (attackerCScript.bIsOnGround && MainGame.GetDataManager.ModifyCurrentAmmo4Player > 0) {
					attackerCScript.Anim_GeneralAttack = "Knife_Run_P_";
					MainGame.GetDataManager.ModifyCurrentAmmo4Player -= 1;
				}
				else if (attackerCScript.MovementState == MOVEMENTSTATE.CLIMBING) {
					// no knife attack while climbing
				}
				else {
						fail = true;
				}
			}
	}
	
	/// <summary>
	/// Picks a standing gun animation by angle and uses one ammo, and it sets fail when the player
	/// is moving, airborne or out of ammo.
	/// </summary>
	private void GunAttack(){
			// common gun animations
		if (MainGame.GetDataManager != null) {
			if (attackerCScript.MoveDirection == MOVEDIR.STOP_DIRECTION &&
				attackerCScript.bIsOnGround && MainGame.GetDataManager.ModifyCurrentAmmo4Player > 0) { // on base
				Debug.Log("Shot you");
				if (AttackAngle == ATTACKANGLE.LOW)
					attackerCScript.Anim_GeneralAttack = "Atk_Stnd_Gun_L_P_";
				
				else if (AttackAngle == ATTACKANGLE.MID)
					attackerCScript.Anim_GeneralAttack = "Atk_Stnd_Gun_M_P_";

				else if (AttackAngle == ATTACKANGLE.HIGH)
					attackerCScript.Anim_GeneralAttack = "Atk_Stnd_Gun_H_P_";
				
				MainGame.GetDataManager.ModifyCurrentAmmo4Player--;
				
			}
			else {
				fail = true;
			}
		}

	}
}
