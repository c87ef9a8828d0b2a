/*
 * Animates a marker sprite by polling the LevelSelect two levels up. While the camera pans, the
 * sprite faces the direction of travel and plays animation 0. When the pan ends it plays animation
 * 1.
 */
using UnityEngine;

public class LevelSelectAnim : MonoBehaviour 
{
	private SuperSprite theController;
	private LevelSelect theLevelState;
	private bool test;
	
	void Start ()
	{
		theController = transform.GetComponent<SuperSprite>();
		
		theLevelState = transform.parent.parent.GetComponent<LevelSelect>() ;
	}
	
	void Update ()
	{
		bool bRight = theLevelState.GrabMovingRightState;
		
		
		if (theLevelState.GrabLerpingState)
		{
			if (bRight)
				transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
			else
				transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			
			
			// The test latch restarts animation 0 only once per pan and lets animation 1 fire only
			// once afterwards.
			if (!test)
			{
				theController.StopAnim();
				theController.PlayAnim(0);
				
				test = true;
			}
			
		}
		else if (!theLevelState.GrabLerpingState && test)
		{
			theController.StopAnim();
			theController.PlayAnim(1);
			test = false;
		}
	}
}
