/*
 * Spins its own Transform about the local forward axis at speed degrees per second, scaled by
 * Time.deltaTime so it does not depend on frame rate; togglePauseRotation flips a flag that
 * suspends or resumes the spin.
 */
using UnityEngine;

/// <summary>
/// Rotates this Transform at a given speed
/// Attach to a GameObject to have it rotate
/// </summary>
public class CubeRotator : MonoBehaviour
{
	private Transform cube;
	public float speed = 15.0f;
	private bool shouldRotate = true;
	
	// Caches a reference to the cube's Transform for
	// better performance
	void Start()	
	{
		cube = GetComponent<Transform>();
	}
	
	void Update()
	{
		// update the rotation of the cube if shouldRotate is 
		// true
		if(shouldRotate == true)
		{
			// For example, a speed of 15 turns a quarter circle in 6 seconds.
			cube.Rotate(Vector3.forward, Time.deltaTime * speed);
		}
	}
	
	/// <summary>
	/// toggles rotation of the cube - this is called from the GCTestObject to pause and restart rotation
	/// </summary>
	public void togglePauseRotation()
	{
		Debug.Log("toggle pause");
		shouldRotate = !shouldRotate;
	}
}
