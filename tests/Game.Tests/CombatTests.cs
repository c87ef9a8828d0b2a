using UnityEngine;
using Xunit;

// The player (with the game's managers) against waiting henchmen; a tap on the right third attacks right.
public class CombatTests : PlayerScene
{
	static readonly Vector2 RIGHT = new Vector2(800, 300), LEFT = new Vector2(100, 300);

	static AIScript Henchman(float x, float y = 1.5f, float fHitPoints = 2)
	{
		GameObject go = Make("Henchman", null, new Vector3(x, y, 0));
		go.active = false;
		go.tag = "Enemy";
		go.AddComponent<Rigidbody>().isKinematic = y > 1.5f;
		go.AddComponent<BoxCollider>().size = new Vector3(1, 3, 1);
		AIScript ai = go.AddComponent<AIScript>();
		ai.AIType = AITYPE.AITYPE_AWESOMEFOLLOWER;
		ai.AIState = AISTATE.WAITING;
		ai.groundCheck = 1 << 8;
		ai.StartHitPoints = fHitPoints;
		Animation anim = Make("Puppet", go.transform, go.transform.position).AddComponent<Animation>();
		foreach (string s in CLIPS)
		{
			anim.AddClip(new AnimationClip { length = 0.5f }, s);
		}
		go.active = true;
		return ai;
	}

	[Fact]
	public void J10_Combat_TapHitsNearestEnemyOnThatSide_WithBloodAndCombo()
	{
		AIScript p = Scene(true);
		Resources.Register("fx/Bloodspray", new GameObject("Bloodspray"));
		AIScript left = Henchman(-2), near = Henchman(3), far = Henchman(4.5f);
		Frames(2);
		Tap(RIGHT);
		Assert.Equal(1, near.HitPoints);
		Assert.Equal(2, far.HitPoints);
		Assert.Equal(2, left.HitPoints);
		Assert.Equal("Atk_Stnd_Swd_M", p.Anim_CurrentAnim);
		Assert.Equal(1, p.GetComboCount());
		Assert.Equal(near.transform.position + Vector3.up, GameObject.Find("Bloodspray(Clone)").transform.position);
	}

	[Fact]
	public void AttackScript_TargetChoice_SkipsOtherLevelsAndTheDead_TurnsToTheTappedSide()
	{
		AIScript p = Scene(true);
		AIScript high = Henchman(2, 5.5f), a = Henchman(4), b = Henchman(-3);
		Frames(2);
		Tap(RIGHT);
		Assert.Equal(1, a.HitPoints);
		Frames(30);
		Tap(RIGHT);
		Assert.Equal(AISTATE.DYING, a.AIState);
		Frames(30);
		Tap(RIGHT);
		Assert.Equal(2, high.HitPoints);
		Assert.Equal(2, b.HitPoints);
		Frames(30);
		Tap(LEFT);
		Assert.Equal(MOVEDIR.LEFT_DIRECTION, p.facingDirection);
		Assert.Equal(1, b.HitPoints);
	}

	// Sword within 5, nothing between 5 and 7, knife (one ammo) between 7 and 10, sword swing when no ammo or farther.
	[Theory]
	[InlineData(3, 1, "Atk_Stnd_Swd_M", 1, 1)]
	[InlineData(6, 1, "Atk_Stnd_Swd_M", 2, 1)]
	[InlineData(8.5f, 1, "Atk_Stnd_Knf_M_P_", 2, 0)]
	[InlineData(8.5f, 0, "Atk_Stnd_Swd_M", 2, 0)]
	[InlineData(12, 1, "Atk_Stnd_Swd_M", 2, 1)]
	public void AttackScript_SwordOrKnifeByDistanceAndAmmo(float x, int nAmmo, string sAnim, float fHitPoints, int nAmmoLeft)
	{
		AIScript p = Scene(true);
		MainGame.GetDataManager.ModifyCurrentAmmo4Player = nAmmo;
		AIScript h = Henchman(x);
		Frames(2);
		Tap(RIGHT);
		Assert.Equal(sAnim, p.Anim_CurrentAnim);
		Assert.Equal(fHitPoints, h.HitPoints);
		Assert.Equal(nAmmoLeft, MainGame.GetDataManager.ModifyCurrentAmmo4Player);
	}

	[Fact]
	public void Combat_CombosCountWithinTheirTime_ScoreWhenTheyEnd()
	{
		AIScript p = Scene(true);
		Henchman(3, 1.5f, 9);
		Frames(2);
		Tap(RIGHT);
		Frames(30);
		Tap(RIGHT);
		Assert.Equal(2, p.GetComboCount());
		Frames(105);
		Assert.Equal(0, p.GetComboCount());
		Assert.Equal(20, MainGame.GetDataManager.ModifyCurrentScore4Level);
		Tap(RIGHT);
		Frames(110);
		Assert.Equal(0, p.GetComboCount());
		Assert.Equal(20, MainGame.GetDataManager.ModifyCurrentScore4Level);
	}

	[Fact]
	public void Henchman_TakeDamage_DiesOnce_CountsTheKill_LeavesTheListButNotTheScene()
	{
		AIScript p = Scene(true);
		AIScript h = Henchman(3);
		Frames(2);
		h.TakeDamage(1);
		Assert.Equal("Dmge_Fr_P_", h.Anim_CurrentAnim);
		Assert.Contains(h.transform, p.GetEnemyList());
		h.TakeDamage(1);
		h.TakeDamage(1);
		Assert.False(h.bIsAlive);
		Assert.Equal(AISTATE.DYING, h.AIState);
		Assert.Equal("Dmge_KO_Fr_P_", h.Anim_CurrentAnim);
		Assert.Equal(1, MainGame.GetDataManager.GrabAchievement.SetEnemyKillCount);
		Assert.Empty(p.GetEnemyList());
		Frames(100);
		Assert.NotNull(GameObject.Find("Henchman"));
	}

	[Fact]
	public void Knife_ThrownByTheAttackAnimEvent_HurtsTheEnemy_StartsACombo_PlaysItsSound()
	{
		AIScript p = Scene(true);
		MainGame.GetDataManager.ModifyCurrentAmmo4Player = 1;
		foreach (string s in p.Z_KNF_SNDS)
		{
			Resources.Register("AudioClips/Zorro_Atk/" + s, new AudioClip());
		}
		GameObject knife = Make("Knife");
		knife.active = false;
		knife.AddComponent<Rigidbody>();
		Add<BoxCollider>(knife, b => b.isTrigger = true);
		knife.AddComponent<AISpit>();
		Resources.Register("Snake/Knife", knife);
		knife.active = true;
		AnimationClip clip = new AnimationClip { length = 0.5f };
		clip.events = new AnimationEvent[] { new AnimationEvent { time = 0.1f, functionName = "KnifeSon" } };
		p.GetComponentsInChildren<Animation>()[0].AddClip(clip, "Atk_Stnd_Knf_M_P_");
		AIScript h = Henchman(8.5f);
		Frames(2);
		Tap(RIGHT);
		Frames(20);
		Assert.Equal(1, h.HitPoints);
		Assert.Null(GameObject.Find("Knife(Clone)"));
		Assert.Equal(1, p.GetComboCount());
		Assert.Same(Resources.Load("AudioClips/Zorro_Atk/" + p.sLastKnfSnd), p.audio.clip);
	}
}
