using UnityEngine;

/// <summary>
/// Runs one zoom cycle on the attached camera: it turns toward target while narrowing the field of
/// view to CustomFieldOfView, then eases back to DefaultFieldOfView and the rotation taken at
/// Start.
/// </summary>
public class modifyCameraSettings : MonoBehaviour {
	public Transform target;
	public Transform player;
	
	public float DefaultFieldOfView = 12;
	public float CustomFieldOfView = 5;
	
	public float speed = 1f;

	Quaternion cameraDefaultRotation;
	
	// Use this for initialization
	void Start () {
		cameraDefaultRotation = transform.localRotation;
	}
	
	private bool isZoomed = false;
	private bool zoomInPending= true;
	
	
	
	// Update is called once per frame
	void Update () {
		// The 0.05 margins let each phase end, since Lerp never lands exactly; within this class
		// zoomInPending is only ever cleared, so the zoom-in happens once.
		if (camera.fieldOfView > DefaultFieldOfView - 0.05)
		{
			isZoomed = false;
		}
		else if (camera.fieldOfView < CustomFieldOfView + 0.05)
		{
			isZoomed = true;
			zoomInPending = false;
		}
		
		if (isZoomed == false && zoomInPending == true)
		{
			Vector3 dir = target.position - transform.position;
			Quaternion rot = Quaternion.LookRotation(dir);
			
			transform.rotation = Quaternion.Slerp (transform.rotation, rot, Time.deltaTime * speed);
			// Example: Default 12, Custom 5, speed 1 and deltaTime 0.016 move the field of view
			// from 12 to 11.89.
			camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, CustomFieldOfView, Time.deltaTime * speed);
			
		}
		
		else if (isZoomed == true)
		{
			camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, DefaultFieldOfView, Time.deltaTime * speed);
			transform.rotation = Quaternion.Slerp (transform.rotation, cameraDefaultRotation, Time.deltaTime * speed);
		}
		
		
		
	}
}
