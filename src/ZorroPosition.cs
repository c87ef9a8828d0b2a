/*
 * Draws a green wire rectangle of the given size at the object's x and y, at fixed z 0.59, while
 * On is set.
 */
using UnityEngine;

public class ZorroPosition : MonoBehaviour {
	public Vector2 size = new Vector2(400.0f, 120.0f);
	public bool On = true;

	void OnDrawGizmos () {
		if( On )
		{
			Gizmos.color = new Color( 0.1f, 1.0f, 0.1f, 1.0f);
			Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y, 0.59f), new Vector3( size.x, size.y, 0.0f));
		}
	}
}
