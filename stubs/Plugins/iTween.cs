// Stand-in for the iTween tweening library: ValueTo and Stop only.
using System;
using System.Collections;
using UnityEngine;

// A tween runs as a component on its target: after "delay" it sends "onstart", then each frame
// "onupdate" with the value going linearly from "from" to "to" over "time" (scaled), then "oncomplete".
public class iTween : MonoBehaviour
{
	private Hashtable args;
	private float fFrom, fTo, fTime, fDelay, fElapsed;
	private bool bStarted;

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = (iTween)target.AddComponent(typeof(iTween));
		tween.args = args;
		tween.fFrom = Convert.ToSingle(args["from"]);
		tween.fTo = Convert.ToSingle(args["to"]);
		tween.fTime = Convert.ToSingle(args["time"]);
		tween.fDelay = Convert.ToSingle(args["delay"]);
	}

	// Ends every tween on the target without its callbacks.
	public static void Stop(GameObject target)
	{
		iTween tween;
		while ((tween = target.GetComponent<iTween>()) != null)
			DestroyImmediate(tween);
	}

	void Update()
	{
		fElapsed += Time.deltaTime;
		if (fElapsed < fDelay)
			return;
		if (!bStarted)
		{
			bStarted = true;
			Send("onstart", null);
		}
		float t = fTime > 0f ? Math.Min(1f, (fElapsed - fDelay) / fTime) : 1f;
		Send("onupdate", fFrom + (fTo - fFrom) * t);
		if (t >= 1f)
		{
			Destroy(this);
			Send("oncomplete", null);
		}
	}

	void Send(string key, object value)
	{
		if (args[key] != null)
			gameObject.SendMessage((string)args[key], value);
	}
}
