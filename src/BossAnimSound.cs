/*
 * Plays boss sounds and shakes the camera in response to named handlers, and deals the Bruiser's
 * shockwave damage to the player. Update keeps searching each frame for the "Player" and
 * "MainCamera" tagged objects until their scripts are found, because the boss may spawn after the
 * level loads. Random boss sounds come from BossAI.GetRandomSound on pBoss and are loaded from a
 * folder chosen by the boss's object name.
 */
using UnityEngine;

public class BossAnimSound : MonoBehaviour {
	
	
	public Transform pBoss;	
	private Transform pTargetTrans;
	private CharacterScript pTargetCharScript;
	
	private const float DEFAULT_PITCH			= 1.0f;
	private const float DEFAULT_VOL				= 1.0f;
	
	private const string BOSS_AUDIO_ROOT_BRUISER = "AudioClips/Boss/";
	private const string BOSS_AUDIO_ROOT_CAPN = "AudioClips/Capistrano/";
	private const string BOSS_AUDIO_ROOT_DSRT = "AudioClips/Desert Boss/";
	
	//Camera Shake Stuff
	public float fCamShakeIntensity	= 0.2f;
	private	CameraShake pCamShake;
	
	
	// Use this for initialization
	void Start () {
		// None
	}
	
	// Update is called once per frame
	void Update () {
		
		// Do Late Inits Here, boss may spawn after level load
		
		// Init Target Location, etc
		if (null == pTargetCharScript) {
			GameObject gObj = GameObject.FindGameObjectWithTag("Player");
			if (gObj) {
				pTargetTrans = gObj.transform;
				pTargetCharScript = gObj.GetComponent<CharacterScript>();
				if (null == pTargetCharScript) {
					Debug.LogWarning("NO Char Script!!");
				}
			}
		}
		
		if (null == pCamShake) {
			GameObject gObj = GameObject.FindGameObjectWithTag("MainCamera");
			if (gObj) {
				pCamShake = gObj.GetComponent<CameraShake>();
				if (null == pCamShake) {
					Debug.LogWarning("NO Cam Shake");
				}
			}
		}
		
	}
	
	// Animation Functions
	void ResetPitch()
	{
		audio.pitch = DEFAULT_PITCH;
	}
	
	void SetPitch(float fPitch)
	{
		audio.pitch = fPitch;
	}
	
	void ResetVolume()
	{
		audio.volume = DEFAULT_VOL;
	}
	
	void SetVolume(float fVol)
	{
		audio.volume = fVol;
	}
	
	/// <summary>
	/// The random pitch between 0.8 and 1.2 stays set on the AudioSource until ResetPitch or
	/// SetPitch changes it, so it also affects later sounds.
	/// </summary>
	void PlaySoundRandPitch(AudioClip Clip2Play)
	{
		audio.pitch = Random.Range(0.8f, 1.2f);
		audio.PlayOneShot(Clip2Play);
	}
	
	void PlaySound(AudioClip Clip2Play)
	{
		audio.PlayOneShot(Clip2Play);
	}
	
	void PlayLoopSound(AudioClip Clip2Play)
	{
		audio.clip = Clip2Play;
		audio.loop = true;
		audio.Play();
	}
	
	void StopSound()
	{
		audio.Stop();
	}
	
	// FIXES THE nasty BACK LEFT SFX BUG FROM CAPISTRANO
	void PlayBackFlip(AudioClip Clip2Play)
	{
		// The clip plays only early in "FrFlipJump" going forward, or late in it going backward.
		// This way the sound lands at the same visual moment in either direction.
		if ((0 < animation["FrFlipJump"].speed &&
				animation["FrFlipJump"].time < 0.5f) ||
			(0 > animation["FrFlipJump"].speed &&
				animation["FrFlipJump"].time > 0.5f)		  )
		{
			audio.PlayOneShot(Clip2Play);
		}
	}
	
	// For Bruiser
	void FireShockWave()
	{
		
		// The shockwave hits only when the Bruiser reports a relative direction of exactly 1 and
		// the player is on the ground or climbing within 10 units along x. It then deals 1 damage.
		if (pBoss && pTargetTrans) {
			Bruiser ourScript = pBoss.GetComponent<Bruiser>();
			// Check if in same plane and on floor
			if (ourScript && ourScript.GetTargetRelativeDir() == 1f)
			{
				if	(pTargetCharScript.bIsOnGround ||
						pTargetCharScript.MovementState == MOVEMENTSTATE.CLIMBING)				
				{
					if (Mathf.Abs(pTargetTrans.position.x - pBoss.transform.position.x) <= 10.0f)
						InflictDamage(1f);
				}
			}
		}
	}
	
	void InflictDamage(float fDamage)
	{
		if (pTargetCharScript && pBoss) {
			pTargetCharScript.TakeDamageFromCreatures(fDamage, pBoss);
		}
	}
	
	void DoCameraShake(float fDuration)
	{
		if (pCamShake)
			pCamShake.DoCameraShake(fDuration, fCamShakeIntensity);
	}
	
	void KillCameraShake()
	{
		if (pCamShake)
			pCamShake.KillCameraShake();
	}
	
	// ------==== FOR BOSSES ====------
	void PlayRandomDmgSound()
	{
		PlayRandomSoundByType((int)BossAI.eSoundType.eSoundType_Damage);
	}
	void PlayRandomAttackSound()
	{
		PlayRandomSoundByType((int)BossAI.eSoundType.eSoundType_Attack);
	}
	/// <summary>
	/// Maps the int back to the enum, ignoring unknown values. GetRandomSound returns a non-empty
	/// name only for the three boss names checked below, so sRoot is always set when loading. Play
	/// replaces the AudioSource clip and turns looping off, which ends any sound started by
	/// PlayLoopSound.
	/// </summary>
	void PlayRandomSoundByType(int nType)
	{
		BossAI.eSoundType eRand;
		switch (nType) {
		case (int)BossAI.eSoundType.eSoundType_Attack:
			eRand = BossAI.eSoundType.eSoundType_Attack;
			break;
		case (int)BossAI.eSoundType.eSoundType_Damage:
			eRand = BossAI.eSoundType.eSoundType_Damage;
			break;
		default:
			return;
		}
		string sRand = pBoss.GetComponent<BossAI>().GetRandomSound(eRand);
		
		if (sRand == string.Empty) {
			return;
		}
	
		string sRoot = string.Empty;
		if ("Bruiser" == pBoss.name) {
			sRoot = BOSS_AUDIO_ROOT_BRUISER;
		} else if ("Captain Capistrano" == pBoss.name) {
			sRoot = BOSS_AUDIO_ROOT_CAPN;
		} else if ("Highwayman" == pBoss.name) {
			sRoot = BOSS_AUDIO_ROOT_DSRT;
		}
		// Play Sound
		AudioClip sound = ((AudioClip)Resources.Load(sRoot + sRand));
		if(sound) {
			audio.clip = sound;
			audio.loop = false;
			audio.Play();
		}
		
	}
}
