/*
 * Spawns pooled enemies at this spawner's position when the player, found by the "Player" tag in
 * Start, is within 7 units horizontally. Update adds frame time until the spawn interval has
 * passed. It then resets the timer and revives the first dead enemy among pool slots 0, 1 and 2.
 * That enemy gets follower AI, the starting state, the player as its target, the configured tag
 * and full hit points. While the player stays far away the timer stays full, so a spawn happens on
 * the first frame the player comes close.
 */
using UnityEngine;

public class AISpawnerScript : MonoBehaviour
{
	public CharacterScript ThePlayer;
	float fLastSpawned;
	public float fRespawnTime = 3.0f;
	/// <summary>
	/// Seconds that must build up in fLastSpawned before a spawn can happen; at 4, spawns come at
	/// most once every 4 seconds.
	/// </summary>
	float fSpawnTime = 4.0f;
	public CharacterScript[] EnemyPool = new CharacterScript[10];
	public AISTATE StartingState = AISTATE.WAITING;
	public string TagName = "Enemy";
	
	void Start()
	{
		GameObject go = GameObject.FindWithTag("Player");
		Debug.Log(go);
		if (go)
		{
			ThePlayer = (CharacterScript) go.GetComponent("CharacterScript"); 
			Debug.Log("" + ThePlayer.tag);
		}
	}
	void Update()
	{
		if (fLastSpawned < fSpawnTime)
		{
			fLastSpawned += Time.deltaTime;
		}
		else if (GetDistance() < 7.0f)
		{
			fLastSpawned = 0;
			GetNextCharacter();
		}
	}
	/// <summary>
	/// Gives horizontal distance only: the absolute difference of x positions, so height and depth
	/// are ignored. For example, player x 3 and spawner x 8 give 5, which is inside the 7 range.
	/// With no player it returns 0.
	/// </summary>
	float GetDistance()
	{
		if (ThePlayer == null)
		{
			Debug.Log("Dana Look at this!!!!  The player is null");
			return 0.0f;
		}

		float fDistance = ThePlayer.transform.position.x - transform.position.x;
		
		if (fDistance < 0.0f)
		{
			fDistance = -fDistance;
		}

		return fDistance;
	}

	
	/// <summary>
	/// Tests slots 0, 1 and 2 in order and revives only the first one that is not alive. If all
	/// three are alive, nothing spawns this cycle even though the timer was reset.
	/// </summary>
	void GetNextCharacter()
	{
		if (!EnemyPool[0].bIsAlive)
		{
			EnemyPool[0].bIsAlive = true;
			EnemyPool[0].AIType = AITYPE.AITYPE_AWESOMEFOLLOWER;
			EnemyPool[0].ThePlayer = ThePlayer;
			EnemyPool[0].AIState = StartingState;
			EnemyPool[0].transform.position = transform.position;
			EnemyPool[0].AITarget = ThePlayer.gameObject;
			EnemyPool[0].tag = TagName;
			EnemyPool[0].HitPoints = EnemyPool[0].StartHitPoints;
		}
		else if (!EnemyPool[1].bIsAlive)
		{
			EnemyPool[1].bIsAlive = true;
			EnemyPool[1].AIType = AITYPE.AITYPE_AWESOMEFOLLOWER;
			EnemyPool[1].ThePlayer = ThePlayer;
			EnemyPool[1].AIState = StartingState;
			EnemyPool[1].transform.position = transform.position;
			EnemyPool[1].AITarget = ThePlayer.gameObject;
			EnemyPool[1].tag = TagName;
			EnemyPool[1].HitPoints = EnemyPool[1].StartHitPoints;
		}
		else if (!EnemyPool[2].bIsAlive)
		{
			EnemyPool[2].bIsAlive = true;
			EnemyPool[2].AIType = AITYPE.AITYPE_AWESOMEFOLLOWER;
			EnemyPool[2].ThePlayer = ThePlayer;
			EnemyPool[2].AIState = StartingState;
			EnemyPool[2].AITarget = ThePlayer.gameObject;
			EnemyPool[2].tag = TagName;
			EnemyPool[2].transform.position = transform.position;
			EnemyPool[2].HitPoints = EnemyPool[2].StartHitPoints;
		}
	}
}
