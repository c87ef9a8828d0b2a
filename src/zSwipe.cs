/*
 * Detects a gesture traced through four screen points in order, using only the first touch. The
 * touch must begin within range of point 0; after that, each Moved event tests only the next point
 * and advances the index, and reaching all four sets zorro. Lifting the finger stops tracing but
 * leaves zorro and started set. OnGUI draws the points and the status labels.
 */
using UnityEngine;

public class zSwipe : MonoBehaviour {
	
	private int i;
	public screenPoint[] points= new screenPoint[4];
	public float scale=1;
	public bool swiping;
	public Texture2D circle;
	public Vector2 offset;
	public bool zorro;
	public bool started;
	
	// Use this for initialization
	void Start () {
		// The layout scales with half the screen width, and offset puts normalised (0,0) half a
		// scale left of and above the centre; for example, a 1000x600 screen gives scale 500 and
		// offset (250,550).
		scale=Screen.width/2;
		offset= new Vector2(Screen.width/2-0.5f*scale, Screen.height/2+0.5f*scale);
		addPoints();
		
		Debug.Log(scale);
	}
	
	// Update is called once per frame
	void Update () {
		// no touches, not do anything
		if (Input.touchCount==0) return;
		
		// get one touch only
		Touch touch = Input.GetTouch(0);
		
		// else do a check
		// began, touch the first one
		
		if (touch.phase==TouchPhase.Began) {
			if (points[0].withinRange(touch.position)) {
				Debug.Log ("started");
				started=true;
				
				i=1;
				swiping=true;
				
			}
		} else if (touch.phase ==TouchPhase.Moved) {

			// Debug message helps (live view) 
			// remember STATUS bar off to make it correlated for Mobile
			if (swiping) {
				if (points[i].withinRange(touch.position)) {
						Debug.Log ("touched point "+i);
					i+=1;
					// Stopping at i equal to points.Length ends swiping before points[i] would be
					// read past the last point.
					if (i==points.Length) {
						Debug.Log ("Zorro!");
						zorro=true;
						swiping=false;
					}
				}
			}
		} else if (touch.phase ==TouchPhase.Ended) {
			// not zorro
			swiping=false;
			
		}
	}
	
	// add points from the png.
	void addPoints() {
		points[0]=new screenPoint( 0.30f,-0.25f, offset, scale);
		points[1]=new screenPoint( 0.95f, -0.25f,offset, scale);
		points[2]=new screenPoint( 0.25f, -0.64f,offset, scale);
		points[3]=new screenPoint( 1.05f, -0.62f,offset, scale);
	}
	
	// gui needs some help
	// draw it for me please
	void OnGUI() {
		foreach (screenPoint p in points) {
			debugDraw(p.pos);
		}
		
		
		if (zorro) GUI.Label(new Rect(100,200,160,40),"ZORRO!");
		if (started) GUI.Label(new Rect(100,220,160,40),"started");
		GUI.Label(new Rect(100,240,300,40),"touched point: "+i);

	}
	
	void debugDraw(Vector2 point) {
		// GUI space has y running downward while touch positions have y upward, so y is flipped,
		// and the 10x10 square is centred on the point.
		GUI.DrawTexture(new Rect(point.x-5,Screen.height-point.y-5, 10,10),circle);
		
	}
}
