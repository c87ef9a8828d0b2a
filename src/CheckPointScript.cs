/*
 * Checkpoint marker that starts hidden if it is the scene's first checkpoint. Otherwise, once the
 * player enters its trigger, it spins 10 degrees per physics step. After 121 steps, about 1210
 * degrees, it hides itself and stops spinning because bTurnOffComplete becomes false.
 */
using UnityEngine;
	
public class CheckPointScript : MonoBehaviour {
	
	public bool FirstCheckPointInScene;
	private bool bStartSpinning;
	private float fInitialYRotation;
	private int nNumberOfTurns;
	private bool bTurnOffComplete = true;
	
	void Start () 
	{
		bStartSpinning = false;
		bTurnOffComplete = true;
		
		fInitialYRotation = transform.rotation.eulerAngles.y;		
		renderer.enabled = true;
		if(FirstCheckPointInScene)
			renderer.enabled = false;
	}
	
	void FixedUpdate () 
	{
		if(bTurnOffComplete && bStartSpinning) {
			Vector3 currentRotation = transform.eulerAngles;
			currentRotation.y += 10;
			transform.eulerAngles = currentRotation;
			nNumberOfTurns++;
		}
		
		// nNumberOfTurns grows only while spinning, so this check stays false until the spin has
		// run.
		if(nNumberOfTurns > 120) {
			renderer.enabled = false;
			bTurnOffComplete = false;
		}
		
	}
	
	void OnTriggerEnter(Collider thePlayer) {
		if(thePlayer.tag == "Player")
			if(!FirstCheckPointInScene)
			{	
				bStartSpinning = true;
			}
	}
}
