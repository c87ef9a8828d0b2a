/*
 * Holds a stored camera size and a per-area size value.
 */
using UnityEngine;

public class BounceBackCamera : MonoBehaviour {
	float storeSize;
	public float SizeForArea = 9f;
	public void SetPrevSize(float size) { storeSize = size; }
	public float GetStoredSize() { return storeSize; }
}
