/*
 * Watches the player's position against fixed coordinates to drive one scripted movie sequence and
 * the fall-death limits. floorKey moves from 0 to 1 when the player passes x 160 below y 0: the
 * player is stopped, the screen is faded to black and DoMovie runs. It then moves from 1 to 2 once
 * the player is back left of x 44 below y 20. Each key value also selects which height counts as a
 * fatal fall.
 */
using UnityEngine;
using System.Collections;

public class FloorScript : MonoBehaviour {
	public int floorKey;
	private CharacterScript player;
	Transform playerT;
	void Update()
	{
		// The first frame only locates the player and returns, so position checks begin on the
		// next frame.
		if(!player)
		{//get the player only once!
			playerT = GameObject.FindGameObjectWithTag("Player").transform;
			if(playerT)
			{
				player = playerT.GetComponent<CharacterScript>();
			}
			
			return;
		}

		//after that
		if(floorKey == 0)
		{
			if(playerT.position.x > 160f)
			{
				if(playerT.position.y < 0f)
				{
					floorKey = 1;
					playerT.rigidbody.velocity = Vector3.zero;
					player.SetMovementDirection(MOVEDIR.STOP_DIRECTION);
					GameObject hud = GameObject.Find("InGameHudCamera");
					hud.GetComponent<InGameHud>().theFadeBG.renderer.material.color = Color.black;
					hud.GetComponent<InGameHud>().SetInitialFading = false;
					StartCoroutine(DoMovie(hud));
				}
			}
		}
		if(floorKey == 1)
		{
			if(playerT.position.x < 44f)
			{
				if(playerT.position.y < 20f)
				{
					//player has already viewed the movie !
					floorKey = 2;
				}
			}
		}
		
		// With floorKey 0, a grounded player below y -9.2 dies. While the key is below 2, a
		// grounded player below y -27 dies. For example, at floorKey 1 and y -20 the player
		// survives, which allows the drop to y -23 in DoMovie.
		if(playerT.position.y < -9.2f && floorKey < 1 && player.bIsOnGround)
		{
			KillZorro();
		}
		else if(playerT.position.y < -27f && floorKey < 2 && player.bIsOnGround)
		{
			KillZorro();
		}
	}
	
	
	IEnumerator DoMovie(GameObject cam)
	{
		// Waits 0.3 seconds, then plays the cutscene and places the player at (157, -23.02) on the
		// lower floor. It restores SetInitialFading, which Update had turned off before starting
		// this coroutine.
		yield return new WaitForSeconds(0.3f);
		string sMovieToPlay = string.Empty;
		{
			sMovieToPlay = "English/Lvl02_Mid_GrabDocuments.m4v";
		}
		if(sMovieToPlay != string.Empty)
		{
			iPhoneUtils.PlayMovie(sMovieToPlay, Color.black, iPhoneMovieControlMode.CancelOnInput);
		}
		playerT.rigidbody.velocity = Vector3.zero;
		
		player.SetMovementDirection(MOVEDIR.LEFT_DIRECTION);
		player.PlayAnim("Idle_P_");
		player.SetMovementDirection(MOVEDIR.STOP_DIRECTION);
		playerT.position = new Vector3(157, -23.02028f, 0.0f);
		cam.GetComponent<InGameHud>().SetInitialFading = true;
	}

	/// <summary>
	/// Setting HitPoints to zero leaves the actual death handling to CharacterScript.
	/// </summary>
	private void KillZorro()
	{
		player.HitPoints = 0;
	}
}
