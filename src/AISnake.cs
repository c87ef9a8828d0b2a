/*
 * Snake enemy that turns to face the player each physics step. Depending on the think state AIBase
 * sets, it rattles, bites at close range or spits a venom projectile. All three actions share one
 * AudioSource and a real-time cooldown in fSoundDelayTarget. A rattle is marked overrideable, so a
 * bite or spit can cut it off. TakeDamage plays the death animation and sound and turns the
 * collider into a trigger.
 */
using UnityEngine;

public class AISnake : AIBase
{
	private AudioClip spitSound;
	private Transform spitObject;
	private AudioSource snakeSounds;
	private Animation puppetAnim;
	private bool bOverrideableSound = false;
	/// <summary>
	/// Time.realtimeSinceStartup value before which no new action may start, unless the current
	/// sound is overrideable.
	/// </summary>
	private float fSoundDelayTarget;
	private string[] sBite = new string[]{"Attack_01", "Attack_02"};
	private string sSpit = "VenomSpit", sIdle = "Idle", sDeath = "Death";
	private AudioClip[] deathSound = new AudioClip[2],
						rattleSounds = new AudioClip[4],
						biteSounds = new AudioClip[2];
	private bool bFacingLeft = true;

	public float fBiteDistance = 2.0f;
	/// <summary>
	/// Zero means aiming the spit at the target; otherwise this fixed velocity is used, mirrored in
	/// x when facing left.
	/// </summary>
	public Vector3 vSpitVector = Vector3.zero;
	

	// Use this for initialization
	void Start () 
	{
		snakeSounds = gameObject.AddComponent<AudioSource>();
		snakeSounds.Stop();
		rattleSounds[0] = Resources.Load("AudioClips/Snake/Snake_Idle_Alert") as AudioClip;
		rattleSounds[1] = Resources.Load("AudioClips/Snake/Snake_Idle_NoRattle_1") as AudioClip;
		rattleSounds[2] = Resources.Load("AudioClips/Snake/Snake_Idle_NoRattle_2") as AudioClip;
		rattleSounds[3] = Resources.Load("AudioClips/Snake/Snake_Idle_NoRattle_3") as AudioClip;
		biteSounds[0] = Resources.Load("AudioClips/Snake/Snake_Attack_1") as AudioClip;
		biteSounds[1] = Resources.Load("AudioClips/Snake/Snake_Attack_2") as AudioClip;
		spitSound = Resources.Load("AudioClips/Snake/Snake_Venom") as AudioClip;
		deathSound[0] = Resources.Load("AudioClips/Snake/Snake_Death_1") as AudioClip;
		deathSound[1] = Resources.Load("AudioClips/Snake/Snake_Death_2") as AudioClip;
		// Needs an object tagged Player in the scene; the animation comes from the first child.
		theTarget = GameObject.FindGameObjectWithTag("Player").transform;
		puppetAnim = transform.GetChild(0).animation;
		
	}
	
	void FixedUpdate () 
	{
		BeInAttackState();
		
		// Flips only when the target crosses to the other side, so the scale is mirrored once per
		// crossing.
		if(theTarget.position.x > transform.position.x && bFacingLeft ||
		   theTarget.position.x < transform.position.x && !bFacingLeft)
		{
			bFacingLeft = !bFacingLeft;
			SwitchDirection();
		}
		
		if(fHealth > 0)
		{
			switch(eCurrentThinkState)
			{
			case eThinkState.eThinkState_Attack:
				if(fDistance < fBiteDistance)
					Bite();
				else
					Spit ();
				break;
			case eThinkState.eThinkState_Agitated:
				Rattle();
				break;
				
			default:
				break;
			}
		}

	}
	
	void SwitchDirection()
	{
		if(fHealth > 0)
			transform.localScale = new Vector3(-1.0f * transform.localScale.x, 1, 1);
	}
	
	void Rattle()
	{
		// Integer Random.Range excludes its upper bound, so one of the four clips is picked and
		// the delay is 6 to 16 quarters, which is 1.5 to 4 s.
		if(!snakeSounds.isPlaying && fSoundDelayTarget < Time.realtimeSinceStartup)
		{
			bOverrideableSound = true;
			int nRand = Random.Range (0, 4);
			fSoundDelayTarget = Time.realtimeSinceStartup + (Random.Range (6, 17)/4.0f);
			snakeSounds.clip = rattleSounds[nRand];
			puppetAnim.Play(sIdle);
			snakeSounds.Play();
		}
	}
	
	void Bite()
	{
		// && binds tighter than ||, so an overrideable rattle lets a bite start even while sound
		// plays. Each bite deals 1 damage and blocks new actions for 1.5 s.
		if(bOverrideableSound||!snakeSounds.isPlaying && fSoundDelayTarget < Time.realtimeSinceStartup)
		{
			int nRand = Random.Range (0, 2);
			snakeSounds.clip = biteSounds[nRand];
			snakeSounds.Play ();
			puppetAnim.Play(sBite[nRand]);
			bOverrideableSound = false;
			fSoundDelayTarget = Time.realtimeSinceStartup + 1.5f;
			theTarget.GetComponent<CharacterScript>().TakeDamageFromCreatures(1, transform);
		}
		
	}
	
	void Spit()
	{
		if(bOverrideableSound||!snakeSounds.isPlaying && fSoundDelayTarget < Time.realtimeSinceStartup)
		{
			bOverrideableSound = false;
			snakeSounds.clip = spitSound;
			snakeSounds.Play ();
			puppetAnim.Play(sSpit);
			// The spit spawns 2 units above the snake. By default its velocity is twice the
			// horizontal gap, with 4 upward: a target 5 units right gives (10, 4, 0). It is
			// destroyed after 2 s, with a 2.5 s cooldown.
			spitObject = (Instantiate(Resources.Load("Snake/Spit")) as GameObject).transform;
			spitObject.GetComponent<AISpit>().snakeDaddy = transform;
			spitObject.position = transform.position + new Vector3 (0, 2, 0);
			if(vSpitVector == Vector3.zero)
				spitObject.rigidbody.velocity = new Vector3((theTarget.position.x - transform.position.x)*2, 4, 0);
			else
			{
				Vector3 spitVelocity = vSpitVector;
				if(bFacingLeft)
					spitVelocity.x *= -1;
				spitObject.rigidbody.velocity = spitVelocity;
			}
			Destroy (spitObject.gameObject, 2.0f);
			fSoundDelayTarget = Time.realtimeSinceStartup + 2.5f;
		}
		
	}
	
	/// <summary>
	/// After base damage handling, always plays the death animation and a random death sound, moves
	/// to layer 2 and makes the collider a trigger.
	/// </summary>
	public override void TakeDamage(int nDamage)
	{
		base.TakeDamage(nDamage);
		puppetAnim.Play(sDeath);
		bOverrideableSound = false;
		snakeSounds.clip = deathSound[Random.Range (0, 2)];
		snakeSounds.Play();
		gameObject.layer = 2;
		collider.isTrigger = true;
	}
}
