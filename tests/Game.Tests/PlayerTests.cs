/*
 * Tests drive one player scene through direct input calls such as RightInput and TapInput, or
 * through simulated touches, mouse and keys, then check position, clip name, movement state and
 * hit points after counted frames. PlayerScene builds that scene, optionally with a MainGame
 * object, and Box adds colliders on the climbable layer. The frame counts carry the timing: each
 * wait is long enough for a run, jump, pause or respawn to finish. TouchControl is tested on its
 * own through Step, which advances a frame and then asks it to classify. The last test builds a
 * sprite character with no AIScript.
 */
using UnityEngine;
using Xunit;

// The player's scene: camera, HUD camera (looked up on a respawn), floor, the player at x = 0 with its
// clips and testControl's thresholds set as a level sets them; climbable things sit on layer 9.
public abstract class PlayerScene : GameTest
{
	protected static readonly string[] CLIPS = { "Idle_P_", "Run_P_", "Roll_P_", "Stnd_S_Jump_St_P_", "Jump_Loop_Down_P_", "Atk_Block_St", "Atk_Block_End", "Dmge_Fr_P_", "Dmge_Bk_P_", "Dmge_KO_Fr_P_", "Atk_Stnd_Swd_M", "Run_DblObjVal_St", "Climb_Profile_Up_P_", "Climb_Profile_Down_P_", "Swng_Atch_P_" };
	protected static readonly Vector2 MID = new Vector2(480, 320);

	protected static AIScript Scene(bool bManagers = false)
	{
		if (bManagers)
		{
			Make("MainGame").AddComponent<MainGame>();
		}
		MakeCamera(new Vector3(0, 0, -10));
		Make("InGameHudCamera");
		MakeGround();
		AIScript p = MakePlayer(Vector3.zero, CLIPS);
		// As a mask, this is layer 9, the layer Box uses by default. Default boxes are therefore
		// climbable, and a box on layer 8 is not.
		p.climbable = 1 << 9;
		testControl tc = p.transform.FindChild("Touch Control").GetComponent<testControl>();
		// The thresholds are in screen pixels and the hold time is in seconds. In the
		// classification rows below, 170 pixels and a 212-pixel diagonal come out long, 120 and
		// 130 come out short, and 60 is a plain touch.
		tc.reqShortSwipeDistance = 100;
		tc.reqLongSwipeDistance = 200;
		tc.timeToHold = 0.3f;
		Frames(2);
		return p;
	}

	protected static GameObject Box(float x, float y, float w, float h, int layer = 9)
	{
		GameObject b = Make("Box", null, new Vector3(x, y, 0));
		b.layer = layer;
		Add<BoxCollider>(b, c => c.size = new Vector3(w, h, 20));
		return b;
	}

	protected static float X(Component c)
	{
		return c.transform.position.x;
	}
}

public class PlayerTests : PlayerScene
{
	[Fact]
	public void J08_PlayerInput_SwipeTapHoldClickAndKeysDriveThePlayer()
	{
		AIScript p = Scene();
		// A 170-pixel swipe right counts as long and starts the run; the tap that follows stops
		// it.
		Swipe(MID, MID + new Vector2(170, 0));
		Frames(10);
		Assert.Equal(MOVEDIR.RIGHT_DIRECTION, p.MoveDirection);
		Assert.True(X(p) > 1.0f);
		Tap(MID);
		Assert.Equal(MOVEDIR.STOP_DIRECTION, p.MoveDirection);

		// Twenty still frames after Began pass the 0.3 s hold and give the block-start clip, and
		// the release gives block-end.
		Input.SetTouches(new Touch(0, MID, TouchPhase.Began));
		Engine.Frame();
		Input.SetTouches(new Touch(0, MID, TouchPhase.Stationary));
		Frames(20);
		Assert.Equal("Atk_Block_St", p.Anim_CurrentAnim);
		Input.SetTouches(new Touch(0, MID, TouchPhase.Ended));
		Engine.Frame();
		Input.SetTouches();
		Assert.Equal("Atk_Block_End", p.Anim_CurrentAnim);
		Frames(30);

		// A click at x = 900, right of the 480 middle, gives the sword attack.
		Input.SetMousePosition(new Vector3(900, 300, 0));
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Assert.Equal("Atk_Stnd_Swd_M", p.Anim_CurrentAnim);

		float x = X(p);
		// Each key is held for a single frame: A turns the run left and W jumps, and both are
		// checked after 10 frames.
		Input.SetKey(KeyCode.A, true);
		Engine.Frame();
		Input.SetKey(KeyCode.A, false);
		Input.SetKey(KeyCode.W, true);
		Engine.Frame();
		Input.SetKey(KeyCode.W, false);
		Frames(10);
		Assert.Equal(MOVEDIR.LEFT_DIRECTION, p.MoveDirection);
		Assert.True(X(p) < x - 1.0f && p.transform.position.y > 3.0f);
	}

	[Fact]
	public void J09_PlayerCharacter_RunsStopsJumpsRollsAndCountsTime()
	{
		AIScript p = Scene();
		p.RightInput(1);
		Frames(25);
		// Twenty-five frames of running put the player about 4 units right.
		Assert.InRange(X(p), 3.5f, 4.5f);
		Assert.Equal(MOVEMENTSTATE.NORMAL, p.MovementState);
		Assert.Equal("Run_P_", p.Anim_CurrentAnim);

		p.TapInput(1);
		Frames(10);
		// Ten frames let the stop finish, and the x recorded then must not change over ten more.
		float x = X(p);
		Frames(10);
		Assert.Equal(x, X(p));
		Assert.Equal(MOVEMENTSTATE.STILL, p.MovementState);
		Assert.Equal("Idle_P_", p.Anim_CurrentAnim);

		// A jump with no sideways input lands back at the same x, and MovementState reads WALK
		// while airborne.
		p.UpInput(1);
		Frames(30);
		Assert.True(p.transform.position.y > 6.0f && !p.bIsOnGround);
		Assert.Equal(MOVEMENTSTATE.WALK, p.MovementState);
		Frames(150);
		Assert.True(p.bIsOnGround);
		Assert.Equal(x, X(p));

		// The roll carries the player 3.5 to 4.5 units left, turns it to face left and ends with
		// it standing still.
		p.DownLeftInput(1);
		Frames(5);
		Assert.Equal("Roll_P_", p.Anim_CurrentAnim);
		Frames(40);
		Assert.InRange(X(p), x - 4.5f, x - 3.5f);
		Assert.Equal(MOVEMENTSTATE.STILL, p.MovementState);
		Assert.Equal(MOVEDIR.LEFT_DIRECTION, p.facingDirection);
		Assert.Equal(Time.time, p.GrabfCurrentTime, 3);
	}

	// A short touch released on the left attacks to the left though another finger rests on the right.
	[Fact]
	public void TestControl_ShortTouchAttacksTowardItsOwnSide()
	{
		AIScript p = Scene();
		Frames(30);
		// Finger 0 rests at x = 900 throughout, and only finger 1 at x = 100 begins and ends, so
		// its side alone decides the facing.
		Touch rest = new Touch(0, new Vector2(900, 300), TouchPhase.Stationary);
		Input.SetTouches(rest, new Touch(1, new Vector2(100, 300), TouchPhase.Began));
		Engine.Frame();
		Input.SetTouches(rest, new Touch(1, new Vector2(100, 300), TouchPhase.Ended));
		Engine.Frame();
		Input.SetTouches();
		Assert.Equal(MOVEDIR.LEFT_DIRECTION, p.facingDirection);
		Assert.Equal("Atk_Stnd_Swd_M", p.Anim_CurrentAnim);
	}

	[Theory]
	[InlineData(170, 0, eTouchZone.RIGHT, eSwipeLength.LONG_SWIPE)]
	[InlineData(120, 0, eTouchZone.RIGHT, eSwipeLength.SHORT_SWIPE)]
	[InlineData(0, 130, eTouchZone.UP, eSwipeLength.SHORT_SWIPE)]
	[InlineData(-150, -150, eTouchZone.DOWN_LEFT, eSwipeLength.LONG_SWIPE)]
	[InlineData(60, 0, eTouchZone.NONE, eSwipeLength.TOUCH)]
	public void TestControl_SwipeClassifiedByNearestTargetPoint(float dx, float dy, eTouchZone eZone, eSwipeLength eLength)
	{
		AIScript p = Scene();
		testControl tc = p.GetComponentsInChildren<testControl>()[0];
		Swipe(MID, MID + new Vector2(dx, dy));
		Assert.Equal(eZone, tc.whatZone);
		Assert.Equal(eLength, tc.swipeLength);
	}

	// Each row: start x, end offset, expected zone, length and region.
	[Theory]
	[InlineData(480, 250, 0, eTouchZone.RIGHT, eSwipeLength.LONG_SWIPE, eTapRegion.eTapRegion_None)]
	[InlineData(480, 0, 150, eTouchZone.UP, eSwipeLength.SHORT_SWIPE, eTapRegion.eTapRegion_None)]
	[InlineData(480, -80, -80, eTouchZone.DOWN_LEFT, eSwipeLength.SHORT_SWIPE, eTapRegion.eTapRegion_None)]
	[InlineData(336, 60, 0, eTouchZone.NONE, eSwipeLength.TOUCH, eTapRegion.eTapRegion_Center)]
	[InlineData(336, 0, 0, eTouchZone.NONE, eSwipeLength.TOUCH, eTapRegion.eTapRegion_SideLeft)]
	[InlineData(624, 0, 0, eTouchZone.NONE, eSwipeLength.TOUCH, eTapRegion.eTapRegion_SideRight)]
	public void TouchControl_SwipeZonesAndTapRegions(float x, float dx, float dy, eTouchZone eZone, eSwipeLength eLength, eTapRegion eRegion)
	{
		// The thresholds match testControl above (100 and 200 pixels), with a longer 0.5 s hold.
		TouchControl tc = new TouchControl(100, 200, 0.5f);
		Vector2 start = new Vector2(x, 300);
		// Each row presses, moves by the offset and releases at the moved point. A still touch at
		// 336 is the left side, one moved 60 to 396 is the centre, and one at 624 is the right
		// side.
		Step(tc, new Touch(0, start, TouchPhase.Began));
		Step(tc, new Touch(0, start + new Vector2(dx, dy), TouchPhase.Moved));
		Step(tc, new Touch(0, start + new Vector2(dx, dy), TouchPhase.Ended));
		Assert.Equal(eZone, tc.GetTouchZone);
		Assert.Equal(eLength, tc.GetSwipeLength);
		Assert.Equal(eRegion, tc.GetTapRegion);
		// An empty step clears the result, so a classification lasts for one update only.
		Step(tc);
		Assert.Equal(eSwipeLength.NONE, tc.GetSwipeLength);
	}

	[Fact]
	public void TouchControl_HoldCountsRealTimeOnlyWhileStill()
	{
		TouchControl tc = new TouchControl(100, 200, 0.5f);
		// With time scale 0 game time stands still, so the hold that completes below is timed on
		// unscaled time.
		Time.timeScale = 0;
		Step(tc, new Touch(0, new Vector2(100, 300), TouchPhase.Began));
		// One Began plus 24 Stationary steps fall short of the 0.5 s hold, and two more steps pass
		// it.
		for (int i = 0; i < 24; i++)
		{
			Step(tc, new Touch(0, new Vector2(100, 300), TouchPhase.Stationary));
			Assert.Equal(eSwipeLength.NONE, tc.GetSwipeLength);
		}
		Step(tc, new Touch(0, new Vector2(100, 300), TouchPhase.Stationary));
		Step(tc, new Touch(0, new Vector2(100, 300), TouchPhase.Stationary));
		Assert.Equal(eSwipeLength.HOLD, tc.GetSwipeLength);
		Assert.Equal(eTapRegion.eTapRegion_SideLeft, tc.GetTapRegion);
		Step(tc, new Touch(0, new Vector2(100, 300), TouchPhase.Ended));
		// A new touch restarts the hold count, so its first still frame reads NONE again.
		Step(tc, new Touch(0, new Vector2(500, 300), TouchPhase.Began));
		Step(tc, new Touch(0, new Vector2(500, 300), TouchPhase.Stationary));
		Assert.Equal(eSwipeLength.NONE, tc.GetSwipeLength);
	}

	static void Step(TouchControl tc, params Touch[] touches)
	{
		Input.SetTouches(touches);
		Engine.Frame();
		// UpdateSwipeState runs after the frame so it reads that frame's touches.
		tc.UpdateSwipeState();
	}

	[Fact]
	public void Character_InputPause_TimedEndsWithFuncOnce_ZeroWaitsForUnPause()
	{
		AIScript p = Scene();
		int n = 0;
		string sAnim = null;
		p.Func = s => { n++; sAnim = s; };
		// The run input given during the 0.3 s pause leaves the player stopped.
		p.InitInputPause(0.3f, "Run_DblObjVal_St");
		p.RightInput(1);
		Frames(10);
		Assert.True(p.InputIsPaused());
		Assert.Equal(MOVEDIR.STOP_DIRECTION, p.MoveDirection);
		Frames(30);
		Assert.False(p.InputIsPaused());
		// Func is called once, when the pause runs out, and receives the clip name.
		Assert.Equal(1, n);
		Assert.Equal("Run_DblObjVal_St", sAnim);

		// A duration of 0 never ends by itself: after 200 frames input is still paused and the
		// jump is ignored until UnPause.
		p.InitInputPause(0, "");
		Frames(200);
		p.UpInput(1);
		Frames(5);
		Assert.True(p.InputIsPaused() && p.bIsOnGround);
		p.UnPause();
		p.UpInput(1);
		Frames(5);
		Assert.False(p.bIsOnGround);
	}

	[Theory]
	[InlineData(3, "Dmge_Fr_P_")]
	[InlineData(-3, "Dmge_Bk_P_")]
	public void Character_Hurt_SideAnimPausesInputThenRecovers(float fSource, string sAnim)
	{
		AIScript p = Scene();
		// A source at x = +3 gives the front clip and one at -3 the back clip, and one damage
		// takes 5 hit points to 4.
		p.TakeDamageFromCreatures(1, Make("Source", null, new Vector3(fSource, 1.5f, 0)).transform);
		Assert.Equal(4, p.HitPoints);
		Assert.Equal(sAnim, p.Anim_CurrentAnim);
		// The swipe during the hurt clip leaves the player stopped, and once the idle clip returns
		// 20 frames later a swipe runs again.
		Swipe(MID, MID + new Vector2(170, 0));
		Frames(5);
		Assert.Equal(MOVEDIR.STOP_DIRECTION, p.MoveDirection);
		Frames(20);
		Assert.Equal("Idle_P_", p.Anim_CurrentAnim);
		Swipe(MID, MID + new Vector2(170, 0));
		Assert.Equal(MOVEDIR.RIGHT_DIRECTION, p.MoveDirection);
	}

	[Fact]
	public void Character_Block_OnlyStandingStopsFrontHitsUntilItEnds()
	{
		AIScript p = Scene();
		Transform front = Make("Front", null, new Vector3(2, 1.5f, 0)).transform;
		Transform back = Make("Back", null, new Vector3(-2, 1.5f, 0)).transform;
		p.RightInput(1);
		Frames(2);
		// A hold while running does not block. CheckStop and two frames stand the player still, so
		// the next hold does.
		p.HoldInput(1);
		Assert.NotEqual("Atk_Block_St", p.Anim_CurrentAnim);
		p.CheckStop();
		Frames(2);
		p.HoldInput(1);
		Assert.Equal("Atk_Block_St", p.Anim_CurrentAnim);
		// The front hit is blocked and the back one costs a point. After 60 frames the block has
		// ended, and a front hit costs a point again.
		p.TakeDamageFromCreatures(1, front);
		Assert.Equal(5, p.HitPoints);
		p.TakeDamageFromCreatures(1, back);
		Assert.Equal(4, p.HitPoints);
		Frames(60);
		p.TakeDamageFromCreatures(1, front);
		Assert.Equal(3, p.HitPoints);

		Frames(30);
		// With BeingAttacked set, a tap blocks instead of attacking, and a front hit is stopped
		// again.
		p.BeingAttacked = true;
		p.TapInput(1);
		Assert.Equal("Atk_Block_St", p.Anim_CurrentAnim);
		p.TakeDamageFromCreatures(1, front);
		Assert.Equal(3, p.HitPoints);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Character_DiesAndRespawnsAtLastCheckPointElseStart(bool bCheckPoint)
	{
		AIScript p = Scene();
		if (bCheckPoint)
		{
			// A trigger at x = 5 on the running path marks the checkpoint as the player passes
			// through it.
			GameObject cp = Make("CheckPoint", null, new Vector3(5, 1.5f, 0));
			cp.AddComponent<MeshRenderer>();
			Add<BoxCollider>(cp, b => { b.isTrigger = true; b.size = new Vector3(1, 3, 1); });
			cp.AddComponent<CheckPointScript>();
		}
		p.RightInput(1);
		Frames(60);
		p.CheckStop();
		Frames(2);
		// Five damage takes all 5 hit points and starts the KO clip.
		p.TakeDamageFromCreatures(5, Make("Source", null, new Vector3(12, 1.5f, 0)).transform);
		Frames(2);
		Assert.Equal("Dmge_KO_Fr_P_", p.Anim_CurrentAnim);
		// Input is paused while the KO plays. Fifty more frames respawn the player at the
		// checkpoint's x of 5, or at x = 0 without one, with full health, input free and no
		// direction.
		p.RightInput(1);
		Frames(60);
		Assert.True(X(p) > 8.0f && p.InputIsPaused());
		Frames(50);
		Assert.Equal(bCheckPoint ? 5 : 0, X(p), 2);
		Assert.Equal(5, p.HitPoints);
		Assert.False(p.InputIsPaused() || p.bRunDeathOnce);
		Assert.Equal(MOVEDIR.STOP_DIRECTION, p.MoveDirection);
	}

	[Fact]
	public void Parkour_RunningPlayerVaultsALowObstacle_StandingOneDoesNot()
	{
		AIScript p = Scene();
		// The box is 1 wide and 2 high at x = 5, with its top at y = 2. Standing beside it for 20
		// frames starts nothing, while running at it hands control to parkour and plays the vault
		// clip.
		Box(5, 1, 1, 2);
		Frames(20);
		Assert.Equal(MOVEMENTSTATE.STILL, p.MovementState);
		p.RightInput(1);
		Frames(2);
		Assert.True(p.InputIsPaused() && p.bParkourControl);
		Frames(10);
		Assert.Equal("Run_DblObjVal_St", p.Anim_CurrentAnim);
		Frames(120);
		Assert.True(X(p) > 6.0f && p.bIsOnGround);
		Assert.Equal(MOVEMENTSTATE.NORMAL, p.MovementState);
	}

	// Running left to the floor's end (x = -3), the player leaps the gap to a ledge below once no floor is just ahead.
	[Fact]
	public void Parkour_RunningLeftLeapsAGapAtTheFloorsEnd()
	{
		AIScript p = Scene();
		// The ledge spans x = -11 to -7 with its top at y = 0, leaving a 4-unit gap past the
		// floor's end.
		Box(-9, -1.5f, 4, 3);
		GameObject.Find("Ground").transform.position = new Vector3(197, -1, 0);
		p.LeftInput(1);
		// Until waits up to 30 frames for parkour to take over, and the leap must start within 0.4
		// of the edge and be moving upward.
		Assert.True(Until(() => p.bParkourControl, 30));
		Assert.InRange(X(p), -3f, -2.6f);
		Assert.True(p.MyRigidBody.velocity.y > 0f);
	}

	[Fact]
	public void Character_ClimbsAWall_WaitsSliding_WallJumpsAway()
	{
		AIScript p = Scene();
		// The wall's near face is at x = 3.5 and it reaches y = 20, too high to top out. The
		// player climbs it, the wait state then slides it down, and an up-left swipe jumps it
		// away.
		Box(4, 10, 1, 20);
		p.UpRightInput(1);
		Frames(25);
		Assert.Equal(MOVEMENTSTATE.CLIMBING, p.MovementState);
		Assert.Equal("Climb_Profile_Up_P_", p.Anim_CurrentAnim);
		float y = p.transform.position.y;
		Frames(30);
		Assert.True(p.transform.position.y > y + 2.0f);
		Frames(20);
		Assert.Equal(CLIMBING_WAIT_STATE.CLIMB_WAIT_RIGHT, p.GetClimbWait());
		Assert.True(p.MyRigidBody.velocity.y < 0.0f);
		float x = X(p);
		Swipe(MID, MID + new Vector2(-120, 120));
		Frames(10);
		Assert.Equal(CLIMBING_WAIT_STATE.CLIMB_NORMAL, p.GetClimbWait());
		Assert.Equal(MOVEDIR.LEFT_DIRECTION, p.MoveDirection);
		Assert.True(X(p) < x - 1.0f && p.MyRigidBody.velocity.y > 0.0f);
	}

	// A wall 7 high under a ledge is climbed onto; on a wall 20 high the wait ends and the player drops.
	[Theory]
	[InlineData(7, 9)]
	[InlineData(20, 1.5f)]
	public void Character_Climb_OverTheTopHopsOn_ElseDropsWhenTheWaitEnds(float fHeight, float fStandY)
	{
		AIScript p = Scene();
		// Each wall stands on y = 0. The ledge sits on layer 8, so it is not climbable, and its
		// top is at fHeight + 0.5. On the 7.5 top of the low wall's ledge the player stands at 9,
		// the same 1.5 above its surface as on the floor, while the 20-high wall is never topped.
		Box(4, fHeight / 2, 1, fHeight);
		Box(19, fHeight + 0.25f, 30, 0.5f, 8);
		p.UpRightInput(1);
		Frames(25);
		Assert.Equal(MOVEMENTSTATE.CLIMBING, p.MovementState);
		Frames(150);
		Assert.True(p.bIsOnGround);
		Assert.Equal(fStandY, p.transform.position.y, 2);
	}

	[Fact]
	public void Character_RopeSwing_AttachesSwingsAndLetsGoAtTheArcEnd()
	{
		AIScript p = Scene();
		GameObject sp = Make("Rope", null, new Vector3(4, 12, 0));
		// The SwingPoint tag marks the rope anchor 12 units up at x = 4.
		sp.tag = "SwingPoint";
		LineRenderer whip = p.GetComponentsInChildren<LineRenderer>()[0];
		p.UpRightInput(1);
		Frames(22);
		Assert.Equal(SWINGSTATES.SWING_SWINGING, p.SwingState);
		Assert.Equal("Swng_Atch_P_", p.Anim_CurrentAnim);
		// The whip line has two vertices while attached and none once released.
		Assert.Equal(2, whip.vertexCount);
		Frames(30);
		Assert.True(X(p) > 5.0f);
		// While swinging, the player stays 5.9 from the anchor.
		Assert.Equal(5.9f, Vector3.Distance(p.transform.position, sp.transform.position), 1);
		Frames(30);
		Assert.Equal(SWINGSTATES.SWING_NOTSWINGING, p.SwingState);
		Assert.Equal(0, whip.vertexCount);
		Frames(150);
		Assert.True(p.bIsOnGround && X(p) > 8.0f);
	}

	[Fact]
	public void MoveCharacter_StandsOnItsFloor_RunButtonsTurnAndRunTheSprite_JumpLifts()
	{
		MakeGround();
		GameObject go = Make("Sprite", null, new Vector3(0, 1, 0));
		// Components added to an inactive object get their Awake only on activation, so
		// localCamera is already set when moveCharacter wakes.
		go.active = false;
		go.AddComponent<CharacterController>();
		SuperSprite spr = go.AddComponent<SuperSprite>();
		PackedSprite art = Make("Art", go.transform).AddComponent<PackedSprite>();
		Transform cam = Make("Cam", go.transform).transform;
		go.AddComponent<moveCharacter>().localCamera = cam;
		go.active = true;
		// Five hundred frames let the controller settle on the floor at y = 1.
		Frames(500);
		Assert.Equal(1, go.transform.position.y, 3);
		Assert.True(go.GetComponent<CharacterController>().isGrounded);
		Input.SetButton("Run Left", true);
		Frames(2);
		// The turn clip plays first with clockwise winding. Once the player runs left the winding
		// is counter-clockwise, and the camera child sits more than 0.5 to the left.
		Assert.Equal("turn", spr.curAnim);
		Assert.Equal(SpriteRoot.WINDING_ORDER.CW, art.winding);
		Frames(30);
		Assert.Equal("run", spr.curAnim);
		Assert.Equal(SpriteRoot.WINDING_ORDER.CCW, art.winding);
		Assert.True(X(go.transform) < -10.0f && cam.localPosition.x < -0.5f);
		Input.SetButton("Run Left", false);
		Input.SetButton("Jump", true);
		Frames(10);
		Assert.Equal("jump", spr.curAnim);
		Assert.True(go.transform.position.y > 3.0f);
	}
}
