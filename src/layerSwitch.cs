/*
 * Moves the object carrying it between five depth layers when the player taps or clicks a named
 * switch object, fading the layer it leaves and restoring the one it returns to. A hit on a
 * forward or back switch sets a direction flag, records the target object's position as endPos and
 * steps currentLayer at once. Each frame Update then eases the position toward endPos with gravity
 * off, hands endPos.z to the camera script and fades the relevant layer's materials. When z passes
 * the layer's threshold it snaps to endPos, restores gravity and clears the flag.
 */
using UnityEngine;

public class layerSwitch : MonoBehaviour {

	/// <summary>
	/// Filled in Start from the objects tagged layer_1 to layer_5, replacing anything assigned in
	/// the inspector.
	/// </summary>
	public GameObject[] Layer1;
	public GameObject[] Layer2;
	public GameObject[] Layer3;
	public GameObject[] Layer4;
	public GameObject[] Layer5;

	public CURRENT_LAYER currentLayer;

	public bool movingForward;
	public bool movingBackward;

	/// <summary>
	/// Read as a precondition for switching; nothing in this class sets it.
	/// </summary>
	public bool inSwitchTrigger;

	public CameraScript myCameraScript;

	private int layerNumber;

	public Vector3 startPos;
	public Vector3 endPos;

	public float layerMoveSpeed = 0.5f;
	public float fadeOutSpeed = 2.0f;
	/// <summary>
	/// For a layer whose enum value is n, the move counts as arrived near z =
	/// layerSeperation*(n-1).
	/// </summary>
	private float layerSeperation = 10.0f;

	// Use this for initialization
	void Start () {

		Layer1 = GameObject.FindGameObjectsWithTag ("layer_1");
		Layer2 = GameObject.FindGameObjectsWithTag ("layer_2");
		Layer3 = GameObject.FindGameObjectsWithTag ("layer_3");
		Layer4 = GameObject.FindGameObjectsWithTag ("layer_4");
		Layer5 = GameObject.FindGameObjectsWithTag ("layer_5");

		currentLayer = CURRENT_LAYER.LAYER_1;

	}
	
	// Update is called once per frame
	void Update () {
		
		// Switch object names are built from this number: with layerNumber 2, a hit on ForwardToL3
		// moves forward and one on BackToL1 moves back.
		layerNumber = (int)currentLayer;


		// Touch and mouse input run the same checks; a switch is accepted only inside the trigger
		// and when no move is under way, so a second tap mid-move is ignored.
		foreach( Touch pToach in Input.touches )
		{
			Ray r = Camera.main.ScreenPointToRay(pToach.position);
			
			RaycastHit hit;
			
			if ( Physics.Raycast(r, out hit, Mathf.Infinity) )
			{
				if (hit.collider.gameObject.name == ("ForwardToL" + (layerNumber + 1)) && inSwitchTrigger == true && movingForward == false && movingBackward == false)
				{
					movingForward = true;
					movingBackward = false;
					//move forward
					endPos = GameObject.Find ("BackToL" + layerNumber).transform.position;
					// endPos comes from BackToL of the layer being left, looked up before
					// moveIntoScene advances currentLayer.
					moveIntoScene();
				}
				
				else if (hit.collider.gameObject.name == ("BackToL" + (layerNumber - 1)) && inSwitchTrigger == true && movingForward == false && movingBackward == false)
				{
					movingForward = false;
					movingBackward = true;
					//move back
					endPos = GameObject.Find ("ForwardToL" + layerNumber).transform.position;
					// Going back, the destination is the current layer's ForwardToL object, looked
					// up before moveOutOfScene steps the layer down.
					moveOutOfScene();
				}
				
			}
		}
		
		if (Input.GetMouseButtonDown (0)) 
		{
			Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			
			if ( Physics.Raycast(r, out hit, Mathf.Infinity) ) 
			{
				// Same checks as the touch path, on the frame the left mouse button goes down.
				if (hit.collider.gameObject.name == ("ForwardToL" + (layerNumber + 1)) && inSwitchTrigger == true && movingForward == false && movingBackward == false) 
				{
					movingForward = true;
					movingBackward = false;
					//move forward
					endPos = GameObject.Find ("BackToL" + layerNumber).transform.position;
					moveIntoScene();
				} 

				else if (hit.collider.gameObject.name == ("BackToL" + (layerNumber - 1)) && inSwitchTrigger == true && movingForward == false && movingBackward == false) 
				{
					movingForward = false;
					movingBackward = true;
					//move back
					endPos = GameObject.Find ("ForwardToL" + layerNumber).transform.position;
					moveOutOfScene();
				}
				
			} 
		
		}

		// The switch runs on the layer already advanced, so case LAYER_2 handles the move from
		// layer 1 and fades Layer1; LAYER_1 cannot be reached going forward and does nothing.
		if (movingForward == true) 
		{
			switch(currentLayer)
			{
			case CURRENT_LAYER.LAYER_1:
				break;

			case CURRENT_LAYER.LAYER_2:
				// The camera script receives the destination depth every frame of the move.
				myCameraScript.zModify = endPos.z;
				// Gravity is off during the move so the rigidbody does not fall while its position
				// is set directly.
				rigidbody.useGravity = false;
				startPos = transform.position;
				// startPos is the current position each frame, so this Lerp covers a fixed
				// fraction of the remaining gap: with layerMoveSpeed 0.5 at 60 fps, about 0.8% per
				// frame, slowing near endPos and never reaching it alone.
				transform.position = Vector3.Lerp(startPos, endPos, Time.deltaTime * layerMoveSpeed);
				//layer 1
				foreach(GameObject obj in Layer1)
				{
					// Reading renderer.material gives each object its own material instance; alpha
					// drops by deltaTime*fadeOutSpeed of what remains, from 1 to about 0.967 in
					// one 60 fps frame, and the fade stops when the move ends.
					Color originalColor4Mat = obj.renderer.material.color;
				
					Color endColor4Mat = obj.renderer.material.color;
					endColor4Mat.a = 0.0f;

					obj.renderer.material.color = Color.Lerp( originalColor4Mat, endColor4Mat, Time.deltaTime * fadeOutSpeed);
				}
				// The 0.1 tolerance lets the asymptotic Lerp finish: for enum value 3 and
				// separation 10 the move ends once z reaches 19.9, then snaps to endPos and
				// gravity returns.
				if(transform.position.z >= (layerSeperation * ((int)currentLayer-1) - 0.1)){
					movingForward = false;
					rigidbody.useGravity = true;
					transform.position = endPos;
				}
				break;
			
			case CURRENT_LAYER.LAYER_3:
				myCameraScript.zModify = endPos.z;
				rigidbody.useGravity = false;
				startPos = transform.position;
				transform.position = Vector3.Lerp(startPos, endPos, Time.deltaTime * layerMoveSpeed);
				//layer 2
				foreach(GameObject obj in Layer2)
				{
					Color originalColor4Mat = obj.renderer.material.color;
					
					Color endColor4Mat = obj.renderer.material.color;
					endColor4Mat.a = 0.0f;
					
					obj.renderer.material.color = Color.Lerp( originalColor4Mat, endColor4Mat, Time.deltaTime * fadeOutSpeed);
				}
				if(transform.position.z >= (layerSeperation * ((int)currentLayer-1) - 0.1))
				{
					movingForward = false;
					rigidbody.useGravity = true;
					transform.position = endPos;
				}
				break;
				
			case CURRENT_LAYER.LAYER_4:
				myCameraScript.zModify = endPos.z;
				rigidbody.useGravity = false;
				startPos = transform.position;
				transform.position = Vector3.Lerp(startPos, endPos, Time.deltaTime * layerMoveSpeed);
				//layer 3
				foreach(GameObject obj in Layer3)
				{
					Color originalColor4Mat = obj.renderer.material.color;
					
					Color endColor4Mat = obj.renderer.material.color;
					endColor4Mat.a = 0.0f;
					
					obj.renderer.material.color = Color.Lerp( originalColor4Mat, endColor4Mat, Time.deltaTime * fadeOutSpeed);
				}
				if(transform.position.z >= (layerSeperation * ((int)currentLayer-1) - 0.1))
				{
					movingForward = false;
					rigidbody.useGravity = true;
					transform.position = endPos;
				}
				break;
				
			case CURRENT_LAYER.LAYER_5:
				myCameraScript.zModify = endPos.z;
				rigidbody.useGravity = false;
				startPos = transform.position;
				transform.position = Vector3.Lerp(startPos, endPos, Time.deltaTime * layerMoveSpeed);
				//layer 4
				foreach(GameObject obj in Layer4)
				{
					Color originalColor4Mat = obj.renderer.material.color;
					
					Color endColor4Mat = obj.renderer.material.color;
					endColor4Mat.a = 0.0f;
					
					obj.renderer.material.color = Color.Lerp( originalColor4Mat, endColor4Mat, Time.deltaTime * fadeOutSpeed);
				}
				if(transform.position.z >= (layerSeperation * ((int)currentLayer-1) - 0.1))
				{
					movingForward = false;
					rigidbody.useGravity = true;
					transform.position = endPos;
				}
				break;
			}
		}
		
		else if(movingBackward == true)
		{
			// Backward cases run on the layer already stepped down and fade that layer back to
			// full alpha, the one faded out when it was left; LAYER_5 cannot be reached going
			// back.
			switch(currentLayer)
			{
				case CURRENT_LAYER.LAYER_1:
				myCameraScript.zModify = endPos.z;
				rigidbody.useGravity = false;
				startPos = transform.position;
				transform.position = Vector3.Lerp(startPos, endPos, Time.deltaTime * layerMoveSpeed);
				//layer 1
				foreach(GameObject obj in Layer1)
				{
					Color originalColor4Mat = obj.renderer.material.color;
					
					Color endColor4Mat = obj.renderer.material.color;
					endColor4Mat.a = 1.0f;
					
					obj.renderer.material.color = Color.Lerp( originalColor4Mat, endColor4Mat, Time.deltaTime * fadeOutSpeed);
				}
				// Mirror of the forward test: z at or below layerSeperation*(n-1)+0.1, for example
				// 10.1 for enum value 2.
				if(transform.position.z <= (layerSeperation * ((int)currentLayer-1) + 0.1))
				{
					movingBackward = false;
					rigidbody.useGravity = true;
					transform.position = endPos;
				}
				break;
				
				case CURRENT_LAYER.LAYER_2:
				myCameraScript.zModify = endPos.z;
				rigidbody.useGravity = false;
				startPos = transform.position;
				transform.position = Vector3.Lerp(startPos, endPos, Time.deltaTime * layerMoveSpeed);
				//layer 2
				foreach(GameObject obj in Layer2)
				{
					Color originalColor4Mat = obj.renderer.material.color;
					
					Color endColor4Mat = obj.renderer.material.color;
					endColor4Mat.a = 1.0f;
					
					obj.renderer.material.color = Color.Lerp( originalColor4Mat, endColor4Mat, Time.deltaTime * fadeOutSpeed);
				}
				if(transform.position.z <= (layerSeperation * ((int)currentLayer-1) + 0.1))
				{
					movingBackward = false;
					rigidbody.useGravity = true;
					transform.position = endPos;
				}
				break;

				case CURRENT_LAYER.LAYER_3:
				myCameraScript.zModify = endPos.z;
				rigidbody.useGravity = false;
				startPos = transform.position;
				transform.position = Vector3.Lerp(startPos, endPos, Time.deltaTime * layerMoveSpeed);
				//layer 3
				foreach(GameObject obj in Layer3)
				{
					Color originalColor4Mat = obj.renderer.material.color;
					
					Color endColor4Mat = obj.renderer.material.color;
					endColor4Mat.a = 1.0f;
					
					obj.renderer.material.color = Color.Lerp( originalColor4Mat, endColor4Mat, Time.deltaTime * fadeOutSpeed);
				}
				if(transform.position.z <= (layerSeperation * ((int)currentLayer-1) + 0.1))
				{
					movingBackward = false;
					rigidbody.useGravity = true;
					transform.position = endPos;
				}
				break;

				case CURRENT_LAYER.LAYER_4:
				myCameraScript.zModify = endPos.z;
				rigidbody.useGravity = false;
				startPos = transform.position;
				transform.position = Vector3.Lerp(startPos, endPos, Time.deltaTime * layerMoveSpeed);
				//layer 4
				foreach(GameObject obj in Layer4)
				{
					Color originalColor4Mat = obj.renderer.material.color;
					
					Color endColor4Mat = obj.renderer.material.color;
					endColor4Mat.a = 1.0f;
					
					obj.renderer.material.color = Color.Lerp( originalColor4Mat, endColor4Mat, Time.deltaTime * fadeOutSpeed);
				}
				if(transform.position.z <= (layerSeperation * ((int)currentLayer-1) + 0.1))
				{
					movingBackward = false;
					rigidbody.useGravity = true;
					transform.position = endPos;
				}
				break;

				case CURRENT_LAYER.LAYER_5:
				break;
			}			
		}
	}
	
	/// <summary>
	/// Advances one layer, staying at LAYER_5 when already there.
	/// </summary>
	public void moveIntoScene()
	{
		switch(currentLayer)
		{
			case CURRENT_LAYER.LAYER_1:
				currentLayer = CURRENT_LAYER.LAYER_2;
				break;
				
			case CURRENT_LAYER.LAYER_2:
				currentLayer = CURRENT_LAYER.LAYER_3;
				break;

			case CURRENT_LAYER.LAYER_3:
				currentLayer = CURRENT_LAYER.LAYER_4;
				break;

			case CURRENT_LAYER.LAYER_4:
				currentLayer = CURRENT_LAYER.LAYER_5;
				break;
				
			case CURRENT_LAYER.LAYER_5:
				break;
		}
	}
	
	/// <summary>
	/// Steps back one layer, staying at LAYER_1.
	/// </summary>
	void moveOutOfScene()
	{
		switch(currentLayer)
		{
			case CURRENT_LAYER.LAYER_1:
				break;
				
			case CURRENT_LAYER.LAYER_2:
				currentLayer = CURRENT_LAYER.LAYER_1;
				break;
				
			case CURRENT_LAYER.LAYER_3:
				currentLayer = CURRENT_LAYER.LAYER_2;
				break;

			case CURRENT_LAYER.LAYER_4:
				currentLayer = CURRENT_LAYER.LAYER_3;
				break;
				
			case CURRENT_LAYER.LAYER_5:
				currentLayer = CURRENT_LAYER.LAYER_4;
				break;
		}
	}
}
