using UnityEngine;

public class CameraScript4Fade : MonoBehaviour {
		
	Renderer theFadeBG;
	
	AIScript 	thePlayer;
	
	
	// Use this for initialization
	void Start () {
		Transform theScreenQuad	= transform.FindChild("fadeBG");
		
		if( theScreenQuad )
		{
			theFadeBG = theScreenQuad.GetComponent<MeshRenderer>();
			if( theFadeBG )
			{
				theFadeBG.material.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
			}
			else
				Debug.LogWarning("Fade BG for Zorro not found");
		}
		else
			Debug.LogWarning("Fade BG for Zorro not found");
		
		thePlayer = GameObject.Find("Zorro Player").GetComponent<AIScript>();
	}
	
	// Update is called once per frame
	void Update () {
		// if this is the gameplay camera (has the hud camera)
		// AND Zooro is on the ground
		if( (GameObject.Find("InGameHudCamera") != null) && 
			(thePlayer != null) && 
			thePlayer.bIsOnGround )
		{
			// destroy the fade bg
			if( theFadeBG )
				Destroy(theFadeBG.gameObject);
			// destroy this scriptv
			Destroy(GetComponent<CameraScript4Fade>());
			
		}
	}
}
