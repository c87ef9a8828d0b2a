/*
 * Spawns the Zorro prefab at the spawner's position when no Player-tagged object exists at Start,
 * naming it and setting its movement direction.
 */
using UnityEngine;

public class ZorroSpawner : MonoBehaviour {
	public GameObject Zorro;
	public MOVEDIR initialDirection = MOVEDIR.RIGHT_DIRECTION;
	private GameObject player;
	private CharacterScript pPlayerCharScript;



	// Use this for initialization
	void Awake () {
	

	}

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
	
		if( null == player)
		{
			player = (GameObject)Instantiate(Zorro, transform.position, Quaternion.identity);
			player.name = "Zorro Player";
			pPlayerCharScript = player.GetComponent<CharacterScript>();
			pPlayerCharScript.SetMovementDirection( initialDirection);
			// initialDirection is passed first and STOP_DIRECTION last, so the stop is the final
			// direction set.
			pPlayerCharScript.SetMovementDirection( MOVEDIR.STOP_DIRECTION);
		}
	}

	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate()
	{
	}

}
