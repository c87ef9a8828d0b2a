/*
 * Drives projectiles of two kinds, chosen by bFromSnake. A snake shot reacts only to the player:
 * on entering a Player trigger it deals 1 damage if snakeDaddy is set, and it is always destroyed.
 * A thrown shot (bFromSnake false) spins each frame toward its direction of travel. On an Enemy it
 * damages the first living enemy component it finds and is destroyed. It may then start the
 * thrower's combo timer and spawn a blood effect above the enemy.
 */
using UnityEngine;

public class AISpit: MonoBehaviour
{
	public Transform snakeDaddy;
	public bool bFromSnake = true;

	private Vector3 tempRotation;

	private void Start()
	{
	}
	
	private void Update()
	{
		if (!bFromSnake)
		{
			tempRotation = transform.eulerAngles;

			// Spin follows horizontal velocity: moving left adds 35 degrees about z each frame and
			// moving right subtracts 35, so the rate is per frame rather than per second.
			if (rigidbody.velocity.x < 0.0f)
			{
				tempRotation.z += 35.0f;
			}
			else
			{
				tempRotation.z -= 35.0f;
			}
			transform.eulerAngles = tempRotation;
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (bFromSnake)
		{
            // Colliders that are not tagged Player leave a snake shot alive and unaffected.
            if (collider.tag == "Player")
			{
				if (snakeDaddy)
				{
					collider.gameObject.GetComponent<CharacterScript>().TakeDamageFromCreatures(1.0f, transform);
				}
				
				Destroy(gameObject);
			}
			
			return;
		}
		
		if (collider.tag == "Enemy")
		{
			bool bCombo = false;
			BLOODSPURT_TYPE eBloodType = BLOODSPURT_TYPE.NONE;
			
			// Checks AIScript, then AIBase, then BossAI, and hits only the first living match. If
			// the target is already at zero health, or none of these components is present, the
			// projectile passes through intact.
			if (collider.gameObject.GetComponent<AIScript>() && collider.gameObject.GetComponent<AIScript>().HitPoints > 0.0f)
			{
				collider.gameObject.GetComponent<AIScript>().TakeDamage(1.0f);
				Destroy(gameObject);
				bCombo = true;
				eBloodType = BLOODSPURT_TYPE.HENCHMEN;
			}
			else if (collider.gameObject.GetComponent<AIBase>() && collider.gameObject.GetComponent<AIBase>().fHealth > 0.0f)
			{
				collider.gameObject.GetComponent<AIBase>().TakeDamage(1);
				Destroy(gameObject);
				bCombo = true;
				// Only enemies whose object name contains "Snake" get blood from an AIBase hit.
				eBloodType = (collider.gameObject.name.Contains("Snake")) ? BLOODSPURT_TYPE.SNAKE : BLOODSPURT_TYPE.NONE;
			}
            else if (collider.gameObject.GetComponent<BossAI>() && collider.gameObject.GetComponent<BossAI>().fHitpoints > 0.0f && !collider.gameObject.GetComponent<Bruiser>())
            {
				collider.gameObject.GetComponent<BossAI>().TakeDamage();
               	Destroy(gameObject);
            }  
			
			if (bCombo)
			{
				CharacterScript cs = snakeDaddy.GetComponent<CharacterScript>();
				if (cs)
				{
					// The timer starts on the first hit of a chain (count zero) or when this hit
					// lands inside the current combo window.
					if (cs.GetComboCount() == 0 || cs.WithInComboTime())
					{
						cs.InitiateComboTimer();
					}
				}
			}
			
			if (eBloodType != BLOODSPURT_TYPE.NONE)
			{
				int iPlayerDirection = 0;
				string sBloodSpurt = string.Empty;
				
				if (eBloodType == BLOODSPURT_TYPE.HENCHMEN)
				{
					// Henchmen report their direction through their own CharacterScript, while
					// snakes use AIBase.
					iPlayerDirection = collider.gameObject.GetComponent<CharacterScript>().GetGeneralPlayerDirection();
					sBloodSpurt = "fx/Bloodspray";
				}				
				else if (eBloodType == BLOODSPURT_TYPE.SNAKE)
				{
					iPlayerDirection = collider.gameObject.GetComponent<AIBase>().GetGeneralPlayerDirection();
					sBloodSpurt = "fx/AlternateBloodspray";
				}

				// A direction of 0 means no spray. A direction of -1 keeps the identity rotation,
				// and any other value turns the effect 180 degrees about Y. The spray appears one
				// unit above the hit enemy.
				if (iPlayerDirection != 0)
				{
					GameObject tempBloodSpray = (GameObject) Resources.Load(sBloodSpurt, typeof(GameObject));   
			        if (tempBloodSpray)
			        {
						Vector3 tempVec = collider.gameObject.transform.position + (Vector3.up * 1.0f);						
						Quaternion qt = Quaternion.Euler(0, 180, 0);
						if (iPlayerDirection == -1)
						{
							qt = Quaternion.identity;
						}
			            Instantiate(tempBloodSpray, tempVec, qt);
			        }
				}
			}
		}
	}
}
