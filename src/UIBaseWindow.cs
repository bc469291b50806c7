using UnityEngine;

/// <summary>
/// Base of every window. UIManager creates the window from its prefab, calls InitWindowOnAwake once,
/// and keeps its own record of what is shown, since some windows override ShowWindow/HideWindow
/// without calling the base.
/// </summary>
public class UIBaseWindow : MonoBehaviour
{
	protected WindowID windowID;
	protected WindowData windowData;
	private BoolDelegate _returnLogic;
	private bool _isLock = false;

	public WindowData WindowData
	{
		get { return windowData; }
	}

	// True while an enter or quit tween of this window runs.
	public bool IsLock
	{
		get { return _isLock; }
		set { _isLock = value; }
	}

	// Subclasses set windowID before or after calling this, so it reads neither windowID nor windowData.
	public virtual void InitWindowOnAwake()
	{
	}

	// A fresh WindowData with the defaults of a plain window: Normal and no collider. Pop-ups set
	// their own type and collider mode after calling this.
	public virtual void InitWindowData()
	{
		windowData = new WindowData();
		windowData.windowType = UIWindowType.Normal;
		windowData.colliderMode = UIWindowColliderMode.None;
	}

	public virtual void ShowWindow(object data = null)
	{
		NGUITools.SetActive(gameObject, true);
	}

	public virtual void HideWindow(System.Action action = null)
	{
		NGUITools.SetActive(gameObject, false);
		if (action != null)
		{
			action();
		}
	}

	protected void RegisterReturnLogic(BoolDelegate logic)
	{
		_returnLogic = logic;
	}

	// Runs the registered back-button handler; false when the window has none.
	public bool ExecuteReturnLogic()
	{
		if (_returnLogic == null)
		{
			return false;
		}
		return _returnLogic();
	}
}
