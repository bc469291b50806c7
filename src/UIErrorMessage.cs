/// <summary>
/// A short notice that goes away by itself after two seconds and blocks nothing.
/// </summary>
public class UIErrorMessage : UIBaseWindow
{
	const float ShowTime = 2f;
	UILabel _message;

	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_ErrorMessage;
		base.InitWindowOnAwake();
		InitWindowData();

		_message = GameUtility.FindDeepChild<UILabel>(gameObject, "Label");
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		windowData.windowType = UIWindowType.PopUp;
		windowData.showMode = UIWindowShowMode.DoNothing;
		windowData.colliderMode = UIWindowColliderMode.None;
	}

	public void SetMessage(string msg)
	{
		_message.text = msg;
		// A new message shows for the full time again.
		CancelInvoke("Close");
		Invoke("Close", ShowTime);
	}

	void Close()
	{
		UIManager.GetInstance().HideWindow(windowID);
	}
}
