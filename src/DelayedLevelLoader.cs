/*
 * Adds up frame time until it reaches delay, then requests levelToLoad on every later frame.
 */
using UnityEngine;

public class DelayedLevelLoader : MonoBehaviour 
{
	public float delay;
	public string levelToLoad;
	
	private float totalTime;
	private bool delayed;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		if(delayed)
		{
			Application.LoadLevel(levelToLoad);
		}
		else
		{
			totalTime += Time.deltaTime;
			delayed = totalTime >= delay;
		}
	
	}
	

}
