using UnityEngine;

/// <summary>
/// Tells the player, once, that the activity is open now that normal level 10 is reached.
/// </summary>
public class UIGuidance10 : UIBaseWindow
{
	GameObject _btnClose;

	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_Guidance10;
		base.InitWindowOnAwake();
		InitWindowData();

		_btnClose = GameUtility.FindDeepChild(gameObject, "Close").gameObject;
		UIEventListener.Get(_btnClose).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().HideWindow(windowID);
		};
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		windowData.windowType = UIWindowType.PopUp;
		windowData.showMode = UIWindowShowMode.DoNothing;
		windowData.colliderMode = UIWindowColliderMode.WithBg;
	}
}
