/*
 * Drives a sprite character through a CharacterController. While it is grounded, the Run Left and
 * Run Right buttons start running and set the facing, and Jump adds upward speed. Gravity is
 * applied every frame before the move. Facing is shown by switching the winding order of all child
 * PackedSprites: a turn animation plays on a change of direction, and the run animation restarts
 * whenever nothing is animating. The local camera slides toward the running side.
 */
using UnityEngine;

public class moveCharacter : MonoBehaviour {
	
	public Transform localCamera;
	private PackedSprite[] sprites;
	public bool isRunning = false;
	
	public float runSpeed = 20;
	public float jumpSpeed = 25;
	public float gravity = 45;	
	public float CameraMoveSpeed = 1;
	
	private Vector3 moveDirection = Vector3.zero;
	private bool isFacingRight = true;
	
	void Awake() {
		sprites = GetComponentsInChildren<PackedSprite>();
	}
	
	// Update is called once per frame
	void Update() {
		CharacterController controller = GetComponent<CharacterController>();		
		SuperSprite spr = GetComponent<SuperSprite>();		
		
		if (controller.isGrounded) {
			float directionFactor = 0f;
			
			// Nothing in this class sets isRunning back to false, so once running starts the
			// horizontal speed is rebuilt on every grounded frame from facing and runSpeed.
			if (isRunning) {
				if (isFacingRight) directionFactor = 1f;
				if (!isFacingRight) directionFactor = -1f;
				
				moveDirection = new Vector3(directionFactor, 0, 0);
				moveDirection = transform.TransformDirection(moveDirection);
				moveDirection *= runSpeed;	
			}
			
			// Setting y only while grounded is what launches a jump; airborne frames skip this
			// whole block, so the x speed held at take-off carries through the air.
			if (Input.GetButton("Jump")) {
				moveDirection.y = jumpSpeed;
				
				spr.DoAnim("jump");
			}
			
			// check if running right button is down
			if (Input.GetButtonDown("Run Right") && !Input.GetButton ("Jump"))  {
				
				// check if currently face left
				if (!isFacingRight) {
					// Turning right from left first sets CCW for the turn animation; the run
					// branch below switches to CW only after the turn stops animating.
					foreach (PackedSprite s in sprites) {
						s.SetWindingOrder(SpriteRoot.WINDING_ORDER.CCW);
					}
					spr.DoAnim("turn");
				}
				
				isRunning = true;
				isFacingRight = true;			
			}
			
			// check if running already animated .IsAnimating()
			if (isRunning && isFacingRight && !spr.IsAnimating()) {
				foreach (PackedSprite s in sprites) {
					s.SetWindingOrder(SpriteRoot.WINDING_ORDER.CW);
				}
				
				spr.DoAnim("run");
			}
				
			
			if (Input.GetButtonDown("Run Left") && !Input.GetButton ("Jump")){
				
				// check if currently face right
				if (isFacingRight) {
					foreach (PackedSprite s in sprites) {
						s.SetWindingOrder(SpriteRoot.WINDING_ORDER.CW);
					}
					spr.DoAnim("turn");
				}
				
				isFacingRight = false;
				isRunning = true;
			}
			// check if running left animated
			if (isRunning && !isFacingRight && !spr.IsAnimating()) {
				foreach (PackedSprite s in sprites) {
					s.SetWindingOrder(SpriteRoot.WINDING_ORDER.CCW);
				}
			
				spr.DoAnim("run");
				
			}
		}
		
		// don't want to continue running if you let go of all the arrow keys
		if (!isRunning) moveDirection.x = 0;
		// Gravity accumulates into y every frame, grounded or not; for example, with gravity 45 at
		// 60 frames per second, y drops by 0.75 each frame.
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);

		// Camera Movement on parallax layers
		if (isRunning) {
			if (!isFacingRight) {
				// The camera moves only while its local x is inside -5..5, so it can pass the
				// limit by at most one frame's step.
				if (localCamera.transform.localPosition.x > -5) {
					localCamera.transform.Translate(-CameraMoveSpeed * Time.deltaTime, 0, 0);
				}
			}	
			
			if (isRunning) {
				if (isFacingRight) {
					if (localCamera.transform.localPosition.x < 5) {
						localCamera.transform.Translate(CameraMoveSpeed * Time.deltaTime, 0, 0);
					}
				}
			}
		}
	
		
		
	}
	
	
	/// <summary>
	/// Plays land on entering any trigger, whatever it is.
	/// </summary>
	void OnTriggerEnter() {
		SuperSprite spr = GetComponent<SuperSprite>();
		spr.PlayAnim("land");
	}
}
