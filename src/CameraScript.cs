/*
 * Side-view follow camera for the Player-tagged AIScript. Start finds the player, sets global
 * gravity and places the camera at DefaultCameraDistance on z. Each physics step, FixedUpdate
 * picks a zoom for CameraType. DoCamera then eases a look-at point and the camera's x and zoom
 * toward the player, while the camera's height copies the player's y. The look point leads the
 * player's move direction and sinks while they fall or climb down.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

  public AIScript TargetObject;
	
  public Vector3 cameraStart;
  private Vector3 DesiredTargetVector;
  private float ZoomLevel;
  /// <summary>
  /// Only type 2 uses DefaultCameraDistance; the other types use fixed depths.
  /// </summary>
  private int CameraType=2;
  public float MinCamHeight = 2.0f;
  public float DesiredZoomLevel = 60.0f;
  public float CharacterBehindCameraDist = 5.0f;	
  public float CameraSideAngle = 2.0f;
  public float DefaultCameraDistance = -16.0f;
  public float zModify;
  public HUDFPS myFPS;
  public string sLastAttack;
  public bool bOptimize;
	

	// Use this for initialization
	void Start () {
		GameObject go=GameObject.FindWithTag("Player");
		if (go)
		{
			Debug.Log("Found player in camerascript" + go.tag);
			
			TargetObject = (AIScript)go.GetComponent("AIScript");
			
			if(TargetObject) {
				Debug.Log("" + TargetObject.tag);
				}
			else {
				Debug.Log("ERROR: Could not find component CharacterScript for TargetObject");
				}
		}
		
		cameraStart = 	transform.position;
		// This sets gravity for the whole physics scene.
		Physics.gravity = new Vector3(0, -25,0);
		
		Vector3 v = TargetObject.transform.position;
		v.z = DefaultCameraDistance;
		
		transform.position = v;
		transform.LookAt(TargetObject.transform.position);
		DesiredTargetVector = TargetObject.transform.position;
		DesiredTargetVector.z = 0.0f;
		ZoomLevel = DefaultCameraDistance;
	}
	
	void FixedUpdate () {
	   if (CameraType==0) {
	    	DesiredZoomLevel = -12.0f + zModify;
	   }
	   if(CameraType == 1) {
	   	DesiredZoomLevel = -12f + zModify;
	   }
	   //this is the main one
	   if (CameraType==2) {
	    	DesiredZoomLevel = DefaultCameraDistance + zModify;
	   }

	   if (CameraType==3) {
	    	DesiredZoomLevel = -8.0f + zModify;
	   }
	   
	   if(CameraType == 4) {
	   	DesiredZoomLevel = -6f + zModify;
	   }
	   
	   if(CameraType == 5) {
	   	DesiredZoomLevel = -10f + zModify;
	   }

		DoCamera();
	}

	void DoCamera() {

    Vector3 TargetPosition;
    float fSwingZoomOffset = 0f;
    TargetPosition=TargetObject.transform.position;
    
    if(TargetPosition.y <MinCamHeight) {
    	TargetPosition.y = MinCamHeight;
    	}
    
	if(CameraType != 5) {
		Vector3 vLookDirAtCharacter = TargetObject.transform.position;
		if(vLookDirAtCharacter.y < MinCamHeight) {
			vLookDirAtCharacter.y = MinCamHeight;
			}
	    	
		if(TargetObject.SwingState == SWINGSTATES.SWING_SWINGING) {
			
			vLookDirAtCharacter.y -= 5f;
				Vector3 vDiff = vLookDirAtCharacter - DesiredTargetVector;
				// Easing: each step adds the gap times the step time, so with a 0.02 s physics
				// step the point covers 2% of the remaining gap.
				DesiredTargetVector += vDiff * Time.deltaTime;
				if(TargetObject.MoveDirection == MOVEDIR.LEFT_DIRECTION) {
					vLookDirAtCharacter.x -=  CharacterBehindCameraDist + CameraSideAngle;
					}
				if(TargetObject.MoveDirection == MOVEDIR.RIGHT_DIRECTION) {
					vLookDirAtCharacter.x +=  CharacterBehindCameraDist + CameraSideAngle;
					}
				}
		else {
				if(TargetObject.MoveDirection == MOVEDIR.LEFT_DIRECTION) {
					vLookDirAtCharacter.x -=  CharacterBehindCameraDist + CameraSideAngle;
					}
				if(TargetObject.MoveDirection == MOVEDIR.RIGHT_DIRECTION) {
					vLookDirAtCharacter.x +=  CharacterBehindCameraDist + CameraSideAngle;
					}
				
				if(TargetObject.MovementState == MOVEMENTSTATE.ZIPLINE) {
        				vLookDirAtCharacter.y -= 8f;
   					 	}

		   		Vector3 vDiff = vLookDirAtCharacter - DesiredTargetVector;
				DesiredTargetVector += vDiff * Time.deltaTime;

				DesiredTargetVector.y -= 0.02f;

				if(TargetObject.MovementState == MOVEMENTSTATE.CLIMBING || TargetObject.MovementState == MOVEMENTSTATE.LADDERCLIMBING) {
					if(!TargetObject.bClimbingUp) {
						// Velocity is negative when moving down, so dividing by -17 gives a
						// positive factor: sliding down at 17 lowers the point by 0.56 per step.
						DesiredTargetVector.y -= 0.56f*(TargetObject.MyRigidBody.velocity.y/-17);
					}
				}

				// Falling faster than 17 lowers the point in proportion, for example 0.72 per step
				// at 34 downward; between 12 and 17 it drops a flat 0.16.
				if(TargetObject.MyRigidBody.velocity.y < -17) {
					 DesiredTargetVector.y -= 0.36f*(TargetObject.MyRigidBody.velocity.y/-17);
					}
				else if(TargetObject.MyRigidBody.velocity.y < -12) {
					DesiredTargetVector.y -= 0.16f;
					}
				}
				transform.LookAt(DesiredTargetVector);
		}
		else {
			Quaternion q;
			q.x=0;
			q.y=0;
			q.z=0;
			q.w=0;
		  transform.rotation=q;
		}
			//Set the desired target position

		Vector3 vTrans, vDirFromCameraToCharacter, Offset;
		vTrans=transform.position;
		vDirFromCameraToCharacter = TargetPosition - vTrans;

		// While swinging, the zoom target gets -4 added (from the default -16 to -20) and the lead
		// is a fifth of CharacterBehindCameraDist.
		if(TargetObject.SwingState == SWINGSTATES.SWING_SWINGING) {
			fSwingZoomOffset = -4f;
			
			if(TargetObject.MoveDirection == MOVEDIR.LEFT_DIRECTION) {
				vDirFromCameraToCharacter.x -=  CharacterBehindCameraDist * 0.2f; 
				}
			if(TargetObject.MoveDirection == MOVEDIR.RIGHT_DIRECTION) {
				vDirFromCameraToCharacter.x += CharacterBehindCameraDist * 0.2f;
				}
			
			vDirFromCameraToCharacter.z=0.0f;
			Offset = vDirFromCameraToCharacter;
			vTrans+=Time.deltaTime*(Offset);
			}
		else {
		
		if(TargetObject.MoveDirection == MOVEDIR.LEFT_DIRECTION) {
			vDirFromCameraToCharacter.x -=  CharacterBehindCameraDist;
			}
		if(TargetObject.MoveDirection == MOVEDIR.RIGHT_DIRECTION) {
			vDirFromCameraToCharacter.x +=  CharacterBehindCameraDist;
			}

		// Zeroing z keeps this offset out of depth, which ZoomLevel controls.
		vDirFromCameraToCharacter.z=0.0f;
		Offset =  vDirFromCameraToCharacter;
			vTrans+=Time.deltaTime*(Offset);
		}
		ZoomLevel+=(DesiredZoomLevel+fSwingZoomOffset - ZoomLevel) * Time.deltaTime;	 
		vTrans.z=ZoomLevel;
		vTrans.y += (0.11f);
		// Height is set straight to the player's y each step, so only x and zoom are eased;
		// MinCamHeight limits the look point, not the camera.
		vTrans.y = TargetObject.transform.position.y;
		
		transform.position=vTrans;
	}
}
