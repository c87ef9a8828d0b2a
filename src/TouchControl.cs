/*
 * Classifies the first touch once a frame, as testControl does: a swipe's zone and length, a tap's
 * or hold's region. Each result lasts one frame.
 */
using UnityEngine;

public enum eTouchZone
{
	RIGHT,
	UP_RIGHT,
	UP,
	UP_LEFT,
	LEFT,
	DOWN_LEFT,
	DOWN,
	DOWN_RIGHT,
	NONE
}

public enum eSwipeLength
{
	NONE,
	SHORT_SWIPE,
	LONG_SWIPE,
	TOUCH,
	HOLD,
	DOUBLE
}

public enum eTapRegion
{
	eTapRegion_None,
	eTapRegion_Center,
	eTapRegion_SideLeft,
	eTapRegion_SideRight
}

public class TouchControl
{
	private float fShortSwipe;
	private float fLongSwipe;
	private float fHoldTime;
	private float fTime;
	private float fLastTime;
	private Vector2 vTouchStart;
	private eTouchZone theTouchZone = eTouchZone.NONE;
	private eTapRegion theTapRegion = eTapRegion.eTapRegion_None;
	private eSwipeLength theSwipeLength = eSwipeLength.NONE;

	public eTouchZone GetTouchZone
	{
		get { return theTouchZone; }
		set { theTouchZone = value; }
	}

	public eTapRegion GetTapRegion
	{
		get { return theTapRegion; }
		set { theTapRegion = value; }
	}

	public eSwipeLength GetSwipeLength
	{
		get { return theSwipeLength; }
	}

	public TouchControl(float fShort, float fLong, float fHold)
	{
		fShortSwipe = fShort;
		fLongSwipe = fLong;
		fHoldTime = fHold;
	}

	public void UpdateSwipeState()
	{
		// Reset on every call, so each result lasts exactly one frame.
		theTouchZone = eTouchZone.NONE;
		theTapRegion = eTapRegion.eTapRegion_None;
		theSwipeLength = eSwipeLength.NONE;
		// real time, so a hold also counts while a tutorial pauses the game (timeScale 0)
		float fFrameTime = Time.realtimeSinceStartup - fLastTime;
		fLastTime = Time.realtimeSinceStartup;

		if (Input.touchCount == 0)
			return;

		Touch theTouch = Input.GetTouch(0);

		if (theTouch.phase == TouchPhase.Began)
		{
			vTouchStart = theTouch.position;
			fTime = 0;
		}
		else if (theTouch.phase == TouchPhase.Stationary)
		{
			// Only stationary frames add time. Moved frames neither add nor reset, and Began
			// resets.
			fTime += fFrameTime;
			if (fTime > fHoldTime)
			{
				// Reported again on every stationary frame past fHoldTime.
				theSwipeLength = eSwipeLength.HOLD;
				theTapRegion = RegionAt(theTouch.position.x);
			}
		}
		else if (theTouch.phase == TouchPhase.Ended)
		{
			fTime = 0;
			float fDistance = Vector2.Distance(vTouchStart, theTouch.position);
			// A release farther than fShortSwipe from the start is a swipe; otherwise it is a
			// touch.
			if (fDistance > fShortSwipe)
			{
				// nearest of the eight points around the start, 45 degrees apart from +x
				float fShortest = Vector2.Distance(theTouch.position, new Vector2(vTouchStart.x + fShortSwipe, vTouchStart.y));
				for (int i = 0; i < 8; i++)
				{
					float fTheta = i * 45 * Mathf.Deg2Rad;
					Vector2 vPoint = new Vector2(vTouchStart.x + Mathf.Cos(fTheta) * fShortSwipe, vTouchStart.y + Mathf.Sin(fTheta) * fShortSwipe);
					float fPointDistance = Vector2.Distance(theTouch.position, vPoint);
					if (fPointDistance <= fShortest)
					{
						fShortest = fPointDistance;
						theTouchZone = (eTouchZone)i;
					}
				}
				// Only a distance strictly beyond fLongSwipe counts as long.
				theSwipeLength = fDistance > fLongSwipe ? eSwipeLength.LONG_SWIPE : eSwipeLength.SHORT_SWIPE;
			}
			else
			{
				theSwipeLength = eSwipeLength.TOUCH;
				theTapRegion = RegionAt(theTouch.position.x);
			}
		}
	}

	private eTapRegion RegionAt(float fX)
	{
		// The center is strictly between 35% and 65% of the width. On a 480-wide screen, x 168
		// gives SideLeft, 312 gives SideRight, and 240 gives Center.
		if (fX < Screen.width * 0.65f && fX > Screen.width * 0.35f)
			return eTapRegion.eTapRegion_Center;
		else if (fX <= Screen.width * 0.35f)
			return eTapRegion.eTapRegion_SideLeft;
		return eTapRegion.eTapRegion_SideRight;
	}
}
