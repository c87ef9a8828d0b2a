/*
 * Doubles the CharacterScript's fMaxSpeed for duration seconds, then halves it and removes itself
 * through a Delay callback. GetComponent returns the first test0 on the object. If that is an
 * older one, its remaining time is added to this duration and it is ended first. This way a second
 * pickup extends one boost instead of doubling the speed again.
 */
using UnityEngine;

public class test0 : MonoBehaviour {
	private CharacterScript cs;
	private float startTime;
	public float duration=10;
	
	// Use this for initialization
	void Start () {
		test0 other = this.GetComponent("test0") as test0;

		// found other component
		if (other!=this) {
			Debug.Log("its different");
			duration+= other.getTimeLeft();
			other.speedDecrease();
		}
		
		
		startTime= Time.time;
		cs = (CharacterScript)gameObject.GetComponent ("CharacterScript");
		
		speedIncrease();
		Debug.Log("duration: "+duration);
		Delay.Callback(duration, speedDecrease);
	}
	
	private void speedIncrease() {
		Debug.Log("increase");
		cs.fMaxSpeed= cs.fMaxSpeed*2;
	}
	
	public void speedDecrease() {
		if (!enabled) return;
		Debug.Log("decrease");
		cs.fMaxSpeed= cs.fMaxSpeed/2;
		
		
		DestroyImmediate(this);
	}
	
	public float getTimeLeft() {
		float elapsedTime = Time.time-startTime;
		
		return duration- elapsedTime;
		
	}
}
