/*
 * Turns this sprite 180 degrees about Y at start and caches its SuperSprite.
 */
using UnityEngine;

public class RunningZorro : MonoBehaviour {

	private SuperSprite theController;
	
	void Start ()
	{
		transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
		
		theController = transform.GetComponent<SuperSprite>();
	}
}
