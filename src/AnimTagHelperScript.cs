/*
 * Holds public actions run on behalf of the CharacterScript on the parent object, which Start
 * caches and which must exist before any action runs. KnifeSon throws a knife from the character
 * in its facing direction and plays an attack sound. DoJumpUp launches the character straight up.
 */
using UnityEngine;

public class AnimTagHelperScript : MonoBehaviour
{
	CharacterScript theCharacter;

	void Start()
	{
		theCharacter = transform.parent.GetComponent<CharacterScript>();
	}

	void Update()
	{	
	}
	
	/// <summary>
	/// Facing right gives +1 and anything else gives -1. The sign flips both the knife's x scale
	/// and its velocity, so facing left launches it at -45 units per second.
	/// </summary>
	public void KnifeSon()
	{		
		float fDirection = (theCharacter.facingDirection == MOVEDIR.RIGHT_DIRECTION) ? 1.0f : -1.0f;

		GameObject tmp = (GameObject) Instantiate(Resources.Load("Snake/Knife"));
		Transform tfn = tmp.transform;
		tfn.localScale = new Vector3(fDirection, 1, 1);
		tfn.position = theCharacter.transform.position + new Vector3(0, 0.75f, 0);
		tfn.GetComponent<AISpit>().bFromSnake = false; // don't blow up
		tfn.GetComponent<AISpit>().snakeDaddy = theCharacter.transform;
		tfn.rigidbody.velocity = new Vector3(45.0f * fDirection, 0, 0);
		tfn.rigidbody.useGravity = false;
		
		// Chooses a knife sound different from the last one through the ref field, then plays it
		// from the Zorro_Atk folder.
		theCharacter.GetNonRepeatingSound(ref theCharacter.sLastKnfSnd, theCharacter.Z_KNF_SNDS);
		theCharacter.PlaySound(theCharacter.sLastKnfSnd, "Zorro_Atk/");
	}
	
	public void DoJumpUp()
	{
		// Replaces the whole velocity, so any horizontal motion is dropped.
		theCharacter.transform.rigidbody.velocity = new Vector3(0, 29, 0);
  	}
	
	public void DoJumpSlowDown()
	{
  	}
	
	
	public void VibrateDevice()
	{
	}
}
