// Stand-in for the EZ GUI sprite library: SpriteRoot, SpriteBase, PackedSprite and SuperSprite.
using System.Collections.Generic;
using UnityEngine;

[System.Flags]
public enum ControlCopyFlags { Settings = 1, State = 2, All = 3 }

public class SpriteRoot : MonoBehaviour
{
	public enum WINDING_ORDER { CW, CCW }

	public WINDING_ORDER winding;

	public void SetWindingOrder(WINDING_ORDER order)
	{
		winding = order;
	}

	// Hidden while the sprite's renderer is switched off.
	public bool IsHidden()
	{
		return renderer != null && !renderer.enabled;
	}

	public virtual void Copy(SpriteRoot s)
	{
		Copy(s, ControlCopyFlags.All);
	}

	public virtual void Copy(SpriteRoot s, ControlCopyFlags flags)
	{
		winding = s.winding;
	}
}

public class SpriteBase : SpriteRoot
{
	public string curAnim;

	public void PlayAnim(string name)
	{
		curAnim = name;
	}
}

public class PackedSprite : SpriteBase
{
}

// Plays named animations; each runs for animLengths[name] seconds (scaled time), else 0.5 s.
public class SuperSprite : MonoBehaviour
{
	public string[] animations = new string[0];
	public Dictionary<string, float> animLengths = new Dictionary<string, float>();
	public string curAnim;
	private float fLeft;

	public void PlayAnim(string name)
	{
		curAnim = name;
		if (!animLengths.TryGetValue(name, out fLeft))
			fLeft = 0.5f;
	}

	public void PlayAnim(int index)
	{
		PlayAnim(animations[index]);
	}

	public void DoAnim(string name)
	{
		if (curAnim != name || !IsAnimating())
			PlayAnim(name);
	}

	public void StopAnim()
	{
		curAnim = null;
	}

	public bool IsAnimating()
	{
		return curAnim != null && fLeft > 0f;
	}

	void Update()
	{
		fLeft -= Time.deltaTime;
	}
}
