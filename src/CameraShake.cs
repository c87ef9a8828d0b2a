/*
 * Shakes this object's position for a set time: each physics step removes the offset it added last
 * step and, while the timer runs, adds a new random one, so the base position never drifts.
 * DoCameraShake arms the timer and intensity, and KillCameraShake zeroes them so the next step
 * only takes the last offset away.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	
	private 	const float	DEFAULT_SHAKE_TIME_INIT	= 0.0f;
	private 	const float	DEFAULT_SHAKE_INTEN_INIT= 0.0f;
	
	bool  		bShake;
	float 		fShakeTime;
	
	float 		fShakeIntensityMin;
	float 		fShakeIntensityMax;
	
	public  	float		DEFAULT_SHAKE_DUR		= 4.0f;
	public		float		DEFAULT_SHAKE_INTENSITY	= 0.1f;							
	
	Vector3 vShakeVal = Vector3.zero;
	
	#region  'unity functions'
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void FixedUpdate()
	{
		HandleCameraShakeLogic();
	}
	#endregion
	
	#region 'private functions'
	
	void HandleCameraShakeLogic()
	{
		if( fShakeTime >= 0.0f )
		{
			fShakeTime -= Time.deltaTime;
		}
		
		// Taking off the previous offset first keeps the shakes from adding up while something
		// else may also move the object.
		transform.position -= vShakeVal;
			
		if( fShakeTime > 0.0f )
		{	
			vShakeVal = Random.insideUnitSphere * Random.Range(fShakeIntensityMin, fShakeIntensityMax);
		
			transform.position += vShakeVal;
		}
		else 
		{
			if( vShakeVal != Vector3.zero )
				vShakeVal = Vector3.zero;
		}
	}
	#endregion
	
	#region 'public functions'
	
	public void DoCameraShake(float fDuration, float fIntensity)
	{
		fShakeTime			= fDuration;
		// Gives a symmetric range: intensity 0.1 yields -0.1 to 0.1, which scales a random point
		// in the unit sphere, so each offset is at most 0.1 long.
		fShakeIntensityMin	= fIntensity * -1.0f;
		fShakeIntensityMax	= fIntensity;
	}
	
	public void KillCameraShake()
	{
		fShakeTime			= DEFAULT_SHAKE_TIME_INIT;
		fShakeIntensityMax	= fShakeIntensityMin = DEFAULT_SHAKE_INTEN_INIT;
	}
	#endregion
}
