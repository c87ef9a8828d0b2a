using UnityEngine;
using Xunit;

public class BossTests : FoeTest
{
	InGameHud theHud;

	// The HUD as the bosses and the level's end reach it (no "Main Camera", so its per-frame play display stays idle).
	InGameHud Hud()
	{
		GameObject go = Make("InGameHudCamera");
		go.active = false;
		InGameHud hud = go.AddComponent<InGameHud>();
		hud.theBossHealth = Make("BossHealth", go.transform).AddComponent<MeshRenderer>().transform;
		hud.theBossHealth.localScale = new Vector3(2, 1, 1);
		hud.theBossHealthOverLay = Make("BossHealthOverLay", go.transform).transform;
		hud.theTitleForPause = Make("Title", go.transform).AddComponent<TextMesh>();
		hud.theLines = Make("Lines", go.transform);
		hud.theFadeBG = Make("Fade", go.transform).AddComponent<MeshRenderer>();
		hud.theWantedPoster = Make("Wanted", go.transform);
		Make("Poster", hud.theWantedPoster.transform);
		Make("BG", hud.theWantedPoster.transform);
		hud.theLifeMeterGUI = hud.theRightHudDisplay = Make("Meter", go.transform);
		Make("Posters", go.transform).AddComponent<TextMesh>();
		hud.thePanelManager = Make("Panels", go.transform).AddComponent<UIPanelManager>();
		hud.thePausePanel = Make("PausePanel", hud.thePanelManager.transform).AddComponent<UIPanel>();
		Make("PauseScroll", hud.thePausePanel.transform);
		hud.thePauseButton = Make("Pause", go.transform).AddComponent<UIButton>();
		hud.theYesButton = Make("Yes", go.transform).AddComponent<UIActionBtn>();
		hud.theNoButton = Make("No", go.transform).AddComponent<UIActionBtn>();
		hud.theExitButton = Make("Exit", go.transform).AddComponent<UIActionBtn>();
		go.active = true;
		return hud;
	}

	// A boss tagged Enemy with its pivot at its feet (its ground rays are 1 long) and its rig as child 0.
	T Boss<T>(string sName, float x, float fHp, System.Action<T> setup, params string[] clips) where T : BossAI
	{
		theHud = Hud();
		Resources.Register("fx/Bloodspray", Make("Blood"));
		GameObject go = Make(sName, null, new Vector3(x, 0.5f, 0));
		go.tag = "Enemy";
		go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(1, 3, 1);
		box.center = Vector3.up;
		Animation anim = Make("Rig", go.transform, go.transform.position).AddComponent<Animation>();
		foreach (string s in clips)
		{
			anim.AddClip(new AnimationClip { length = 0.5f }, s);
		}
		return Add<T>(go, b => { b.fHitpoints = fHp; b.fSightRange = 30; if (setup != null) setup(b); });
	}

	// The player's attack toward the boss once the boss is where bWhen says and the player stands free.
	void Strike(System.Func<bool> bWhen)
	{
		Assert.True(Until(() => bWhen() && thePlayer.MovementState == MOVEMENTSTATE.STILL && !thePlayer.InputIsPaused(), 600));
		Click(true);
	}

	void AssertBar(float fScale, Color color)
	{
		Assert.True(theHud.theBossHealth.gameObject.active && theHud.theBossHealthOverLay.gameObject.active);
		Assert.Equal(fScale, theHud.theBossHealth.localScale.x, 3);
		Assert.Equal(color, theHud.theBossHealth.renderer.material.color);
	}

	// The boss's death ends the level: the post-level screen comes up over the HUD.
	void AssertEndsLevel()
	{
		AssertBar(0, Color.red);
		Assert.True(Until(() => theHud.theTitleForPause.text != "", 250));
		Assert.Equal("Post results \n to Facebook", theHud.theTitleForPause.text);
		Assert.Equal(10, MainGame.GetDataManager.ModifyCurrentScore4Level);
	}

	Bruiser MakeBruiser(float x)
	{
		Bruiser boss = Boss<Bruiser>("Bruiser", x, 2, null, "Attack", "Death", "Idle", "Walk", "Dmg_Front", "Dmg_Back", "SpecialAttack", "GroundSmash", "HeadButt");
		Transform t = boss.transform;
		t.GetChild(0).animation["Attack"].clip = new AnimationClip { length = 1.2f, events = new[] { new AnimationEvent { time = 0.1f, functionName = "PlayRandomAttackSound" } } };
		t.GetChild(0).gameObject.AddComponent<AudioSource>();
		Add<BossAnimSound>(t.GetChild(0).gameObject, a => a.pBoss = t);
		boss.pBlade = Make("Blade", t, t.position);
		Add<BossWeapon>(boss.pBlade, w => w.BigDaddy = t);
		boss.HeadCenter = boss.BloodSpurt = Make("Head", t, t.position + Vector3.up * 2).transform;
		return boss;
	}

	Highwayman MakeHighwayman(float x, float fStopMoveRange)
	{
		Highwayman boss = Boss<Highwayman>("Highwayman", x, 2, b => b.fStopMoveRange = fStopMoveRange, "Attack", "AttackVariation", "Death", "Idle", "Run", "Dmg_Front", "Dmg_Back", "Block", "SpecialAttack", "FrFlipJump");
		boss.tBloodSpurt = boss.transform;
		// his swings send a clip event and an int event to the rig's sounds
		GameObject rig = boss.transform.GetChild(0).gameObject;
		for (int i = 1; i <= 3; i++)
		{
			Resources.Register("AudioClips/Desert Boss/DesertBoss_Attack_" + i, new AudioClip { name = "DesertBoss_Attack_" + i });
		}
		foreach (string s in new[] { "Attack", "AttackVariation" })
		{
			rig.animation[s].clip = new AnimationClip { length = 0.5f, events = new[] {
				new AnimationEvent { time = 0.1f, functionName = "PlaySoundRandPitch", objectReferenceParameter = new AudioClip() },
				new AnimationEvent { time = 0.2f, functionName = "PlayRandomSoundByType", intParameter = (int)BossAI.eSoundType.eSoundType_Attack } } };
		}
		rig.AddComponent<AudioSource>();
		Add<BossAnimSound>(rig, a => a.pBoss = boss.transform);
		return boss;
	}

	[Fact]
	public void J13_GenericBoss_ApproachesHurtsTakesHitsDiesAndEndsTheLevel()
	{
		MakeCamera(new Vector3(0, 2, -20));
		Scene();
		GenericBoss boss = Boss<GenericBoss>("Boss", 12, 2, null, "Attack", "Death", "Idle", "Walk", "Dmg_Front", "Block", "SpecialAttack");
		Frames(1);
		AssertBar(2, Color.green);
		Assert.True(Until(() => thePlayer.HitPoints < 5, 200));
		Assert.InRange(boss.transform.position.x, 0.9f, 3);
		// killed by him (which hides the bar), the player respawns at the start; in his sight, the bar shows again
		thePlayer.HitPoints = 1;
		Assert.True(Until(() => thePlayer.HitPoints <= 0, 300));
		Assert.True(Until(() => thePlayer.HitPoints == 5, 150));
		Frames(1);
		AssertBar(2, Color.green);
		Strike(() => true);
		Assert.Equal(1, boss.fHitpoints);
		AssertBar(1, Color.yellow);
		Assert.True(Until(() => boss.transform.position.x > 6, 100));
		Strike(() => boss.transform.position.x < 4.5f);
		Assert.True(boss.collider.isTrigger);
		AssertEndsLevel();
	}

	[Fact]
	public void J13_Bruiser_ApproachesHurtsTakesHitsDiesAndEndsTheLevel()
	{
		Scene();
		foreach (string s in new[] { "1", "2", "3" })
		{
			Resources.Register("AudioClips/Boss/Boss_Attack_" + s, new AudioClip());
		}
		Bruiser boss = MakeBruiser(12);
		Transform t = boss.transform;
		Animation rig = t.GetChild(0).animation;
		Strike(() => t.position.x < 4);
		Assert.Equal(1, boss.fHitpoints);
		AssertBar(1, Color.yellow);
		// struck again while guarded, he loses nothing and strikes back at double speed
		Frames(25);
		Strike(() => true);
		Assert.Equal(1, boss.fHitpoints);
		Assert.True(rig.IsPlaying("Attack") && rig["Attack"].speed == 2);
		Assert.True(Until(() => thePlayer.HitPoints < 5, 300));
		Assert.True(rig.IsPlaying("Attack"));
		Assert.NotNull(rig.audio.clip);
		// the player backs off; the Bruiser walks after him, open to a blow
		Until(() => !thePlayer.InputIsPaused(), 30);
		Input.SetKey(KeyCode.A, true);
		Frames(60);
		Input.SetKey(KeyCode.A, false);
		Input.SetKey(KeyCode.S, true);
		Frames(1);
		Input.SetKey(KeyCode.S, false);
		Strike(() => t.position.x - thePlayer.transform.position.x < 4.5f);
		Assert.Equal(0, boss.fHitpoints);
		AssertEndsLevel();
	}

	[Fact]
	public void J13_Highwayman_ApproachesHurtsTakesHitsDiesAndEndsTheLevel()
	{
		Scene();
		Highwayman boss = MakeHighwayman(12, 3);
		Assert.True(Until(() => thePlayer.HitPoints < 5, 200));
		Assert.InRange(boss.transform.position.x, 0.9f, 4);
		Frames(25);
		AudioSource sounds = boss.transform.GetChild(0).audio;
		Assert.NotEqual(1, sounds.pitch);
		Assert.StartsWith("DesertBoss_Attack_", sounds.clip.name);
		Assert.InRange(thePlayer.transform.position.x, -6, -3);
		Strike(() => boss.transform.position.x - thePlayer.transform.position.x < 4.5f);
		Assert.Equal(1, boss.fHitpoints);
		AssertBar(1, Color.yellow);
		Assert.True(Until(() => boss.transform.position.x - thePlayer.transform.position.x > 6, 100));
		Strike(() => boss.transform.position.x - thePlayer.transform.position.x < 4.5f);
		AssertEndsLevel();
	}

	// Capistrano at his shooting spot x, with a wall behind it.
	Capistrano MakeCapistrano(float x, float fHp)
	{
		Make("CapistranoDeathLocation", null, new Vector3(x, 0.5f, 0));
		Make("Wall", null, new Vector3(x + 1.1f, 1.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(1, 3, 1);
		GameObject bullet = Make("Bullet");
		bullet.tag = "Bullet";
		bullet.AddComponent<Rigidbody>().useGravity = false;
		bullet.AddComponent<BoxCollider>().isTrigger = true;
		bullet.AddComponent<BulletAttack>();
		Resources.Register("Bullet", bullet);
		Capistrano boss = Boss<Capistrano>("Captain Capistrano", x, fHp, null, "Attack_1_P_", "Attack_2_P_", "AttackSpcl_P_", "Idle_P_", "Strafe_P_", "Death_P_", "Block_P_", "Walk_P_", "Dmge_Fr_P_", "Tired_P_");
		Transform t = boss.transform;
		t.GetChild(0).name = "CaptainCap";
		t.GetChild(0).gameObject.AddComponent<AudioSource>();
		boss.theSword = Make("Sword", t, t.position + Vector3.up);
		boss.theSword.AddComponent<BoxCollider>().size = new Vector3(3, 1, 1);
		boss.theSword.collider.isTrigger = true;
		boss.theSword.AddComponent<CapistranoSword>();
		boss.theBullet = bullet;
		boss.theGunHand = boss.theSword.transform;
		return boss;
	}

	[Fact]
	public void J13_Capistrano_ApproachesHurtsTakesHitsDiesAndEndsTheLevel()
	{
		Scene();
		// his shooting spot is within the player's reach
		Capistrano boss = MakeCapistrano(4.6f, 4);
		Transform t = boss.transform;
		// he shoots from his spot, then comes on with his sword, unhurt by a blow while he advances
		Assert.True(Until(() => thePlayer.HitPoints < 5, 100));
		Assert.True(Until(() => t.position.x < 4, 400));
		Click(true);
		Assert.Equal(4, boss.fHitpoints);
		// a block parries his thrust; then he can be hit, backs off to his spot and is hit there
		Input.SetTouches(new Touch(0, new Vector2(480, 300), TouchPhase.Began));
		Frames(1);
		Input.SetTouches(new Touch(0, new Vector2(480, 300), TouchPhase.Stationary));
		Assert.True(Until(() => t.position.x < 1.5f, 100));
		Frames(5);
		Input.SetTouches(new Touch(0, new Vector2(480, 300), TouchPhase.Ended));
		Frames(1);
		Input.SetTouches();
		Assert.Equal(4, thePlayer.HitPoints);
		Assert.True(Until(() => thePlayer.HitPoints < 4, 50));
		Color[] colors = { Color.green, Color.yellow, new Color(1, 0.549f, 0), Color.red };
		for (int n = 4; n > 0; n--)
		{
			Frames(25);
			Strike(() => n == 4 || t.position.x > 4.6f);
			Assert.Equal(n - 1, boss.fHitpoints);
			AssertBar((n - 1) / 2.0f, colors[4 - n]);
		}
		Assert.True(boss == null);
		AssertEndsLevel();
	}

	[Theory]
	[InlineData(false, DataManager.eDifficulty.eDifficulty_Medium, 10)]
	[InlineData(false, DataManager.eDifficulty.eDifficulty_Hard, 5)]
	[InlineData(true, DataManager.eDifficulty.eDifficulty_Hard, 5)]
	public void Boss_RegainsHealthTenSecondsAfterAHitOrFiveOnHard(bool bBruiser, DataManager.eDifficulty eDifficulty, float fSeconds)
	{
		Scene();
		MainGame.GetDataManager.SetTheDifficulty = eDifficulty;
		BossAI boss = bBruiser ? (BossAI)MakeBruiser(4.5f) : MakeHighwayman(4.5f, 6);
		Frames(5);
		Strike(() => true);
		Assert.Equal(1, boss.fHitpoints);
		float fHit = Time.time;
		Assert.True(Until(() => boss.fHitpoints > 1, 600));
		Assert.InRange(Time.time - fHit, fSeconds - 0.1f, fSeconds + 0.1f);
		Assert.Equal(bBruiser ? 1.5f : 2, boss.fHitpoints);
	}

	// At his spot after a blow he shoots (a blank here), then swings: a player who steps into the swing is cut.
	[Fact]
	public void Capistrano_SwingAfterTheShotCutsAPlayerWhoStepsIn()
	{
		Scene();
		Capistrano boss = MakeCapistrano(2.6f, 3);
		boss.theBullet = Make("Blank");
		Animation rig = boss.transform.GetChild(0).animation;
		Assert.True(Until(() => rig.IsPlaying("Attack_2_P_"), 100));
		thePlayer.RightInput(1);
		Assert.True(Until(() => thePlayer.HitPoints < 5, 20));
		Assert.True(rig.IsPlaying("Attack_2_P_"));
	}

	// A boss that meets the player only some frames later has its speed scaled by the difficulty once.
	[Fact]
	public void Boss_SpeedScaledOnceByDifficultyWhenThePlayerComesLater()
	{
		BootGame().SetTheDifficulty = DataManager.eDifficulty.eDifficulty_Hard;
		MakeGround();
		GenericBoss boss = Boss<GenericBoss>("Boss", 12, 2, null, "Attack", "Death", "Idle", "Walk", "Dmg_Front", "Block", "SpecialAttack");
		Frames(5);
		thePlayer = MakePlayer(Vector3.zero, CLIPS);
		Frames(2);
		Assert.Equal(10f, boss.fMoveSpeed);
	}
}
