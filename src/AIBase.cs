/*
 * Holds the shared enemy logic: tracking a target, turning the distance to it into a think state,
 * applying damage and reporting which side of the enemy the target is on. Subclasses call
 * BeInAttackState each step and read eCurrentThinkState to choose their behaviour.
 */
using UnityEngine;

public class AIBase : MonoBehaviour
{	
	
	public Transform theTarget = null;
	public enum eThinkState
	{
			eThinkState_Normal	,
			eThinkState_Attack	,
			eThinkState_Idle	,
			eThinkState_Agitated,
			eThinkState_Retreat	,
			eThinkState_Group	,
			eThinkState_Kill	,
	}
	
	
		public float fHealth = 0.0f;
		
		public float fAttackDamage = 1.0f;
		
		protected float fInitialHealth = 0.0f;
		
		protected float fDistance = 0.0f;
		
		public float fDistanceAgitatedState = 0.0f;
		
		public float fDistanceAttackState   = 0.0f;
		
		protected eThinkState eCurrentThinkState;
		
		void Start ()
		{
				fInitialHealth 			= fHealth;
				fDistanceAttackState 	= Mathf.Abs(fDistanceAttackState);
		}
		
		
//*Utiltity Functions
		public void BeInAttackState()
		{
				fDistance = DistanceBetweenTheEnemy();
			
				// Attack is tested first, so it wins when both ranges cover the distance. With
				// attack 30 and agitated 0, a distance of 10 gives Attack and 40 gives Normal.
				if(fDistance < fDistanceAttackState)
				{
						eCurrentThinkState = eThinkState.eThinkState_Attack; 
				}
				else if(fDistance < fDistanceAgitatedState)
				{
						eCurrentThinkState = eThinkState.eThinkState_Agitated; 
				}
				else
				{
						eCurrentThinkState = eThinkState.eThinkState_Normal;
				}	
		}
		
		public float DistanceBetweenTheEnemy()
		{
				// theTarget must be set before this runs.
				return Vector3.Distance(transform.position,theTarget.transform.position);
		}
		
		public virtual void TakeDamage(int nDamage)
		{
				fHealth -= nDamage;
				
				// The target is told to end combat with this enemy on every hit, whether or not
				// the hit kills it.
				theTarget.GetComponent<CharacterScript>().DoCombatCleanUp(transform); 
				
				if(tag == "Enemy")
				{
						theTarget.GetComponent<CharacterScript>().RemoveEnemyFromList(transform);
				}

						if(fHealth < 1 && fHealth + nDamage >= 1)
						{
							// Counts a kill on the hit that drops health below 1, for example 1
							// health minus 1 damage; later hits on the dead enemy count none.
							MainGame.GetDataManager.GrabAchievement.SetEnemyKillCount++;
						}
						else
						{
							Debug.LogWarning("No Data Manager Present to set the Achievements");
						}
				
		}
		
		
		public int GetGeneralPlayerDirection()
		{
				if(theTarget && tag == "Enemy")
				{
						if(theTarget.position.x < transform.position.x)
						{
								return -1;
						}
						else if(theTarget.position.x > transform.position.x)
						{
								return 1;
						}
				}
				
				// Zero means there is no target, the enemy is not tagged Enemy, or both share the
				// same x.
				return 0;
		}
		
}
