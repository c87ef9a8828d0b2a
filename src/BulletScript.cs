using UnityEngine;

public class BulletScript : MonoBehaviour {
public CharacterScript Owner;
public bool bFired;
float fFlightTime;
Vector3 vTargetPosition;
Vector3 vDirectionVector;
Vector3 vVelocityVector;
float fLifeTime = 5.0f;
public float BulletDirection = 1.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	        if(bFired == true)
	        {
	                // Increase flight time
	                fFlightTime = fFlightTime + Time.deltaTime;
	                // Check flight time
	                if(fFlightTime > fLifeTime)
	                {
	                        Destroy(this.gameObject);
	                }
	                else
	                {
	                        // Make the bullet move
	                        Vector3 vPos = transform.position;
	                        vPos = vPos + Time.deltaTime * vVelocityVector;
	                        transform.position = vPos;
	                }
	        }
	}

	public void FireBullet(Vector3 tp, float speed)
	{
	        vTargetPosition = tp;
	
	        // Calculate the direction vector
	        vDirectionVector = vTargetPosition - transform.position;
	        vDirectionVector.Normalize();
	
	        vVelocityVector = vDirectionVector * speed;       
	}
}
