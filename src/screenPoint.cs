/*
 * Screen-space target: normalised x,y are scaled and offset into pixels, and a touch hits it when
 * strictly under 120 pixels away.
 */
using UnityEngine;

public class screenPoint {

	public Vector2 pos;
	public float detectRadius;
	
	public screenPoint(float x,float y, Vector2 offset, float scale) {
		pos= new Vector2(x*scale+offset.x, y*scale+offset.y);
		detectRadius=120f;
	}
	
	public bool withinRange(Vector2 touchPos) {
		float dist= Vector2.Distance(pos, touchPos);
		
		return (dist<detectRadius)? true : false;
	}
}
