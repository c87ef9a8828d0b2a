/*
 * Button that, while enabled and visible, sets UIManager's ray-activity mode before the normal
 * UIButton input handling runs, and adds typed factory methods.
 */
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/Action Button")]
public class UIActionBtn : UIButton 
{
	public override void OnInput( ref POINTER_INFO ptr )
	{
		if( m_controlIsEnabled == false || IsHidden() == true ) {
			base.OnInput( ref ptr );
			return;
		}
		
		// Repeat buttons keep the ray Constant while the control is ACTIVE and Inactive otherwise;
		// non-repeat buttons switch to Momentary only on the whenToInvoke event.
		if( repeat == true ) {
			UIManager.instance.RayActive = (controlState == UIButton.CONTROL_STATE.ACTIVE ) ? UIManager.RAY_ACTIVE_STATE.Constant : UIManager.RAY_ACTIVE_STATE.Inactive;
		} else if( ptr.evt == whenToInvoke ) {
			UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
		}
		
		base.OnInput( ref ptr );
	}
	
	
	// create a new button
	public new static UIActionBtn Create( string name, Vector3 pos )
	{
		// Hides UIButton.Create so callers get a UIActionBtn on a new GameObject placed at pos.
		GameObject go = new GameObject(name);
		go.transform.position = pos;

		return (UIActionBtn)go.AddComponent(typeof(UIActionBtn));
	}
	
	public new static UIActionBtn Create( string name, Vector3 pos, Quaternion rotation )
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		go.transform.rotation = rotation;

		return (UIActionBtn)go.AddComponent(typeof(UIActionBtn));
	}
}
