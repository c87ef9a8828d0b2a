/*
 * Turns mouse, touch and keyboard input into calls on the parent's character and attack scripts.
 * Each frame it returns early while a damage animation plays, then handles keys, then a click when
 * no touches exist, then every touch. A touch start lays out eight short and eight long target
 * points around itself. On release, a move past the short threshold is classified by the nearest
 * target into a zone and length, while shorter releases act as taps. The chosen zone is dispatched
 * once at the end of the frame, and centre holds trigger blocking.
 */
using UnityEngine;
using TouchZone = eTouchZone;
using SwipeLength = eSwipeLength;
using PLAYER_STATE = MOVEMENTSTATE;

public class testControl : MonoBehaviour {
	
	public Vector2 touchStart;
	public Vector2 touchEnd;
	public Vector2[] shortSwipes;
	public Vector2[] longSwipes;

	public float reqShortSwipeDistance;
	public float reqLongSwipeDistance;
	
	public TouchZone whatZone;
	public float shortestDistance;
	public float swipeDistance;
	public SwipeLength swipeLength;
	public string whatHappened;
	public float time;

	public float screenWidth;
	public float screenHeight;
	public float timeToHold;
	
	public CharacterScript cScript;
	public AttackScript aScript;
	/// <summary>
	/// Earliest Time.time at which another attack may start; each attack pushes it AttackSpeed
	/// seconds ahead, and ResetNextAttack clears it.
	/// </summary>
	private float nextAttack = 0.0f;

	public float AttackSpeed = 0.5f ;

	/// <summary>
	/// Thresholds actually used for swipe detection, set once in Start from the public values.
	/// </summary>
	private float targetReqSSwipeDist;
	private float targetReqLSwipeDist;
	
	
	public void ResetNextAttack()
	{
		nextAttack = 0f;
	}

	
	// Use this for initialization
	void Start () {
		shortSwipes = new Vector2[8];
		longSwipes = new Vector2[8];

		
		GameObject CharParent = transform.parent.gameObject;
		if(CharParent){
			cScript = (CharacterScript)CharParent.GetComponent("AIScript");
			aScript = (AttackScript)CharParent.GetComponent("AttackScript");
		}
		
		// On a device whose model name contains Xoom both thresholds are halved; for example, a
		// short distance of 100 becomes 50 pixels.
		targetReqSSwipeDist = IsDroidTablet() ? reqShortSwipeDistance * 0.5f : reqShortSwipeDistance;
		targetReqLSwipeDist = IsDroidTablet() ? reqLongSwipeDistance * 0.5f : reqLongSwipeDistance;
	}

	private bool IsDroidTablet()
	{
		//Note model will be empty on PC
		string ModelName = iPhoneSettings.model;

		if (ModelName.Contains("Xoom"))
		{
			return true;
		}

		return false;
	}
	
	
	// Update is called once per frame
	void Update () {
		// not in control state. still doing hurt, etc.
		if (cScript.Anim_CurrentAnim == "Dmge_Fr_P_" ||cScript.Anim_CurrentAnim == "Dmge_Bk_P_" )
					return;
		
		

		// keyboard input
		KeyboardControl();
		
		// mouse input
		swipeLength = SwipeLength.NONE;
		// Both are reset every frame, so a swipe result lasts one frame and the switch below acts
		// only on what this frame's input set.
		whatZone = TouchZone.NONE;
		
		// these wont work with water wall
		if (cScript.GetClimbWait() == CLIMBING_WAIT_STATE.CLIMB_NORMAL) {
			
			// The mouse path runs only when the pointer is not in the top-right corner (both
			// coordinates at 80% or more) and no touch is active. A click between 35% and 65% of
			// the width is a tap. A click elsewhere attacks toward its side, but only when the
			// cooldown has passed and the character is still.
			if ((Input.mousePosition.x < Screen.width*0.8f) || 
				Input.mousePosition.y < Screen.height*0.8f)
			if (Input.touchCount == 0) {
				if (Input.GetMouseButtonDown(0)) {
					// middle
					if ((Input.mousePosition.x < Screen.width*0.65f) && (Input.mousePosition.x > Screen.width*0.35f)) {
						cScript.TapInput(1);
					}
					
					else if (Time.time > nextAttack && cScript.MovementState == PLAYER_STATE.STILL) {
						if(Input.mousePosition.x > (Screen.width*0.65f)){
							aScript.Decide(true);
						}else{
							aScript.Decide(false);
						}
						nextAttack = Time.time + AttackSpeed;
					}
				}
			}
		}
		
				
		// detect input from touch devices
		foreach (Touch touch_ in Input.touches) {
			// began touch
			if (touch_.phase == TouchPhase.Began) {
				// spawn touch start point
				touchStart= touch_.position;
				
				// fill the swipes zone
				fillShortSwipes(touchStart);
				fillLongSwipes(touchStart);
				time= 0;
				
			} else if (touch_.phase == TouchPhase.Ended) {
				// reset time
				time= 0;
				
				// spawn touch end point
				touchEnd= touch_.position;
				
				// distance between start and end into class
				if (Vector2.Distance(touchStart, touchEnd) > targetReqSSwipeDist) {
					// Seeded with point 0 and compared with <=, so ties go to the later index. The
					// long loop continues from the short loop's best distance, so a long swipe
					// wins only when the end is at least as close to a long point. For example,
					// with thresholds 100 and 200, a release 170 pixels along +x is 30 from long
					// point 0 and 70 from short point 0, giving LONG_SWIPE at index 0.
					shortestDistance= Vector2.Distance(touchEnd, shortSwipes[0]);
					
					// check if it is a swipe. set nearest direction
					for (int i=0; i < 8; i++) {
						// iterate for each zone, find which zone end is closest to
						float distance= Vector2.Distance(touchEnd, shortSwipes[i]);
						
						// gets the shortest distance??
						if (distance <= shortestDistance) {
							shortestDistance= distance;
							
							// there is a distance so it is a swipe
							swipeLength= SwipeLength.SHORT_SWIPE;
							whatZone= (TouchZone) i;
						}
					}
					
					for (int i=0; i < 8; i++) {
						float distance= Vector2.Distance(touchEnd, longSwipes[i]);
						
						if (distance <= shortestDistance) {
							shortestDistance= distance;
							swipeLength= SwipeLength.LONG_SWIPE;
							whatZone= (TouchZone)i;
						}
					}
					
				} else {
					// Attack if touch not in Middle. can modiy()
					if ((touch_.position.x < Screen.width*0.8f) || 
						touch_.position.y < Screen.height*0.8f) {
					// A short release in the middle band stops the character; elsewhere it attacks
					// toward a side when off cooldown and still.
					if ((touch_.position.x < Screen.width*0.65f) && (touch_.position.x > Screen.width*0.35f)) {
						// no attack because it's a tap
						cScript.CheckStop();
					}

					else if (Time.time > nextAttack && cScript.MovementState == PLAYER_STATE.STILL) {
						nextAttack = Time.time + AttackSpeed;
						if(touch_.position.x > (Screen.width*0.65f)){
							aScript.Decide(true);
						}else{
							aScript.Decide(false);
						}
					}
					
					
					
					// do not move
					whatZone= TouchZone.NONE;
					swipeLength= SwipeLength.TOUCH;
					}
				}
			// touch did not move
			} else if (touch_.phase == TouchPhase.Stationary) {
				// Hold time grows only on stationary frames; once it passes timeToHold, a touch in
				// the middle band blocks on every such frame.
				time+= Time.deltaTime;
				
				// block
				if (time > timeToHold) {
					// Block if touch in middle. can modiy()
					if ((touch_.position.x < Screen.width*0.65f) && (touch_.position.x > Screen.width*0.35f)) {
						cScript.CheckBlockStuffs();
						
						whatZone= TouchZone.NONE;
						swipeLength= SwipeLength.HOLD;	
					}
				}
			}
			
			// Lifting a finger while the block pose plays ends the block.
			if(touch_.phase == TouchPhase.Ended && cScript.Anim_CurrentAnim == "Atk_Block_St")
			{
				cScript.SetDefendTimer(0.0f);
				cScript.PlayAnim("Atk_Block_End");
			}
			
		}
		
		
		// Only one zone is acted on per frame; a tap leaves TOUCH, which the NONE branch ignores,
		// and nothing in this class sets DOUBLE.
		switch (whatZone) {
		case TouchZone.NONE:
			
			if (swipeLength == SwipeLength.NONE) {
			}  else if (swipeLength == SwipeLength.HOLD) {
				cScript.HoldInput((int) swipeLength);
			} else if (swipeLength == SwipeLength.DOUBLE) {
				cScript.DoubleTapInput((int)swipeLength);
			}
			
			break;	
		case TouchZone.RIGHT:
			cScript.RightInput(1f);
			break;
		case TouchZone.DOWN_RIGHT:			
			cScript.DownRightInput(1f);
			break;
		case TouchZone.DOWN:
			cScript.DownInput(1f);
			break;
		case TouchZone.DOWN_LEFT:
			cScript.DownLeftInput(1f);
			break;
		case TouchZone.LEFT:
			cScript.LeftInput(1f);
			break;
		case TouchZone.UP_LEFT:
			cScript.UpLeftInput(1f);
			break;
		case TouchZone.UP:
			cScript.UpInput(1f);
			break;
		case TouchZone.UP_RIGHT:
			cScript.UpRightInput(1f);
			break;
		}		
	}
	
	// fills the zone for detection
	private void fillShortSwipes(Vector2 origin) {
		for (int i=0; i < 8; i++) {
			// Target i sits at i*45 degrees around the origin at the short threshold distance: 0
			// is +x, 2 is +y, 4 is -x and 6 is -y.
			float theta = (i*45);                   
			float x = Mathf.Cos(theta * Mathf.Deg2Rad) * targetReqSSwipeDist;
			float y = Mathf.Sin (theta * Mathf.Deg2Rad) * targetReqSSwipeDist;
			
			shortSwipes[i].x= (x + origin.x);
			shortSwipes[i].y= (y + origin.y);
		}
	}
	
	/// <summary>
	/// Same eight-point layout as fillShortSwipes, at the long threshold distance.
	/// </summary>
	private void fillLongSwipes(Vector2 origin) {
		for (int i=0; i < 8; i++) {
			float theta = (i*45);                   
			float x = Mathf.Cos(theta * Mathf.Deg2Rad) * targetReqLSwipeDist;
			float y = Mathf.Sin (theta * Mathf.Deg2Rad) * targetReqLSwipeDist;
			
			longSwipes[i].x= (x + origin.x);
			longSwipes[i].y= (y + origin.y);
		}
	}
	
	private void KeyboardControl() {
		if (Input.GetKeyDown(KeyCode.E)) {
			cScript.UpRightInput(1f);
		}
		
		if (Input.GetKeyDown(KeyCode.Q)) {
			cScript.UpLeftInput(1f);
		}
		
		if (Input.GetKeyDown(KeyCode.W)) {
			// W passes -1 to UpInput, while every other key passes 1.
			cScript.UpInput(-1f);
		}
		
		if (Input.GetKeyDown(KeyCode.S)) {
			cScript.DownInput(1f);
		}
		
		if (Input.GetKeyDown(KeyCode.A)) {
			cScript.LeftInput(1f);
		}
		
		if (Input.GetKeyDown(KeyCode.D)) {
			cScript.RightInput(1f);
		}
		
	}
}
