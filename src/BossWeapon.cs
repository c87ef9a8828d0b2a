    /*
     * Applies a boss's melee hit to the player at most once per enable. Each frame it reads the
     * current clip name from the Bruiser on BigDaddy. If that clip is an attack, its playback time
     * is inside the attack's window, and the player is close enough on x and y, it calls the
     * player's TakeDamageFromCreatures. The Player-tagged target is looked up lazily until it is
     * found. After a hit, bInflictedDamage stops every check until OnEnable clears it, so
     * switching the object off and on re-arms it.
     */
    using UnityEngine;

public class BossWeapon : MonoBehaviour {
	Transform Target;
	CharacterScript	TargetCS;
	Bruiser TargetMainAIScript;
	/// <summary>
	/// Hit windows are in seconds of clip playback: for example, a normal attack can only connect
	/// between 0.66 s and 0.93 s into its clip.
	/// </summary>
	const float STD_ATTCK_MIN = 0.66f;
	const float STD_ATTCK_MAX = 0.93f;
	const float SPC_ATTCK_MIN = 0.73f;
	const float SPC_ATTCK_MAX = 0.93f;
	const float SPC_2ND_ATTCK_MIN = 0.96f;
	const float SPC_2ND_ATTCK_MAX = 1.16f;
	const float HB_ATTCK_MIN = 0.13f;
	const float HB_ATTCK_MAX = 0.30f;
	
	bool bInflictedDamage;
	
	public Transform BigDaddy;
	Animation BossAnim;
	enum eAttackType {
		eAttackType_Normal,
		eAttackType_Strong,
		eAttackType_Heavy
	}
	// Use this for initialization
	void Start () {
		if(BigDaddy) { 
			BossAnim = BigDaddy.GetChild(0).animation;
			TargetMainAIScript = BigDaddy.GetComponent<Bruiser>();
				}
		else {
			Debug.LogWarning("YOU NEED THE BOSS");
			}
	}
	
	void OnEnable() {
		bInflictedDamage = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(bInflictedDamage) { return;}
		
		SetUpTargetIfNotExist();
		
		if(Target) { HandleTakeDamage(); }
		
	}
	
	void SetUpTargetIfNotExist() {
		if(null == Target) {
			GameObject go = GameObject.FindGameObjectWithTag("Player");
			if(go) {
				Target = go.transform;
				TargetCS = go.GetComponent<CharacterScript>();
			}
		}
	}
	
	void HandleTakeDamage() {
		string sAnim = TargetMainAIScript.GetCurrentAnimation();
		
		if(string.Empty == sAnim) { return; }
		
		string sNormAnim = TargetMainAIScript.GetNormalAttackAnimName();
		string sSpecAnim = TargetMainAIScript.GetSpecialAttackAnimName();
		string sSpec2ndAnim = TargetMainAIScript.GetSecondarySpecialAttackAnimName();
		
		// Any other clip, such as walking or idle, deals no damage.
		if(sNormAnim == sAnim || sSpecAnim == sAnim || sSpec2ndAnim == sAnim || "HeadButt" == sAnim) {
			
			eAttackType eAtkType = eAttackType.eAttackType_Normal;
			bool bHeadButt = false;
			
			float fAnimMin_Attack;
			float fAnimMax_Attack;
			
			// Reach is checked separately on x and y, so it is a box rather than a circle; the
			// headbutt widens both sides to 2.
			float fAttackRange = 1.5f;
			float fYattackRange = 1.5f;
			
			if(sNormAnim == sAnim) { 
				fAnimMin_Attack = STD_ATTCK_MIN; 
				fAnimMax_Attack = STD_ATTCK_MAX; 
				} 
			else if(sSpecAnim == sAnim) {
				fAnimMin_Attack = SPC_ATTCK_MIN;
				fAnimMax_Attack = SPC_ATTCK_MAX;
				eAtkType = eAttackType.eAttackType_Strong;
				}
			else if("HeadButt" == sAnim) {
				bHeadButt = true;
				fAnimMin_Attack = HB_ATTCK_MIN; 
				fAnimMax_Attack = HB_ATTCK_MAX;
				fAttackRange = 2.0f;
				fYattackRange = 2.0f;
				} 
			else {
				fAnimMin_Attack = SPC_2ND_ATTCK_MIN;
				fAnimMax_Attack = SPC_2ND_ATTCK_MAX; 
				eAtkType = eAttackType.eAttackType_Heavy;
				}
			
			bool bDamageTime = BossAnim[sAnim].time >= fAnimMin_Attack && BossAnim[sAnim].time <= fAnimMax_Attack;
			
			if(false == bInflictedDamage) {
				if(bDamageTime) {
				if(fAttackRange >= Mathf.Abs(transform.position.x - Target.position.x)) {
				if(fYattackRange >= Mathf.Abs(transform.position.y - Target.position.y)) {
					bInflictedDamage = true;
					float fDam = 1f;
					
					//check for how much damage
					switch(eAtkType) {
					// A normal attack deals 1; a strong one deals 2 but never more than the hit
					// points left (1 HP left gives 1); a heavy one deals all remaining hit points.
					case eAttackType.eAttackType_Strong:
						fDam = TargetCS.HitPoints >= 2 ? 2 : TargetCS.HitPoints; break;
					case eAttackType.eAttackType_Heavy:
						fDam = TargetCS.HitPoints; break;
						}
					TargetCS.TakeDamageFromCreatures( fDam, BigDaddy );
					if(bHeadButt) {
						float fXDist = Target.position.x - transform.position.x;
						// Dividing the x gap by its absolute value keeps only its sign, so the
						// player is thrown at 17 along x, away from the weapon.
						Target.rigidbody.velocity = new Vector3(fXDist / Mathf.Abs(fXDist)*17, 0, 0);
						}
					}
					}
					}
				}
			}
	}
}
