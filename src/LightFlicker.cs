/*
 * Every waitTime seconds, checked on the physics step, sets the target material's emission R, G
 * and B to one shared random value from 0 to 0.25.
 */
using UnityEngine;
using System.Collections;

public class LightFlicker : MonoBehaviour {
	
	public GameObject target;
	public float minFlickerSpeed = 0.1f;
	public float maxFlickerSpeed = 0.2f;
	public float lastChangedTime;
	public float waitTime = 0.2f;
	
	private  float myRand;
	
	void Start ()
	{
	}
	
	void FixedUpdate ()
	{
		if(Time.time - lastChangedTime > waitTime)
		{
			// Random.value is 0 to 1, so myRand is 0 to 8; e.g. 0.5 gives 4/32 = 0.125 per
			// channel.
			myRand = Random.value * (56f/7f);
		Color newCol = target.renderer.material.GetColor("_Emission");
		newCol.r = myRand/32f;
		newCol.g = myRand/32f;
		newCol.b = myRand/32f;
		target.renderer.material.SetColor("_Emission", newCol);
			lastChangedTime = Time.time;
		}
	}
	
	IEnumerator flicker()
	{
		Debug.Log("yo, dawg, i heard you like functions, so i called a function in a function so you can debug while you debug");
		light.enabled = !light.enabled;
		yield return new WaitForSeconds(Random.Range(0.1f, 1f));
		flicker();
	}
}
