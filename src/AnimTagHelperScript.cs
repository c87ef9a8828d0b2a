using UnityEngine;

public class AnimTagHelperScript : MonoBehaviour
{
	CharacterScript temp;

	void Start()
	{
		temp = transform.parent.GetComponent<CharacterScript>();
	}

	void Update()
	{	
	}
	
	public void KnifeSon()
	{		
		float fDirection = (temp.facingDirection == MOVEDIR.RIGHT_DIRECTION) ? 1.0f : -1.0f;

		GameObject tmp = (GameObject) Instantiate(Resources.Load("Snake/Knife"));
		Transform tfn = tmp.transform;
		tfn.localScale = new Vector3(fDirection, 1, 1);
		tfn.position = temp.transform.position + new Vector3(0, 0.75f, 0);
		tfn.GetComponent<AISpit>().bFromSnake = false; // don't blow up
		tfn.GetComponent<AISpit>().snakeDaddy = temp.transform;
		tfn.rigidbody.velocity = new Vector3(45.0f * fDirection, 0, 0);
		tfn.rigidbody.useGravity = false;
		
		temp.GetNonRepeatingSound(ref temp.sLastKnfSnd, temp.Z_KNF_SNDS);
		temp.PlaySound(temp.sLastKnfSnd, "Zorro_Atk/");
	}
	
	public void DoJumpUp()
	{
		temp.transform.rigidbody.velocity = new Vector3(0, 29, 0);
  	}
	
	public void DoJumpSlowDown()
	{
  	}
	
	
	public void VibrateDevice()
	{
	}
} // File AnimTagHelperScript.cs
