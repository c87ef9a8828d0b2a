/*
 * A bat enemy made of four child meshes that jitter around the parent while the parent flies
 * sideways along a flight pattern. Start reads the children, picks a random speed and pattern, and
 * finds the player. FixedUpdate refreshes the think state, moves the children, runs the pattern
 * and destroys the bat once it is more than 50 units from its target. The bat hurts the player
 * once on contact; when killed it hides its meshes, plays a death sound and is destroyed a second
 * later.
 */
using UnityEngine;
using System;



//* Derived Class : AIBat
public class AIBat : AIBase
{
		public enum eDirection
		{
			eDirection_Left,
			eDirection_Right,
		}
		

		
		public enum eFlightPattern
		{
			eFlightPattern_Straight,
			eFlightPattern_DiveBomb,
			eFlightPattern_SineWave,
			eFlightPattern_SwingBack
		}
		
		Transform[] batArry = new Transform[4];
		
		const float BOUND_DIST = 3;
		Vector3 [] DIR = new Vector3[]{	new Vector3(.1f,.1f,0.0f),
										new Vector3(-.1f,-.1f,0.0f),
										new Vector3(.1f,-.1f,0.0f),
										new Vector3(-.1f,.1f,0.0f)};
		public eDirection eSelectDirection;
		
		public eFlightPattern eSelectFlightPattern;
		
		/// <summary>
		/// Distance flown in the swing-back attack, counted in the same units as the x step.
		/// </summary>
		float fLoopCheck;
		
		float fBatInitialYPos;
	
		public float nSelectSpeed;
		
		public AudioClip DEATHSOUND;
	
		
		/// <summary>
		/// Cleared after the first hit, so contact harms the player only once.
		/// </summary>
		bool bAttackOnce = true;
		
		bool bTurnBack = true;
		
		float fDestroyMeDistance = 50;
	
void Start()
{		
		for(int i=0; i<=3; i++)
		{
			// The bat needs at least four children, since GetChild throws otherwise.
			batArry[i] = transform.GetChild(i);
		}

		bTurnBack = true;
		fLoopCheck = 0.0f;
		fBatInitialYPos = transform.position.y;
		
		nSelectSpeed = Mathf.Abs(nSelectSpeed);
		
				// Integer Range excludes its maximum, so the pattern is 0 to 2 and SwingBack is
				// never picked; speed falls in 20..59.
				eSelectFlightPattern = (eFlightPattern)UnityEngine.Random.Range(0,3);
				
				this.nSelectSpeed = UnityEngine.Random.Range(20,60);
				
		// With an agitated distance of 0, the state is only ever Attack (within 30) or Normal.
		fDistanceAgitatedState = 0;
		fHealth = 1;
		fDistanceAttackState = 30;
		
		GameObject theOriginalTarget = GameObject.FindGameObjectWithTag("Player");
		
		if(theOriginalTarget) 	
		{
			theTarget = theOriginalTarget.transform;
		}
}

void DoBatActivities()
{
		Vector3 newDir;
		Vector3 localPos;
		
		for (int i = 0; i < 4; i++)
		{
				// Retries random diagonal steps of 0.1 until one keeps the child within 3 units of
				// the parent. A child must therefore start inside that radius for any step to
				// pass.
				do
				{
					//*grab a base dir 
					newDir = DIR[UnityEngine.Random.Range(0,4)];

					//*find where it will take me
					localPos = batArry[i].localPosition + newDir;

				} while (localPos.magnitude > BOUND_DIST);

				//*update my position
				batArry[i].localPosition += newDir;
		}
}

//*Functions
void FixedUpdate ()
{
		if(!theTarget)
		{
				GameObject found = GameObject.FindGameObjectWithTag("Player");
				if(!found)
						return;
				
				theTarget = found.transform;
		}	
		
		//*Update our combat state
		BeInAttackState();	
 
		DoBatActivities();

				// Forces sine-wave flight on every step, replacing the pattern picked in Start.
				eSelectFlightPattern = eFlightPattern.eFlightPattern_SineWave;
				switch(eSelectFlightPattern)
				{
					case eFlightPattern.eFlightPattern_Straight:
					{
						PatternStraight();
					}
					break;
					
					case eFlightPattern.eFlightPattern_DiveBomb:
					{
						PatternDiveBomb();
					}
					break;
					
					case eFlightPattern.eFlightPattern_SineWave:
					{
						PatternSineWave();
					}
					break;
					
					case eFlightPattern.eFlightPattern_SwingBack:
					{
						PatternSwingBack();
					}
					break;
						
				}
				
				if(DistanceBetweenTheEnemy() > fDestroyMeDistance)
				{
						Destroy(gameObject);
				}
}

public void PatternStraight()
{
		Vector3 newPosition = UpdateXPosition();
		transform.position = newPosition;
}

public void PatternDiveBomb()
{
		Vector3 newPosition = UpdateXPosition();
		if(eCurrentThinkState == eThinkState.eThinkState_Normal)
		{
				PatternStraight();
		}
		else if(eCurrentThinkState == eThinkState.eThinkState_Attack)
		{
				// Height follows world x on a slope of one half, offset by the starting height; at
				// x = 4 the bat sits 2 units above its start.
				newPosition.y = newPosition.x/2.0f;
				newPosition.y += fBatInitialYPos;
				Debug.Log(newPosition);
							transform.position = newPosition;
		}
}

public void PatternSineWave()
{
		Vector3 newPosition = UpdateXPosition();
		if(eCurrentThinkState == eThinkState.eThinkState_Normal)
		{
				PatternStraight();
		}
		else if(eCurrentThinkState == eThinkState.eThinkState_Attack)
		{
				// The wave has amplitude 1 around the starting height and repeats every 2π units
				// of world x.
				newPosition.y = Mathf.Sin(newPosition.x);
				newPosition.y += fBatInitialYPos;
				transform.position = newPosition;
		}
}

public void PatternSwingBack()
{
		if(eCurrentThinkState == eThinkState.eThinkState_Normal)
		{
				PatternStraight();
		}
		else if(eCurrentThinkState == eThinkState.eThinkState_Attack)
		{
				// Grows by the same amount as the x step. At speed 40 and 0.02 s that is 0.08 per
				// step, so the turn comes after about 79 steps.
				fLoopCheck += (0.1f*nSelectSpeed)*Time.smoothDeltaTime;
				
				if(fLoopCheck > Mathf.PI*2.0f && bTurnBack)
				{
						if(eSelectDirection == eDirection.eDirection_Left)
						{
								eSelectDirection = eDirection.eDirection_Right;
						}
						else
						{						
								eSelectDirection = eDirection.eDirection_Left;
						}
						
						bTurnBack = false;
				}
				
				Vector3 newPosition = UpdateXPosition();
				
				if(fLoopCheck <= Mathf.PI*2.0f)
				{
						newPosition.y = Mathf.Sin(newPosition.x);
						newPosition.y += fBatInitialYPos;
				}
				else
				{
						// After the single turn the wave is mirrored by negating x.
						newPosition.y = Mathf.Sin(-newPosition.x);
						newPosition.y += fBatInitialYPos;
				}
				transform.position = newPosition;
		}
}

public Vector3 UpdateXPosition()
{
		Vector3 newPosition = transform.position;
		if(eSelectDirection == eDirection.eDirection_Left)
		{
				// Each step moves 0.1 × speed × smoothed frame time; speed 40 at 0.02 s moves 0.08
				// units.
				newPosition.x-= (0.1f*nSelectSpeed)*Time.smoothDeltaTime;
		}
		else
		{
				newPosition.x+= (0.1f*nSelectSpeed)*Time.smoothDeltaTime;
		}
		return newPosition;
}

void OnTriggerEnter(Collider collider)
{
		if(bAttackOnce == true)
		{
				if(collider.tag == "Player" && fHealth > 0)
				{
								collider.GetComponent<CharacterScript>().TakeDamageFromCreatures(1.0f, transform);
								bAttackOnce = false;
								// Makes this collider a trigger after the hit, so the bat stops
								// physically colliding.
								this.collider.isTrigger = true;
				}
		}
}

public override void TakeDamage(int nDamage)
{
		base.TakeDamage(nDamage);
		
		if(fHealth <= 0)
		{
				audio.loop =false;
				audio.PlayOneShot(DEATHSOUND);
				
				for(int i=0; i<4; i++)		
				{
						transform.GetChild(i).GetComponent<MeshRenderer>().enabled = false;
				}
		
				collider.isTrigger = true;
				
				// The one-second delay leaves time for the death sound to play before the object
				// is removed.
				Destroy(gameObject, 1);
		}
}
}
