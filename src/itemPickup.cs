/*
 * Turns an object into a gold, ammo or health pickup: Start swaps in the texture for its type, and
 * a Player entering the trigger gets the type's effect. Each effect plays the matching sound,
 * applies its amount to the data manager or the player, then destroys the object after the clip's
 * length so the sound can finish.
 */
using UnityEngine;

public class itemPickup : MonoBehaviour {

	public ePickupType ItemType;

	public int nGoldAmount;
	public int nAmmoAmount;
	public float fHealthIncrease;


	public Texture GoldTexture;
	public Texture HealthTexture;
	public Texture AmmoTexture;

	public AudioClip GoldSound;
	public AudioClip HealthSound;
	public AudioClip AmmoSound;
	// Use this for initialization
	void Start () {
	
		switch( ItemType )
		{
		case ePickupType.ePickUpType_Gold:
		{
			if( GoldTexture )
				renderer.material.mainTexture = GoldTexture;
		}
			break;

		case ePickupType.ePickUpType_Ammo:
		{
			if( AmmoTexture )
				renderer.material.mainTexture = AmmoTexture;
		} 
			break;

		case ePickupType.ePickUpType_Health:
		{
			if( HealthTexture )
				renderer.material.mainTexture = HealthTexture;
		} 
			break;

		}
	}

	void OnTriggerEnter( Collider other  )
	{
		if( other.CompareTag("Player")  )
		{
			if( ItemType == ePickupType.ePickUpType_Ammo )
			{
				// Each effect requires the data manager; without it the pickup gives nothing.
				if( MainGame.GetDataManager != null )
				{
					if( AmmoSound)
					{
						audio.clip = AmmoSound;
						audio.Play();
					}
					MainGame.GetDataManager.ModifyCurrentAmmo4Player += nAmmoAmount;
					if( AmmoSound )
						Destroy( gameObject, AmmoSound.length );
					else
						Destroy( gameObject );
				}
			}
			else if( ItemType == ePickupType.ePickUpType_Gold )
			{
				if( MainGame.GetDataManager != null )
				{
					if( GoldSound )
					{
						audio.clip = GoldSound;
						audio.Play();
					}
					MainGame.GetDataManager.ModifyCurrentScore4Level += nGoldAmount;
					if( GoldSound )
						Destroy( gameObject, GoldSound.length );
					else
						Destroy( gameObject );
				}


			}
			else if( ItemType == ePickupType.ePickUpType_Health )
			{
				if( MainGame.GetDataManager != null )
				{
					if( HealthSound )
					{
						audio.clip = HealthSound;
						audio.Play();
					}

					CharacterScript pVicChar = other.GetComponent<CharacterScript>();

					float CurrentHitPoints = pVicChar.HitPoints;
		
					// Health only rises below StartHitPoints and is capped there: with start 100,
					// current 90 and increase 25, 115 exceeds 100, so hit points become 100.
					if( CurrentHitPoints < pVicChar.StartHitPoints )
					{
						if( CurrentHitPoints + fHealthIncrease > pVicChar.StartHitPoints )
						{
							pVicChar.HitPoints = pVicChar.StartHitPoints;
						}
						else
						{
							pVicChar.HitPoints += fHealthIncrease;
						}
					}
					if( HealthSound )
						Destroy( gameObject, HealthSound.length );
					else
						Destroy( gameObject );
				}
			
			}

			// Collider and renderer are removed at once on any Player contact, hiding the pickup
			// and stopping further triggers while the delayed destroy waits; this also runs when
			// no effect was applied.
			Destroy( GetComponent<BoxCollider>() );
			Destroy( renderer );
		}

		
	
	}
}
