/*
 * The Z gesture of zSwipe as a plain class: one touch traces four screen points in order.
 */
using UnityEngine;

public class TheSwipe
{
	private int nIndex;
	/// <summary>
	/// Targets traced in index order, 0 through 3.
	/// </summary>
	private screenPoint[] thePoints = new screenPoint[4];
	private bool bSwiping;
	private bool bZFinished;

	public bool GetZFinished
	{
		get { return bZFinished; }
	}

	public TheSwipe()
	{
		// Integer division of the width before conversion; the scale is half the screen width.
		float fScale = Screen.width / 2;
		Vector2 vOffset = new Vector2(Screen.width / 2 - 0.5f * fScale, Screen.height / 2 + 0.5f * fScale);
		thePoints[0] = new screenPoint(0.30f, -0.25f, vOffset, fScale);
		thePoints[1] = new screenPoint(0.95f, -0.25f, vOffset, fScale);
		thePoints[2] = new screenPoint(0.25f, -0.64f, vOffset, fScale);
		thePoints[3] = new screenPoint(1.05f, -0.62f, vOffset, fScale);
	}

	public void UpdateSwipe()
	{
		if (Input.touchCount == 0)
			return;

		Touch theTouch = Input.GetTouch(0);

		if (theTouch.phase == TouchPhase.Began)
		{
			// A trace starts only on point 0; the next move must reach point 1.
			if (thePoints[0].withinRange(theTouch.position))
			{
				nIndex = 1;
				bSwiping = true;
			}
		}
		else if (theTouch.phase == TouchPhase.Moved)
		{
			// bSwiping turns false at 4, which keeps nIndex inside the array.
			if (bSwiping && thePoints[nIndex].withinRange(theTouch.position))
			{
				nIndex += 1;
				if (nIndex == thePoints.Length)
				{
					// bZFinished is never cleared in this class, so it stays true once set.
					bZFinished = true;
					bSwiping = false;
				}
			}
		}
		else if (theTouch.phase == TouchPhase.Ended)
		{
			// Lifting the finger drops the trace. The next trace must begin on point 0 again.
			bSwiping = false;
		}
	}
}
