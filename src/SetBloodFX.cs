/*
 * Emits a single blood particle at start and aims it by the object's rotation. A rotated object
 * gets the invertedBlood material and a leftward particle with spin -60. An unrotated one keeps
 * its material and sends a rightward particle with spin +60.
 */
using UnityEngine;



public class SetBloodFX : MonoBehaviour 
{

	public Material invertedBlood;

	void Start () 
	{
				//Figure out what direction the player is facing
		if(transform.rotation != Quaternion.identity)
		{
			// Any rotation other than identity, however slight, takes this branch.
			ParticleRenderer theParticleRenderer = GetComponent<ParticleRenderer>();
			theParticleRenderer.material = invertedBlood;
			// Velocity x falls in -5..-3 and y in -2.5..-0.5, size is 2.2..2.5, lifetime is
			// 0.6..0.8 s and starting rotation is 0.
			particleEmitter.Emit( transform.position,
			                     		new Vector3(-4.0f + Random.Range(-1.0f, 1.0f), -1.0f + Random.Range(-1.5f, 0.5f), 0f), 
			                     		Random.Range( 2.2f, 2.5f ),
			                     		Random.Range( 0.6f, 0.8f ),
			                     		Color.white, 
			                     		0,
			                     		-60);
		}
		else
		{

			particleEmitter.Emit( transform.position,
			                     		new Vector3( 4.0f + Random.Range(-1.0f, 1.0f), -1.0f + Random.Range(-1.5f, 0.5f), 0f), 
			                     		Random.Range( 2.2f, 2.5f ),
			                     		Random.Range( 0.6f, 0.8f ),
			                     		Color.white, 
			                     		0,
			                     		60);
		}
	
	

	}
}
