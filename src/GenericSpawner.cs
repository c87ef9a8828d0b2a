/*
 * Spawns theObjectToSpawn at this transform once the tagged player comes within distance, then
 * destroys its own object so the spawn happens only once. The player lookup is retried every frame
 * until it succeeds, and a missing player only logs a warning.
 */
using UnityEngine;

public class GenericSpawner : MonoBehaviour 
{
	private GameObject thePlayer;
	public GameObject theObjectToSpawn;
	public float distance = 1f;
	
	private void Init()
	{
		thePlayer = GameObject.FindGameObjectWithTag("Player");
		if(null == thePlayer)
		{
			Debug.LogWarning("No Player???");	
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(!thePlayer)
		{
			Init();
		}
		
		if(IsWithinDistance())
		{
			Instantiate(theObjectToSpawn, transform.position, transform.rotation);
			
			Destroy(this.gameObject);
		}
	}
	
	private bool IsWithinDistance()
	{
		if(thePlayer && Vector3.Distance(transform.position, thePlayer.transform.position) < distance)
		{
			return true;
		}
		return false;
	}
}
