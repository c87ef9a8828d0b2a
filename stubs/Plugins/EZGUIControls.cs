// Stand-in for the EZ GUI controls: UIButton, UIRadioBtn, UIPanel, UIPanelManager, UIManager, POINTER_INFO.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, DRAG, RELEASE_OFF }

	public INPUT_EVENT evt;
}

public class UIButton : SpriteRoot
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;
	public bool repeat;
	protected bool m_controlIsEnabled = true;
	private CONTROL_STATE eState;

	public CONTROL_STATE controlState
	{
		get { return eState; }
	}

	public void SetControlState(CONTROL_STATE state)
	{
		eState = state;
		m_controlIsEnabled = state != CONTROL_STATE.DISABLED;
	}

	/// <summary>
	/// EZ GUI's UIButton also calls the method or delegate set on it when the whenToInvoke event
	/// occurs; this stub calls nothing and only switches the state between ACTIVE and NORMAL.
	/// </summary>
	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!m_controlIsEnabled || IsHidden() || !gameObject.active)
			return;
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			SetControlState(CONTROL_STATE.ACTIVE);
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
			SetControlState(CONTROL_STATE.NORMAL);
	}

	public override void Copy(SpriteRoot s, ControlCopyFlags flags)
	{
		base.Copy(s, flags);
		UIButton b = s as UIButton;
		if (b == null)
			return;
		if ((flags & ControlCopyFlags.Settings) != 0)
		{
			whenToInvoke = b.whenToInvoke;
			delay = b.delay;
			repeat = b.repeat;
		}
		if ((flags & ControlCopyFlags.State) != 0)
			SetControlState(b.controlState);
	}

	public static UIButton Create(string name, Vector3 pos)
	{
		return Create(name, pos, Quaternion.identity);
	}

	public static UIButton Create(string name, Vector3 pos, Quaternion rotation)
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		go.transform.rotation = rotation;
		return (UIButton)go.AddComponent(typeof(UIButton));
	}
}

// Setting Value true clears the other radio buttons of the same radioGroup; the invoke event sets it.
public class UIRadioBtn : UIButton
{
	public int radioGroup;
	private bool bValue;

	public bool Value
	{
		get { return bValue; }
		set
		{
			if (value)
			{
				foreach (UIRadioBtn b in FindObjectsOfType(typeof(UIRadioBtn)))
				{
					if (b != this && b.radioGroup == radioGroup)
						b.bValue = false;
				}
			}
			bValue = value;
		}
	}

	public override void OnInput(ref POINTER_INFO ptr)
	{
		base.OnInput(ref ptr);
		if (m_controlIsEnabled && !IsHidden() && gameObject.active && ptr.evt == whenToInvoke)
			Value = true;
	}
}

public class UIPanel : MonoBehaviour
{
}

// Switches between its child panels.
public class UIPanelManager : MonoBehaviour
{
	public UIPanel initialPanel;
	public bool deactivateAllButInitialAtStart;
	private UIPanel theCurrent;

	public UIPanel CurrentPanel
	{
		get { return theCurrent; }
	}

	void Start()
	{
		theCurrent = initialPanel;
		if (deactivateAllButInitialAtStart)
			DeActivateAllButOne();
	}

	/// <summary>
	/// EZ GUI dismisses the current panel, with its transition, when it brings in another. This
	/// stub only activates each child panel with that name and leaves the previous panel active. If
	/// no panel matches, nothing changes.
	/// </summary>
	public void BringIn(string panelName)
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			UIPanel p = transform.GetChild(i).GetComponent<UIPanel>();
			if (p != null && p.name == panelName)
			{
				p.gameObject.SetActiveRecursively(true);
				theCurrent = p;
			}
		}
	}

	// Deactivates every child panel but the current one.
	public void DeActivateAllButOne()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			UIPanel p = transform.GetChild(i).GetComponent<UIPanel>();
			if (p != null && p != theCurrent)
				p.gameObject.SetActiveRecursively(false);
		}
	}
}

public class UIManager
{
	public enum RAY_ACTIVE_STATE { Inactive, Momentary, Constant }

	public static UIManager instance = new UIManager();

	public RAY_ACTIVE_STATE RayActive;
}
