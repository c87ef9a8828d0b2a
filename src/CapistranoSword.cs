/*
 * Decides what each contact of Capistrano's sword means. Start finds the boss; every trigger entry
 * counts a poke, then a touch on the player while his block animation plays gives a block sound
 * and a block report. Any other touch on the player deals one damage, and once the poke count
 * passes 2 the boss is told of an unblocked hit and the count resets.
 */
using UnityEngine;
using System.Collections;

public class CapistranoSword : MonoBehaviour {
	
	Capistrano 	theMan;
	bool		bTimeToAttack;
	bool		bBlocked;
	/// <summary>
	/// Counts every trigger entry, player or not, and is reset only after an unblocked report.
	/// </summary>
	int			nPokeCount;
	
	AudioClip[]	theZorroBlock;
	
	
	
	void Start () 
	{
		bTimeToAttack = true;
		
		GameObject theCapistrano = GameObject.Find("Captain Capistrano");
		
		if(theCapistrano != null)
		{
			theMan = theCapistrano.GetComponent<Capistrano>();
		}
		else
		{
			Debug.LogWarning("You did not find the cap attack");
		}

	}
	
	void OnTriggerEnter(Collider theOpponent)
	{
		if(theMan)
		{
			CharacterScript theCharScript = theMan.ReturnTheOpponent();
			
			if(theCharScript)
			{
				// increase his poke count
				nPokeCount++;
				// check if the sword hit zorro
				if(theOpponent.name == theCharScript.name && bTimeToAttack == true &&
				   theCharScript.Anim_CurrentAnim == "Atk_Block_St")
				{
					theCharScript.PlaySound("Zorro_Block_Hit_1", "Zorro_Atk/");
					bBlocked = true;
					theMan.MySwordIsTellingMeToDoSomething(bBlocked);
				}
				else if(theOpponent.name == theCharScript.name && 
						bTimeToAttack == true)
				{
					theCharScript.TakeDamageFromCreatures(1.0f, transform);
					// do not allow another shot, try getting really close to zorro
					if(nPokeCount > 2)
					{
					bBlocked = false;
					theMan.MySwordIsTellingMeToDoSomething(bBlocked);
					nPokeCount = 0;
					}
				}
			}
		}
	}
	
	IEnumerator WaitForThisTime4NextAttack(float fTime)
	{
		
		yield return new WaitForSeconds(fTime);
		
		bTimeToAttack = true;
	}
}
