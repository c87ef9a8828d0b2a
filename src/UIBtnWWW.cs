/*
 * Button that opens its URL after a delay when its invoke event fires, but only if the device
 * reports some internet reachability. Copy carries the URL across between two such buttons.
 */
using UnityEngine;

/// Use to support web links in your games / apps
/// Must set the URL at minimum
/// Make sure doubleClickTimeWindow is long enough to allow a double click
/// i.e. 0.75f
[AddComponentMenu("EZ GUI/Controls/Weblink Button")]
public class UIBtnWWW : UIButton
{
	public string URL;
	
	public override void OnInput( ref POINTER_INFO ptr )
	{
		// Base handling runs first, even for disabled or hidden buttons, which then skip the link.
		base.OnInput( ref ptr );
		
		if( m_controlIsEnabled == false || IsHidden() == true ) {
			return;
		}
		
		if( ptr.evt == whenToInvoke ) {
			// Invoke schedules by method name after delay seconds, so renaming DoURL breaks the
			// link.
			Invoke("DoURL", delay);
		}

	}

	protected void DoURL()
	{
		if( Application.internetReachability != NetworkReachability.NotReachable )
			Application.OpenURL( URL );
	}
	
	// copy the urlbutton's settings
	public override void Copy( SpriteRoot s )
	{
		Copy( s, ControlCopyFlags.All );
	}
	
	public override void Copy( SpriteRoot s, ControlCopyFlags flags )
	{
		base.Copy( s, flags );
		
		// Only a UIBtnWWW source has a URL; other sources get just the base copy.
		if( s is UIBtnWWW == false ) {
			return;
		}

		UIBtnWWW btn = (UIBtnWWW)s;
		
	  	// URL is copied only when the Settings flag is set; the one-argument Copy passes All.
	  	if( ( flags & ControlCopyFlags.Settings ) == ControlCopyFlags.Settings )
		{
			URL = btn.URL;
		}
	}
	
	// create a new button
	public new static UIBtnWWW Create( string name, Vector3 pos )
	{
		// Hides UIButton.Create to return a UIBtnWWW on a new GameObject at pos.
		GameObject go = new GameObject(name);
		go.transform.position = pos;

		return (UIBtnWWW)go.AddComponent(typeof(UIBtnWWW));
	}
	
	public new static UIBtnWWW Create( string name, Vector3 pos, Quaternion rotation )
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		go.transform.rotation = rotation;

		return (UIBtnWWW)go.AddComponent(typeof(UIBtnWWW));
	}	
}
