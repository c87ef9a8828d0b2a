/*
 * The character: the player (AITYPE_PLAYER, tagged Player) and each henchman (AITYPE_AWESOMEFOLLOWER,
 * tagged Enemy). AIScript derives from it and drives it from its Update: PlayerControl, or AIControl
 * and CheckFalling, then CharacterMovementAndAnimation and DamageManager.
 * MovementState, worked out each frame unless held:
 *   STILL    on the ground, standing (MoveDirection STOP); taps and clicks attack only from here.
 *   NORMAL   on the ground, running; Parkour vaults only from here.
 *   WALK     on momentum: in the air (jump, fall, vault, wall jump, rope release) or rolling.
 *   CLIMBING on a climbable wall: running up it (bClimbingUp, RiseForXSeconds), then sliding down
 *            it (bClimbWait, GetClimbWait() CLIMB_WAIT_LEFT/RIGHT by the wall's side) until a wall
 *            jump, a let-go, the ground, the wall's end or the wait's end; over the top it hops on.
 *   RUNNING  out of control (the fall to death), held until ReInitPlayerVars.
 *   LADDERCLIMBING, ZIPLINE are held once set through SetMoveState.
 * SwingState (on a rope) runs beside it. No input acts while paused (a hurt pauses), dead or DYING;
 * a timed pause leaves the body the speed it was given (a boss's knock-back).
 */
using UnityEngine;
using System.Collections.Generic;

public enum MOVEDIR
{
	LEFT_DIRECTION,
	RIGHT_DIRECTION,
	STOP_DIRECTION,
	/// <summary>
	/// NO_DIRECTION is the same value as STOP_DIRECTION, so a comparison with either matches both.
	/// </summary>
	NO_DIRECTION = STOP_DIRECTION
}

public enum MOVEMENTSTATE
{
	NORMAL,
	WALK,
	RUNNING,
	CLIMBING,
	LADDERCLIMBING,
	ZIPLINE,
	STILL
}

public enum AISTATE
{
	PLAYER,
	WAITING,
	GUARDING,
	FOLLOWING,
	PATROLING,
	DYING
}

public enum AITYPE
{
	AITYPE_PLAYER,
	AITYPE_AWESOMEFOLLOWER
}

public enum SWINGSTATES
{
	SWING_NOTSWINGING,
	SWING_SWINGING
}

public enum CLIMBING_WAIT_STATE
{
	CLIMB_NORMAL,
	CLIMB_WAIT_LEFT,
	CLIMB_WAIT_RIGHT
}

public enum BLOODSPURT_TYPE
{
	NONE,
	HENCHMEN,
	SNAKE,
	GUARD
}

public enum ATTACKTYPE
{
	SWORD,
	KNIFE
}

public enum ATTACKANGLE
{
	LOW,
	MID,
	HIGH
}

public class CharacterScript : MonoBehaviour
{
	public delegate void DoSomethingWithThis(string sAnim);
	
	protected const string ANIM_IdleRight_P_ = "Idle_P_";
	protected const string ANIM_P_Run = "Run_P_";
	protected const string ANIM_P_H_Sprint = "H_Sprint_P_";
	protected const string ANIM_P_Jump = "Stnd_S_Jump_St_P_";
	protected const string ANIM_P_Fall = "Jump_Loop_Down_P_";
	protected const string ANIM_P_Roll = "Roll_P_";
	protected const string ANIM_P_Dmge_Fr = "Dmge_Fr_P_";
	protected const string ANIM_P_Dmge_Bk = "Dmge_Bk_P_";
	protected const string ANIM_P_Dmge_KO_Fr = "Dmge_KO_Fr_P_";
	protected const string ANIM_DefendStart = "Atk_Block_St";
	protected const string ANIM_DefendEnd = "Atk_Block_End";
	protected const string ANIM_AISwordAttack = "Atk_Stnd_Swd_M";
	protected const string ANIM_P_ClimbUp = "Climb_Profile_Up_P_";
	protected const string ANIM_P_ClimbDown = "Climb_Profile_Down_P_";
	protected const string ANIM_P_SwingAttach = "Swng_Atch_P_";
	
	/// <summary>
	/// Upward speed set by a jump; topping a wall uses 0.75 of it, which is 11.25.
	/// </summary>
	private const float JUMP_SPEED = 15.0f;
	/// <summary>
	/// Length of the downward ray cast from the transform's position to find the ground.
	/// </summary>
	private const float GROUND_RAY = 1.6f;
	/// <summary>
	/// The same horizontal reach is used both to grab a wall and to stay on it.
	/// </summary>
	private const float WALL_REACH = 1.0f;
	private const float CLIMB_SPEED = 4.0f;
	/// <summary>
	/// A grab runs up at CLIMB_SPEED for CLIMB_TIME, about 4 units while the wall lasts. The wait
	/// phase then slides down at CLIMB_SLIDE for CLIMB_WAIT_TIME, about 2 units.
	/// </summary>
	private const float CLIMB_TIME = 1.0f;
	private const float CLIMB_WAIT_TIME = 1.0f;
	private const float CLIMB_SLIDE = 2.0f;
	private const float ROLL_TIME = 0.5f;
	private const float HURT_TIME = 0.5f;
	private const float BLOCK_TIME = 1.0f;
	private const float COMBO_TIME = 2.0f;
	/// <summary>
	/// Checked on each axis separately, |dx| and |dy| both under 2.5, so the hit area is a box, not
	/// a circle.
	/// </summary>
	private const float SWORD_REACH = 2.5f;
	/// <summary>
	/// The longest rope that can be grabbed. SWING_DELAY blocks a new grab for one second after a
	/// release.
	/// </summary>
	private const float SWING_REACH = 6.0f;
	private const float SWING_DELAY = 1.0f;
	
	public AITYPE AIType = AITYPE.AITYPE_PLAYER;
	public AISTATE AIState = AISTATE.PLAYER;
	public AISTATE PreviousAIState = AISTATE.PLAYER;
	public GameObject AITarget;
	public CharacterScript ThePlayer;
	public bool bIsAlive = true;
	public float StartHitPoints = 5.0f;
	public float HitPoints;
	public bool bRunDeathOnce;
	public float fMaxSpeed = 8.0f;
	public LayerMask groundCheck;
	public LayerMask climbable;
	public bool bCanSwing;
	
	public MOVEDIR MoveDirection = MOVEDIR.STOP_DIRECTION;
	public MOVEDIR DesiredDirection = MOVEDIR.STOP_DIRECTION;
	public MOVEDIR facingDirection = MOVEDIR.RIGHT_DIRECTION;
	public MOVEDIR OriginalDirection = MOVEDIR.STOP_DIRECTION;
	public MOVEMENTSTATE MovementState = MOVEMENTSTATE.STILL;
	public SWINGSTATES SwingState = SWINGSTATES.SWING_NOTSWINGING;
	public bool bIsOnGround;
	public bool bParkourControl;
	public bool bClimbWait;
	public bool bClimbingUp;
	public int JumpNumber;
	public float RiseForXSeconds;
	public float RiseTotalTime;
	public GameObject SwingObject;
	public bool FoundSwingObject;
	
	public string Anim_CurrentAnim = "";
	public string Anim_GeneralAttack = "Atk_Stnd_Swd_M";
	/// <summary>
	/// A one-shot callback, run with sPauseAnim when a timed input pause runs out.
	/// </summary>
	public DoSomethingWithThis Func;
	public string[] Z_KNF_SNDS = { "Zorro_Knife_1", "Zorro_Knife_2", "Zorro_Knife_3" };
	/// <summary>
	/// GetNonRepeatingSound writes its pick here, so the next pick from Z_KNF_SNDS differs from it.
	/// </summary>
	public string sLastKnfSnd = "";
	
	public float fRunBackTime;
	public float fAttackTimer;
	public float LastSeen;
	public bool BeingAttacked;
	public float DefendTimer;
	public CharacterScript DamageTarget;
	public float DamageTimer;
	public float DamageAmount;
	public bool SwingingSword;
	
	protected Vector3 StartPos;
	protected GameObject puppet;
	protected SuperSprite superSprite;
	protected GameObject mainCamera;
	protected LineRenderer whipLineRenderer;
	
	private Parkour theParkour;
	private CLIMBING_WAIT_STATE eClimbWait = CLIMBING_WAIT_STATE.CLIMB_NORMAL;
	/// <summary>
	/// -1 for a wall on the left, +1 for one on the right. It is set when the wall is grabbed and
	/// kept for the whole climb.
	/// </summary>
	private float fWallDir;
	private float fClimbWaitTime;
	private float fRollTime;
	private float fNoSwingTime;
	private float fRopeLength;
	private float fSwingAngle;
	private float fSwingSpeed;
	private float fSwingMax;
	private bool bInputPaused;
	/// <summary>
	/// A pause time of 0 means the pause never counts down and lasts until UnPause.
	/// </summary>
	private float fInputPauseTime;
	private string sPauseAnim;
	/// <summary>
	/// The last locomotion clip this class chose; it tells those clips apart from others that must
	/// play out.
	/// </summary>
	private string sLocoAnim = "";
	private int nComboCount;
	private float fComboTimer;
	private float fCurrentTime;
	private Transform LastCheckPoint;
	/// <summary>
	/// Entries are only ever added here, and GetEnemyList skips them.
	/// </summary>
	private List<Transform> RemovedEnemies = new List<Transform>();
	
	private void Start()
	{
		// StartPos is the respawn point used until a checkpoint is passed.
		HitPoints = StartHitPoints;
		StartPos = transform.position;
		theParkour = new Parkour(gameObject);
		
		Animation[] anims = GetComponentsInChildren<Animation>();
		if (anims.Length > 0)
		{
			// The first Animation found among the children becomes the puppet that every clip is
			// played on.
			puppet = anims[0].gameObject;
		}
		SuperSprite[] sprites = GetComponentsInChildren<SuperSprite>();
		if (sprites.Length > 0)
		{
			superSprite = sprites[0];
		}
		LineRenderer[] lines = GetComponentsInChildren<LineRenderer>();
		if (lines.Length > 0)
		{
			whipLineRenderer = lines[0];
		}
		if (Camera.main)
		{
			mainCamera = Camera.main.gameObject;
		}
		// Searched by the Player tag only if not assigned. The player itself, tagged Player, may
		// find its own component.
		if (ThePlayer == null)
		{
			GameObject go = GameObject.FindWithTag("Player");
			if (go)
			{
				ThePlayer = go.GetComponent<CharacterScript>();
			}
		}
	}
	
	public Rigidbody MyRigidBody
	{
		get { return rigidbody; }
	}
	
	private void OnTriggerEnter(Collider other)
	{
		// Each checkpoint entered replaces the last one, so the most recently touched checkpoint
		// wins, not the furthest.
		if (other.GetComponent<CheckPointScript>())
		{
			LastCheckPoint = other.transform;
		}
	}
	
	// ---------------- input ----------------
	
	public void RightInput(float fValue) { RunInput(MOVEDIR.RIGHT_DIRECTION); }
	/// <summary>
	/// The fValue argument is ignored by every handler here; the gesture alone picks the action.
	/// Down rolls the way the character faces.
	/// </summary>
	public void LeftInput(float fValue) { RunInput(MOVEDIR.LEFT_DIRECTION); }
	public void UpInput(float fValue) { Jump(MOVEDIR.STOP_DIRECTION); }
	public void UpRightInput(float fValue) { Jump(MOVEDIR.RIGHT_DIRECTION); }
	public void UpLeftInput(float fValue) { Jump(MOVEDIR.LEFT_DIRECTION); }
	public void DownInput(float fValue) { Roll(facingDirection); }
	public void DownRightInput(float fValue) { Roll(MOVEDIR.RIGHT_DIRECTION); }
	public void DownLeftInput(float fValue) { Roll(MOVEDIR.LEFT_DIRECTION); }
	/// <summary>
	/// Tap and double tap both only stop; hold starts a block.
	/// </summary>
	public void TapInput(float fValue) { CheckStop(); }
	public void DoubleTapInput(float fValue) { CheckStop(); }
	public void HoldInput(float fValue) { CheckBlockStuffs(); }
	
	/// <summary>
	/// An empty hook for derived classes, called by CheckStop after any stop.
	/// </summary>
	public virtual void TapMe()
	{
	}
	
	/// <summary>
	/// For example, a hurt sets a 0.5 s pause, so every handler below ignores input until it ends.
	/// </summary>
	private bool CanAct()
	{
		return !bInputPaused && HitPoints > 0.0f && AIState != AISTATE.DYING;
	}
	
	private void RunInput(MOVEDIR eDir)
	{
		if (!CanAct())
		{
			return;
		}
		// Running lets go of a rope first.
		if (SwingState == SWINGSTATES.SWING_SWINGING)
		{
			ReleaseRope();
		}
		if (MovementState == MOVEMENTSTATE.CLIMBING)
		{
			// While climbing, pressing toward the wall (wall on the right, fWallDir 1, RightInput
			// gives 1) does nothing; pressing away lets go and runs.
			if (GetDirFloat(eDir) == fWallDir)
			{
				return;
			}
			LetGoOfWall();
		}
		// Clearing the roll time lets a run cut a roll short.
		fRollTime = 0.0f;
		SetMovementDirection(eDir);
	}
	
	// Jumps from the ground (STOP keeps the direction); on a wall it jumps away from the wall.
	private void Jump(MOVEDIR eDir)
	{
		if (!CanAct())
		{
			return;
		}
		if (MovementState == MOVEMENTSTATE.CLIMBING)
		{
			LetGoOfWall();
			// Jumps away from the wall: a wall on the right (fWallDir 1) gives a jump to the left.
			eDir = fWallDir > 0.0f ? MOVEDIR.LEFT_DIRECTION : MOVEDIR.RIGHT_DIRECTION;
		}
		else if (!bIsOnGround || SwingState == SWINGSTATES.SWING_SWINGING)
		{
			// No jump from the air or from a rope.
			return;
		}
		if (eDir != MOVEDIR.STOP_DIRECTION)
		{
			SetMovementDirection(eDir);
		}
		// Only the vertical speed changes here. The horizontal speed is set each frame by
		// CharacterMovementAndAnimation.
		Vector3 v = MyRigidBody.velocity;
		v.y = JUMP_SPEED;
		MyRigidBody.velocity = v;
		bIsOnGround = false;
		fRollTime = 0.0f;
		// Counts jumps since the last landing; CheckOnGround resets it.
		JumpNumber++;
		PlayAnim(ANIM_P_Jump);
	}
	
	// Rolls that way to a stop on the ground; lets go of a rope or a wall.
	private void Roll(MOVEDIR eDir)
	{
		if (!CanAct())
		{
			return;
		}
		if (SwingState == SWINGSTATES.SWING_SWINGING)
		{
			ReleaseRope();
			return;
		}
		if (MovementState == MOVEMENTSTATE.CLIMBING)
		{
			LetGoOfWall();
			// Letting go of a wall this way plays the climb-down clip and adds no jump.
			PlayAnim(ANIM_P_ClimbDown);
			return;
		}
		if (!bIsOnGround)
		{
			return;
		}
		// The first call turns facingDirection to eDir, and STOP then clears MoveDirection while
		// the facing stays. For ROLL_TIME (0.5 s) the body moves at full speed the facing way,
		// then stops.
		SetMovementDirection(eDir);
		SetMovementDirection(MOVEDIR.STOP_DIRECTION);
		fRollTime = ROLL_TIME;
		PlayAnim(ANIM_P_Roll);
	}
	
	public void CheckStop()
	{
		if (!CanAct())
		{
			return;
		}
		// Stops only on the ground. TapMe is still called when no stop happens, as long as CanAct
		// allows input.
		if (bIsOnGround && MoveDirection != MOVEDIR.STOP_DIRECTION)
		{
			SetMovementDirection(MOVEDIR.STOP_DIRECTION);
		}
		TapMe();
	}
	
	public void CheckBlockStuffs()
	{
		// A block starts only while standing still on the ground.
		if (!CanAct() || !bIsOnGround || MoveDirection != MOVEDIR.STOP_DIRECTION)
		{
			return;
		}
		if (Anim_CurrentAnim != ANIM_DefendStart)
		{
			PlayAnim(ANIM_DefendStart);
		}
		// Max means a hold keeps at least one second of block and never shortens a longer timer.
		DefendTimer = Mathf.Max(DefendTimer, BLOCK_TIME);
	}
	
	public void SetDefendTimer(float fTime)
	{
		// Unlike CheckBlockStuffs, this sets the timer outright, even shorter.
		DefendTimer = fTime;
	}
	
	// ---------------- movement ----------------
	
	public void SetMovementDirection(MOVEDIR eDir)
	{
		MoveDirection = eDir;
		DesiredDirection = eDir;
		// STOP leaves facingDirection as it was, so a standing character keeps its last side.
		if (eDir != MOVEDIR.STOP_DIRECTION)
		{
			facingDirection = eDir;
		}
	}
	
	public void SetMoveState(MOVEMENTSTATE eState)
	{
		// No checks. CharacterMovementAndAnimation overwrites the state each frame, except
		// RUNNING, LADDERCLIMBING and ZIPLINE.
		MovementState = eState;
	}
	
	private float GetDirFloat(MOVEDIR eDir)
	{
		if (eDir == MOVEDIR.STOP_DIRECTION)
		{
			return 0.0f;
		}
		return eDir == MOVEDIR.LEFT_DIRECTION ? -1.0f : 1.0f;
	}
	
	public LayerMask GetGroundCheck()
	{
		return groundCheck;
	}
	
	public LayerMask GetClimbable()
	{
		return climbable;
	}
	
	public CLIMBING_WAIT_STATE GetClimbWait()
	{
		return eClimbWait;
	}
	
	public void CheckOnGround()
	{
		RaycastHit hit;
		bool bWasOnGround = bIsOnGround;
		// Grounded only when not rising at 0.1 or more and the ray hits within GROUND_RAY. Right
		// after a jump at 15, a hit below does not count.
		bIsOnGround = MyRigidBody.velocity.y < 0.1f && Physics.Raycast(transform.position, Vector3.down, out hit, GROUND_RAY, groundCheck);
		if (bIsOnGround && !bWasOnGround)
		{
			// Landing resets the jump count and ends parkour control, which gives horizontal speed
			// back to the input.
			JumpNumber = 0;
			bParkourControl = false;
		}
	}
	
	protected void PlayerControl()
	{
		// Only in the air and alive. A rope is tried before a wall, and the wall grab returns
		// while swinging.
		if (HitPoints <= 0.0f || bIsOnGround)
		{
			return;
		}
		GotaSwing();
		CheckWallGrab();
	}
	
	/// <summary>
	/// The AI path tries walls but never ropes.
	/// </summary>
	protected void CheckFalling()
	{
		if (!bIsOnGround && AIState != AISTATE.DYING)
		{
			CheckWallGrab();
		}
	}
	
	protected void AIClimb()
	{
		// An AI drops off as soon as it reaches the sliding wait phase.
		if (bClimbWait)
		{
			LetGoOfWall();
		}
	}
	
	// In the air and moving toward a climbable wall within reach: take hold and run up it.
	private void CheckWallGrab()
	{
		RaycastHit hit;
		if (MovementState == MOVEMENTSTATE.CLIMBING || SwingState == SWINGSTATES.SWING_SWINGING || MoveDirection == MOVEDIR.STOP_DIRECTION)
		{
			return;
		}
		// Taken from the direction before it is cleared below; the climb keeps this side to the
		// end.
		fWallDir = GetDirFloat(MoveDirection);
		if (Physics.Raycast(transform.position, Vector3.right * fWallDir, out hit, WALL_REACH, climbable))
		{
			// Stopping keeps the movement code from pushing. Gravity is off, so only the climb's
			// velocity moves the body.
			SetMovementDirection(MOVEDIR.STOP_DIRECTION);
			SetMoveState(MOVEMENTSTATE.CLIMBING);
			bClimbingUp = true;
			bParkourControl = false;
			RiseTotalTime = CLIMB_TIME;
			RiseForXSeconds = CLIMB_TIME;
			MyRigidBody.useGravity = false;
			PlayAnim(ANIM_P_ClimbUp);
		}
	}
	
	private void Climb(float fDelta)
	{
		RaycastHit hit;
		// The wall is re-cast every frame, so a wall that ends cuts the climb short in either
		// phase.
		bool bWall = Physics.Raycast(transform.position, Vector3.right * fWallDir, out hit, WALL_REACH, climbable);
		if (bClimbingUp)
		{
			RiseForXSeconds -= fDelta;
			if (!bWall)
			{
				// Running off the top hops on: 11.25 upward, with the direction set toward the
				// wall's side so the next frames carry the body over it.
				LetGoOfWall();
				SetMovementDirection(fWallDir > 0.0f ? MOVEDIR.RIGHT_DIRECTION : MOVEDIR.LEFT_DIRECTION);
				MyRigidBody.velocity = new Vector3(0.0f, JUMP_SPEED * 0.75f, 0.0f);
				PlayAnim(ANIM_P_Jump);
				return;
			}
			if (RiseForXSeconds > 0.0f)
			{
				MyRigidBody.velocity = new Vector3(0.0f, CLIMB_SPEED, 0.0f);
				return;
			}
			// The rise is over. In the same frame the code falls through to start the wait phase's
			// slide.
			bClimbingUp = false;
			bClimbWait = true;
			eClimbWait = fWallDir > 0.0f ? CLIMBING_WAIT_STATE.CLIMB_WAIT_RIGHT : CLIMBING_WAIT_STATE.CLIMB_WAIT_LEFT;
			fClimbWaitTime = CLIMB_WAIT_TIME;
			PlayAnim(ANIM_P_ClimbDown);
		}
		MyRigidBody.velocity = new Vector3(0.0f, -CLIMB_SLIDE, 0.0f);
		fClimbWaitTime -= fDelta;
		CheckOnGround();
		// The slide ends after CLIMB_WAIT_TIME, on landing, or when the wall runs out.
		if (fClimbWaitTime <= 0.0f || bIsOnGround || !bWall)
		{
			LetGoOfWall();
		}
	}
	
	private void LetGoOfWall()
	{
		// Calling this when not climbing leaves the state alone but still restores gravity;
		// ReInitPlayerVars relies on that.
		if (MovementState == MOVEMENTSTATE.CLIMBING)
		{
			SetMoveState(MOVEMENTSTATE.WALK);
		}
		bClimbingUp = false;
		bClimbWait = false;
		eClimbWait = CLIMBING_WAIT_STATE.CLIMB_NORMAL;
		RiseForXSeconds = 0.0f;
		MyRigidBody.useGravity = true;
	}
	
	protected void CharacterMovementAndAnimation()
	{
		float fDelta = Time.deltaTime;
		// Only a timed pause counts down; a pause with time 0 is skipped here.
		if (bInputPaused && fInputPauseTime > 0.0f)
		{
			fInputPauseTime -= fDelta;
			if (fInputPauseTime <= 0.0f)
			{
				bInputPaused = false;
				// Func is cleared before the call, so the callback can set a new Func without
				// losing it.
				DoSomethingWithThis theFunc = Func;
				Func = null;
				if (theFunc != null)
				{
					theFunc(sPauseAnim);
				}
			}
		}
		if (fNoSwingTime > 0.0f)
		{
			fNoSwingTime -= fDelta;
		}
		// A swing or climb frame returns here and skips the ground check, horizontal speed,
		// parkour and clips.
		if (SwingState == SWINGSTATES.SWING_SWINGING)
		{
			Swing(fDelta);
			return;
		}
		if (MovementState == MOVEMENTSTATE.CLIMBING)
		{
			Climb(fDelta);
			return;
		}
		CheckOnGround();
		
		bool bAlive = HitPoints > 0.0f && AIState != AISTATE.DYING;
		if (fRollTime > 0.0f)
		{
			fRollTime -= fDelta;
		}
		// Sets x from the direction each frame, e.g. LEFT with fMaxSpeed 8 gives -8 and STOP gives
		// 0, an instant stop. It is skipped under parkour control or a timed pause, so a
		// knock-back keeps its speed.
		if (!bParkourControl && !(bInputPaused && fInputPauseTime > 0.0f))
		{
			Vector3 v = MyRigidBody.velocity;
			v.x = GetDirFloat(fRollTime > 0.0f ? facingDirection : MoveDirection) * fMaxSpeed;
			MyRigidBody.velocity = v;
		}
		if (bAlive && MoveDirection != MOVEDIR.STOP_DIRECTION)
		{
			bool bWasOnGround = bIsOnGround;
			theParkour.HandleParkour();
			// If a parkour move lifts the body off the ground, flight keeps its speed until
			// landing.
			if (bWasOnGround && !bIsOnGround)
			{
				bParkourControl = true;
			}
		}
		if (MovementState != MOVEMENTSTATE.RUNNING && MovementState != MOVEMENTSTATE.LADDERCLIMBING && MovementState != MOVEMENTSTATE.ZIPLINE)
		{
			if (!bIsOnGround || fRollTime > 0.0f)
			{
				MovementState = MOVEMENTSTATE.WALK;
			}
			else
			{
				MovementState = MoveDirection == MOVEDIR.STOP_DIRECTION ? MOVEMENTSTATE.STILL : MOVEMENTSTATE.NORMAL;
			}
		}
		
		if (!puppet)
		{
			return;
		}
		// Facing left turns the puppet 180 degrees about y.
		puppet.transform.eulerAngles = new Vector3(0.0f, facingDirection == MOVEDIR.LEFT_DIRECTION ? 180.0f : 0.0f, 0.0f);
		if (!bAlive || bInputPaused || bParkourControl || DefendTimer > 0.0f)
		{
			return;
		}
		
		// standing, running, rolling, jumping and falling; other clips play out first
		string sAnim = ANIM_P_Fall;
		if (fRollTime > 0.0f)
		{
			sAnim = ANIM_P_Roll;
		}
		else if (bIsOnGround)
		{
			sAnim = MoveDirection == MOVEDIR.STOP_DIRECTION ? ANIM_IdleRight_P_ : ANIM_P_Run;
		}
		else if (MyRigidBody.velocity.y > 0.0f)
		{
			sAnim = ANIM_P_Jump;
		}
		// The clip is replaced only when the current one is this method's last pick or has
		// finished, so attack, hurt and block clips play out. DoAnim does not restart a clip that
		// is already playing.
		if (Anim_CurrentAnim == sLocoAnim || !puppet.animation.IsPlaying(Anim_CurrentAnim))
		{
			DoAnim(sAnim);
			sLocoAnim = sAnim;
		}
	}
	
	// ---------------- rope swing ----------------
	
	// In the air, takes hold of a swing point (tagged SwingPoint) above and within reach.
	public void GotaSwing()
	{
		if (bIsOnGround || SwingState == SWINGSTATES.SWING_SWINGING || fNoSwingTime > 0.0f || MovementState == MOVEMENTSTATE.CLIMBING)
		{
			return;
		}
		// The first tagged object in the returned order that fits is taken, not the nearest.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("SwingPoint"))
		{
			Vector3 vRope = transform.position - go.transform.position;
			// A negative y means the character hangs below the pivot.
			if (vRope.y < 0.0f && vRope.magnitude < SWING_REACH)
			{
				SwingObject = go;
				FoundSwingObject = true;
				SwingState = SWINGSTATES.SWING_SWINGING;
				fRopeLength = vRope.magnitude;
				// The angle from straight down, positive when the character is right of the pivot.
				fSwingAngle = (float)System.Math.Atan2(vRope.x, -vRope.y);
				Vector3 v = MyRigidBody.velocity;
				// Angular speed is the velocity's tangential part over the rope length. Example:
				// hanging straight down (angle 0), x speed 4, rope 4 gives 1 rad/s.
				fSwingSpeed = (v.x * Mathf.Cos(fSwingAngle) + v.y * Mathf.Sin(fSwingAngle)) / fRopeLength;
				// The top of the arc is where all the speed is spent: cos(max) = cos(angle) -
				// L·w²/(2g). With the example above and gravity -9.81, that is 1 - 0.204 = 0.796,
				// a max of about 0.65 rad.
				double dTop = Mathf.Cos(fSwingAngle) - fRopeLength * fSwingSpeed * fSwingSpeed / (2.0f * -Physics.gravity.y);
				// Values below -1 mean enough energy to go over the top, so the clamp gives pi.
				fSwingMax = (float)System.Math.Acos(dTop < -1.0 ? -1.0 : dTop);
				// Kinematic, so Swing sets the position directly each frame instead of the
				// physics.
				MyRigidBody.isKinematic = true;
				bParkourControl = false;
				whipLineRenderer.SetVertexCount(2);
				PlayAnim(ANIM_P_SwingAttach);
				return;
			}
		}
	}
	
	// A pendulum; its phase is +1 at the left end of the arc and -1 at the right end.
	private void Swing(float fDelta)
	{
		Vector3 vPivot = SwingObject.transform.position;
		// Gravity's y is negative, so the angular acceleration pulls back toward 0. Speed is
		// updated before angle.
		fSwingSpeed += Physics.gravity.y / fRopeLength * Mathf.Sin(fSwingAngle) * fDelta;
		fSwingAngle += fSwingSpeed * fDelta;
		Vector3 vPos = vPivot + new Vector3(Mathf.Sin(fSwingAngle), -Mathf.Cos(fSwingAngle), 0.0f) * fRopeLength;
		vPos.z = transform.position.z;
		transform.position = vPos;
		
		// The phase is -angle/max, so the right side (positive angle) gives a negative phase. A
		// max of 0.01 or less gives phase 0.
		float fPhase = fSwingMax > 0.01f ? -fSwingAngle / fSwingMax : 0.0f;
		if (fPhase > 1.0f)
		{
			fPhase = 1.0f;
		}
		if (fPhase < -1.0f)
		{
			fPhase = -1.0f;
		}
		AISwingCheck(fPhase);
	}
	
	/// <summary>
	/// An empty hook for derived classes, given the phase each swing frame.
	/// </summary>
	public virtual void AISwingCheck(float fPhase)
	{
	}
	
	// Lets go with the swing's speed; the flight keeps it until landing.
	public void ReleaseRope()
	{
		if (SwingState != SWINGSTATES.SWING_SWINGING)
		{
			return;
		}
		SwingState = SWINGSTATES.SWING_NOTSWINGING;
		SwingObject = null;
		FoundSwingObject = false;
		whipLineRenderer.SetVertexCount(0);
		MyRigidBody.isKinematic = false;
		// Leaves along the same tangent GotaSwing measured, at w·L units per second.
		MyRigidBody.velocity = new Vector3(Mathf.Cos(fSwingAngle), Mathf.Sin(fSwingAngle), 0.0f) * (fSwingSpeed * fRopeLength);
		// Parkour control stops the per-frame speed from overriding the flight, and a new grab is
		// blocked for SWING_DELAY.
		bParkourControl = true;
		fNoSwingTime = SWING_DELAY;
		PlayAnim(ANIM_P_Jump);
	}
	
	// ---------------- animation and pauses ----------------
	
	public void PlayAnim(string sAnim)
	{
		// Always restarts the clip and records it as current.
		puppet.animation.Play(sAnim);
		Anim_CurrentAnim = sAnim;
	}
	
	public void DoAnim(string sAnim)
	{
		if (!puppet.animation.IsPlaying(sAnim))
		{
			PlayAnim(sAnim);
		}
	}
	
	// Pauses input, for good when fTime is 0, else for fTime seconds and then calls Func(sAnim) once.
	public void InitInputPause(float fTime, string sAnim)
	{
		// A new call replaces any earlier pause and its time.
		bInputPaused = true;
		fInputPauseTime = fTime;
		sPauseAnim = sAnim;
	}
	
	public bool InputIsPaused()
	{
		return bInputPaused;
	}
	
	public void UnPause()
	{
		// Only clears the flag. A pending Func is not called and stays set.
		bInputPaused = false;
	}
	
	// ---------------- combat and health ----------------
	
	// The player's sword or knife on a henchman.
	public void TakeDamage(float fAmount)
	{
		if (AIState == AISTATE.DYING)
		{
			return;
		}
		HitPoints -= fAmount;
		// A survivor plays the front hurt clip.
		if (HitPoints > 0.0f)
		{
			PlayAnim(ANIM_P_Dmge_Fr);
			return;
		}
		HitPoints = 0.0f;
		// DYING makes any later call return at once, so the kill is counted once.
		SetAIState(AISTATE.DYING);
		bIsAlive = false;
		SetMovementDirection(MOVEDIR.STOP_DIRECTION);
		if (ThePlayer)
		{
			// Clears any pending attack between this character and the player.
			DoCombatCleanUp(ThePlayer.transform);
		}
		PlayAnim(ANIM_P_Dmge_KO_Fr);
		if (MainGame.GetDataManager != null)
		{
			MainGame.GetDataManager.GrabAchievement.SetEnemyKillCount++;
		}
	}
	
	// Anything hurting the player; a block toward the source stops it.
	public void TakeDamageFromCreatures(float fAmount, Transform source)
	{
		if (HitPoints <= 0.0f)
		{
			return;
		}
		// In front when the source is on the side being faced. A source at the same x counts as in
		// front only when facing left.
		bool bInFront = (source.position.x > transform.position.x) == (facingDirection == MOVEDIR.RIGHT_DIRECTION);
		if (DefendTimer > 0.0f && bInFront)
		{
			return;
		}
		// Health is floored at 0; nothing here handles death.
		HitPoints = Mathf.Max(HitPoints - fAmount, 0.0f);
		PlayAnim(bInFront ? ANIM_P_Dmge_Fr : ANIM_P_Dmge_Bk);
		// The hurt clip plays now. After HURT_TIME (0.5 s) the pause ends and Func plays the idle
		// clip.
		Func = PlayAnim;
		InitInputPause(HURT_TIME, ANIM_IdleRight_P_);
	}
	
	protected void DamageManager()
	{
		float fDelta = Time.deltaTime;
		if (DamageTimer > 0.0f)
		{
			DamageTimer -= fDelta;
			// The hit lands when the timer crosses zero, only with a pending swing and a target
			// inside the box and only if the attacker is not dying. BeingAttacked is cleared
			// either way.
			if (DamageTimer <= 0.0f && SwingingSword && DamageTarget)
			{
				Vector3 vDiff = DamageTarget.transform.position - transform.position;
				if (AIState != AISTATE.DYING && Mathf.Abs(vDiff.x) < SWORD_REACH && Mathf.Abs(vDiff.y) < SWORD_REACH)
				{
					DamageTarget.TakeDamageFromCreatures(DamageAmount, transform);
				}
				DamageTarget.BeingAttacked = false;
				SwingingSword = false;
			}
		}
		if (DefendTimer > 0.0f)
		{
			DefendTimer -= fDelta;
			if (DefendTimer <= 0.0f)
			{
				DefendTimer = 0.0f;
				// The end clip plays only if the block clip is still the current one.
				if (Anim_CurrentAnim == ANIM_DefendStart)
				{
					PlayAnim(ANIM_DefendEnd);
				}
			}
		}
		if (fComboTimer > 0.0f)
		{
			fComboTimer -= fDelta;
			if (fComboTimer <= 0.0f)
			{
				// the HUD shows "+N0pt Combo" from two hits on
				if (nComboCount >= 2 && MainGame.GetDataManager != null)
				{
					// Adds 10 per hit; three hits give 30.
					MainGame.GetDataManager.ModifyCurrentScore4Level += nComboCount * 10;
				}
				nComboCount = 0;
			}
		}
	}
	
	public Transform[] GetEnemyList()
	{
		List<Transform> theList = new List<Transform>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			CharacterScript cs = go.GetComponent<CharacterScript>();
			// Removed entries are skipped. Tagged objects without a CharacterScript are always
			// listed.
			if (!RemovedEnemies.Contains(go.transform) && (cs == null || (cs.bIsAlive && cs.AIState != AISTATE.DYING)))
			{
				theList.Add(go.transform);
			}
		}
		return theList.ToArray();
	}
	
	public void RemoveEnemyFromList(Transform t)
	{
		// Duplicates may be added; Contains still finds them.
		RemovedEnemies.Add(t);
	}
	
	/// <summary>
	/// Clears this side's pending attack on t, then has t's character clear its own attack on this
	/// one. The second call finds this side's target already cleared, so it stops after at most two
	/// calls.
	/// </summary>
	public void DoCombatCleanUp(Transform t)
	{
		if (DamageTarget && DamageTarget.transform == t)
		{
			DamageTarget.BeingAttacked = false;
			DamageTarget = null;
			SwingingSword = false;
			DamageTimer = 0.0f;
		}
		CharacterScript other = t.GetComponent<CharacterScript>();
		if (other && other.DamageTarget == this)
		{
			other.DoCombatCleanUp(transform);
		}
	}
	
	public int GetGeneralPlayerDirection()
	{
		// -1 when the player is to the left, 1 to the right. It is 0 at the same x, for objects
		// not tagged Enemy, and with no player.
		if (ThePlayer && tag == "Enemy")
		{
			if (ThePlayer.transform.position.x < transform.position.x)
			{
				return -1;
			}
			else if (ThePlayer.transform.position.x > transform.position.x)
			{
				return 1;
			}
		}
		return 0;
	}
	
	public void InitiateComboTimer()
	{
		// Each hit adds one and restarts the two-second window that DamageManager counts down.
		nComboCount++;
		fComboTimer = COMBO_TIME;
	}
	
	public int GetComboCount()
	{
		return nComboCount;
	}
	
	public bool WithInComboTime()
	{
		return fComboTimer > 0.0f;
	}
	
	public virtual void SetAIState(AISTATE eState)
	{
		// The previous state is recorded even when the new state is the same.
		PreviousAIState = AIState;
		AIState = eState;
	}
	
	// ---------------- level ----------------
	
	protected void KeepTrackOfTime()
	{
		// Only the player counts, with scaled frame time; nothing here resets it.
		if (AIType == AITYPE.AITYPE_PLAYER)
		{
			fCurrentTime += Time.deltaTime;
		}
	}
	
	public float GrabfCurrentTime
	{
		get { return fCurrentTime; }
	}
	
	// After a death: full health, standing at the last checkpoint passed (else the start).
	public void ReInitPlayerVars()
	{
		HitPoints = StartHitPoints;
		transform.position = LastCheckPoint ? LastCheckPoint.position : StartPos;
		MyRigidBody.isKinematic = false;
		MyRigidBody.velocity = Vector3.zero;
		// Turns the collider back into a solid one.
		collider.isTrigger = false;
		// Clears any climb and restores gravity.
		LetGoOfWall();
		SetMovementDirection(MOVEDIR.STOP_DIRECTION);
		// STILL also releases a held RUNNING state.
		SetMoveState(MOVEMENTSTATE.STILL);
		bParkourControl = false;
		fRollTime = 0.0f;
		DefendTimer = 0.0f;
		bRunDeathOnce = false;
		// A pending pause callback is dropped, so it cannot fire after the respawn.
		Func = null;
		UnPause();
		PlayAnim(ANIM_IdleRight_P_);
	}
	
	protected void KillCameraShake()
	{
		// mainCamera is set in Start from Camera.main.
		CameraShake theShake = mainCamera.GetComponent<CameraShake>();
		if (theShake)
		{
			theShake.KillCameraShake();
		}
	}
	
	public void PlaySound(string sClip, string sFolder)
	{
		// The folder carries its own trailing slash, e.g.
		// "AudioClips/Zorro_Dmge/Zorro_Death_Fall".
		audio.clip = (AudioClip)Resources.Load("AudioClips/" + sFolder + sClip, typeof(AudioClip));
		audio.Play();
	}
	
	protected void PlayDeathSound(bool bFall)
	{
		PlaySound(bFall ? "Zorro_Death_Fall" : "Zorro_Death_Water", "Zorro_Dmge/");
	}
	
	public void GetNonRepeatingSound(ref string sLast, string[] sSounds)
	{
		string sPick = sSounds[Random.Range(0, sSounds.Length)];
		// Draws again while the pick equals the last one. A single sound is allowed to repeat. The
		// pick is only stored, not played.
		while (sSounds.Length > 1 && sPick == sLast)
		{
			sPick = sSounds[Random.Range(0, sSounds.Length)];
		}
		sLast = sPick;
	}
}
