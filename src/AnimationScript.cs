/*
 * On Awake, sets the climb clips and, for an object named Henchman, the run clip to 1.5 times
 * speed; each clip is changed only if it exists. It also lets other code play a clip by name or
 * show and hide the renderer.
 */
using UnityEngine;

public class AnimationScript : MonoBehaviour
{
	
	void Awake()
	{
		if( animation["Climb_Profile_Up_P_"] )
	    {
	        animation["Climb_Profile_Up_P_"].speed = 1.5f;
	    }
	    
	    if( animation["Climb_Profile_Down_P_"] )
	    {
	        animation["Climb_Profile_Down_P_"].speed = 1.5f;
	    }
	    
	    if (gameObject.name == "Henchman" && animation["Run_P_"])
	    {
	        animation["Run_P_"].speed = 1.5f;
	    }
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}

    public void puppetAnimation(string anim)
    {
        animation.Play(anim);
    }

    public void Hide(bool tf)
    {
        if (tf)
        {
            gameObject.renderer.enabled = false;
        }
        else
        {
            gameObject.renderer.enabled = true;
        }
    }
}
