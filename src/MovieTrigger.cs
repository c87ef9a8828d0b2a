using UnityEngine;

public class MovieTrigger : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider thePlayer)
	{
		AIScript player = thePlayer.GetComponent<AIScript>();
		if(player)
		{
			player.SetMovementDirection(MOVEDIR.STOP_DIRECTION);
			player.PlayAnim("Idle_P_");
			{
				iPhoneUtils.PlayMovie("English/Lvl05_End_FinalBoss.m4v", Color.black, iPhoneMovieControlMode.CancelOnInput);
			}
			Destroy(this.gameObject);
		}
	}
}
