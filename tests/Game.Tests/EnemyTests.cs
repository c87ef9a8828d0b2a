using UnityEngine;
using Xunit;

// Scenes for the enemies: the ground, the player standing at x = 0 and the game's managers.
public abstract class FoeTest : GameTest
{
	protected static readonly string[] CLIPS = { "Idle_P_", "Run_P_", "Roll_P_", "Dmge_Fr_P_", "Dmge_Bk_P_", "Dmge_KO_Fr_P_", "Atk_Stnd_Swd_M", "H_Sprint_P_" };
	protected AIScript thePlayer;

	protected void Scene(float fGround = 400)
	{
		BootGame(0);
		MakeGround(fGround);
		thePlayer = MakePlayer(Vector3.zero, CLIPS);
		Frames(1);
	}

	protected static AIScript Henchman(float x, AISTATE eState)
	{
		GameObject go = Make("Henchman", null, new Vector3(x, 1.5f, 0));
		go.active = false;
		go.tag = "Enemy";
		go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		go.AddComponent<BoxCollider>().size = new Vector3(1, 3, 1);
		AIScript ai = go.AddComponent<AIScript>();
		ai.AIType = AITYPE.AITYPE_AWESOMEFOLLOWER;
		ai.AIState = eState;
		ai.groundCheck = 1 << 8;
		ai.StartHitPoints = 2;
		Animation anim = Make("Puppet", go.transform, go.transform.position).AddComponent<Animation>();
		foreach (string s in CLIPS)
		{
			anim.AddClip(new AnimationClip { length = 0.5f }, s);
		}
		go.active = true;
		return ai;
	}

	// A click on the right or left third of the screen: the player's attack toward that side.
	protected static void Click(bool bRight)
	{
		Input.SetMousePosition(new Vector3(bRight ? 800 : 100, 100, 0));
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}
}

public class EnemyTests : FoeTest
{
	static readonly string[] SNAKE_CLIPS = { "Idle", "Attack_01", "Attack_02", "VenomSpit", "Death" };

	static AIBat Bat(float x, float y)
	{
		GameObject go = Make("Bat", null, new Vector3(x, y, 0));
		go.tag = "Enemy";
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<AudioSource>();
		for (int i = 0; i < 4; i++)
		{
			Make("Wing", go.transform, go.transform.position).AddComponent<MeshRenderer>();
		}
		return Add<AIBat>(go, b => b.DEATHSOUND = new AudioClip());
	}

	static AISnake Snake(float x)
	{
		GameObject spit = Make("Spit");
		spit.AddComponent<Rigidbody>();
		spit.AddComponent<BoxCollider>().isTrigger = true;
		spit.AddComponent<AISpit>();
		Resources.Register("Snake/Spit", spit);
		GameObject go = Make("Snake", null, new Vector3(x, 0.5f, 0));
		go.tag = "Enemy";
		go.AddComponent<BoxCollider>();
		Animation anim = Make("Puppet", go.transform, go.transform.position).AddComponent<Animation>();
		foreach (string s in SNAKE_CLIPS)
		{
			anim.AddClip(new AnimationClip { length = 1 }, s);
		}
		return Add<AISnake>(go, s => { s.fHealth = 1; s.fDistanceAttackState = 8; s.fDistanceAgitatedState = 12; });
	}

	[Fact]
	public void J11_Henchmen_PatrolSeesThePlayerAndHurtsIt()
	{
		Scene();
		AIScript man = Henchman(8, AISTATE.PATROLING);
		Frames(60);
		Assert.Equal("Atk_Stnd_Swd_M", man.Anim_CurrentAnim);
		Assert.Equal(4, thePlayer.HitPoints);
		Assert.Equal("Dmge_Fr_P_", thePlayer.Anim_CurrentAnim);
	}

	[Fact]
	public void J12_Creatures_BatAndSnakeHurtThePlayerAndDie()
	{
		Scene();
		AIBat bat = Bat(10, 1.5f);
		Assert.True(Until(() => bat.transform.position.x < -1 && !thePlayer.InputIsPaused(), 400));
		Assert.Equal(4, thePlayer.HitPoints);
		Click(false);
		Frames(50);
		Assert.True(bat == null);
		AISnake snake = Snake(-4);
		Frames(30);
		Assert.Equal(3, thePlayer.HitPoints);
		Frames(30);
		Click(false);
		Assert.True(snake.transform.GetChild(0).animation.IsPlaying("Death"));
		Assert.Equal(2, MainGame.GetDataManager.GrabAchievement.SetEnemyKillCount);
	}

	[Theory]
	[InlineData(AISTATE.GUARDING, 6)]
	[InlineData(AISTATE.GUARDING, -6)]
	[InlineData(AISTATE.FOLLOWING, 6)]
	[InlineData(AISTATE.FOLLOWING, -6)]
	[InlineData(AISTATE.PATROLING, -6)]
	public void Henchman_EachStateGoesForThePlayerOnEitherSide(AISTATE eState, float x)
	{
		Scene();
		Henchman(x, eState);
		Frames(60);
		Assert.Equal(4, thePlayer.HitPoints);
	}

	[Fact]
	public void Henchman_PatrolsItsRangeWhileThePlayerIsOutOfSight()
	{
		Scene();
		AIScript man = Henchman(30, AISTATE.PATROLING);
		man.PatrolRange = 10;
		float fMin = 30, fMax = 30;
		for (int i = 0; i < 300; i++)
		{
			Frames(1);
			fMin = System.Math.Min(fMin, man.transform.position.x);
			fMax = System.Math.Max(fMax, man.transform.position.x);
		}
		Assert.InRange(fMin, 24.7f, 25);
		Assert.InRange(fMax, 35, 35.3f);
		Assert.Equal(AIScript.AISUBSTATE.DEFAULTSTATE, man.AISubState);
	}

	[Fact]
	public void Henchman_WaitsAtAnEdgeThenReturnsToBase()
	{
		Scene(40);
		GameObject ledge = Make("Ledge", null, new Vector3(40, -1, 0));
		ledge.layer = 8;
		ledge.AddComponent<BoxCollider>().size = new Vector3(20, 2, 20);
		AIScript man = Henchman(45, AISTATE.PATROLING);
		man.PatrolRange = 40;
		Frames(150);
		float x = man.transform.position.x;
		Assert.InRange(x, 30, 31);
		Frames(150);
		Assert.Equal(x, man.transform.position.x);
		Assert.Equal(MOVEDIR.STOP_DIRECTION, man.MoveDirection);
		Frames(50);
		Assert.Equal(AIScript.AISUBSTATE.RETURNINGTOBASE, man.AISubState);
		Assert.Equal(MOVEDIR.RIGHT_DIRECTION, man.MoveDirection);
		Assert.True(Until(() => man.AISubState == AIScript.AISUBSTATE.DEFAULTSTATE, 150));
		Assert.InRange(man.transform.position.x, 44, 46);
	}

	[Fact]
	public void Spawner_ReusesOnlyDeadPoolMembersNearThePlayer()
	{
		Scene();
		AIScript[] pool = { Henchman(-30, AISTATE.WAITING), Henchman(-40, AISTATE.WAITING), Henchman(-50, AISTATE.WAITING) };
		AIScript far = Henchman(60, AISTATE.WAITING);
		Frames(1);
		pool[0].TakeDamage(2);
		pool[1].TakeDamage(2);
		far.TakeDamage(2);
		Add<AISpawnerScript>(Make("Spawner", null, new Vector3(5, 1.5f, 0)), s => s.EnemyPool = pool);
		Add<AISpawnerScript>(Make("Spawner", null, new Vector3(20, 1.5f, 0)), s => s.EnemyPool = new[] { far, far, far });
		Frames(210);
		Assert.True(pool[0].bIsAlive);
		Assert.Equal(2, pool[0].HitPoints);
		Assert.Equal(AISTATE.WAITING, pool[0].AIState);
		Assert.Equal(5, pool[0].transform.position.x, 1);
		Assert.Contains(pool[0].transform, thePlayer.GetEnemyList());
		Assert.False(pool[1].bIsAlive);
		Frames(210);
		Assert.True(pool[1].bIsAlive);
		Assert.Equal(-50, pool[2].transform.position.x, 1);
		Assert.False(far.bIsAlive);
	}

	[Fact]
	public void Bat_FliesStraightFarOffOnASineWaveNearAndIsRemovedPastFifty()
	{
		Scene();
		AIBat bat = Bat(40, 5);
		Vector3 v = bat.transform.position;
		for (Frames(1); bat && v.x > -51; Frames(1))
		{
			bool bNear = Vector3.Distance(v, thePlayer.transform.position) < 30;
			Assert.True(bat.transform.position.x < v.x);
			Assert.Equal(bNear ? Mathf.Sin(bat.transform.position.x) + 5 : v.y, bat.transform.position.y, 4);
			v = bat.transform.position;
		}
		Assert.True(bat == null);
		Assert.InRange(v.x, -50.5f, -49);
		Assert.Equal(5, thePlayer.HitPoints);
	}

	[Fact]
	public void Bat_HurtsThePlayerOnlyOnceThoughCrossedTwice()
	{
		Scene();
		AIBat bat = Bat(6, 1.5f);
		Input.SetKey(KeyCode.D, true);
		Assert.True(Until(() => thePlayer.transform.position.x > bat.transform.position.x + 2, 200));
		Input.SetKey(KeyCode.D, false);
		Assert.Equal(4, thePlayer.HitPoints);
		Until(() => !thePlayer.InputIsPaused(), 30);
		Input.SetKey(KeyCode.A, true);
		// the bat flies left at up to 5.9 units a second, so the player gains on it slowly
		Assert.True(Until(() => thePlayer.transform.position.x < bat.transform.position.x - 2, 400));
		Assert.Equal(4, thePlayer.HitPoints);
	}

	// Before a player exists the bat waits where it is; once one comes it flies.
	[Fact]
	public void Bat_WaitsWithoutErrorsUntilThereIsAPlayer()
	{
		AIBat bat = Bat(6, 1.5f);
		Assert.DoesNotContain("Error", Logged(() => Frames(10)));
		Assert.Equal(6f, bat.transform.position.x);
		MakePlayer(Vector3.zero, CLIPS);
		Frames(10);
		Assert.True(bat.transform.position.x < 6f);
	}

	[Theory]
	[InlineData(14, null)]
	[InlineData(10, "Idle")]
	[InlineData(6, "VenomSpit")]
	[InlineData(1.5f, "Attack_0")]
	public void Snake_RattlesSpitsOrBitesByDistance(float fDist, string sAnim)
	{
		Scene();
		Animation anim = Snake(-fDist).transform.GetChild(0).animation;
		Frames(2);
		string sPlaying = System.Array.Find(SNAKE_CLIPS, anim.IsPlaying);
		Assert.Equal(sAnim, sPlaying == null ? null : sPlaying.TrimEnd('1', '2'));
		Assert.Equal(sAnim == "VenomSpit", Object.FindObjectOfType(typeof(AISpit)) != null);
		Assert.Equal(sAnim == "Attack_0" ? 4 : 5, thePlayer.HitPoints);
	}
}
