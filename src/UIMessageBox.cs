/*
 * Modal pop-up whose text and buttons are set after UIManager shows it, through one of two
 * SetMessage overloads. Each call rewrites the title, the content and the button handlers, so
 * nothing from an earlier message stays. A supplied callback does not close the box, so it must
 * call CloseMessageBox itself.
 */
using UnityEngine;

/// <summary>
/// Modal message box with one or two buttons. A button without a callback closes the box.
/// </summary>
public class UIMessageBox : UIBaseWindow
{
	UILabel _title;
	UILabel _content;
	GameObject _btnLeft;
	UILabel _lblLeft;
	GameObject _btnRight;
	UILabel _lblRight;

	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_MessageBox;
		base.InitWindowOnAwake();
		InitWindowData();

		_title = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Title");
		_content = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Content");
		_btnLeft = GameUtility.FindDeepChild(gameObject, "Center/LeftBtn").gameObject;
		_lblLeft = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/LeftBtn/Label");
		_btnRight = GameUtility.FindDeepChild(gameObject, "Center/RightBtn").gameObject;
		_lblRight = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/RightBtn/Label");
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		// PopUp with WithBg gives a dimmed full-screen collider, and UIManager ignores the back
		// key while the box is open.
		windowData.windowType = UIWindowType.PopUp;
		windowData.showMode = UIWindowShowMode.DoNothing;
		windowData.colliderMode = UIWindowColliderMode.WithBg;
	}

	// One button, no title.
	public void SetMessage(string msg, string btnText, UIEventListener.VoidDelegate onBtn)
	{
		_title.gameObject.SetActive(false);
		_content.text = msg;
		SetButton(_btnLeft, _lblLeft, btnText, onBtn);
		// Hidden explicitly because a previous two-button message may have left it active.
		_btnRight.SetActive(false);
	}

	public void SetMessage(string msg, string leftText, UIEventListener.VoidDelegate onLeft, string rightText, UIEventListener.VoidDelegate onRight, string title)
	{
		_title.gameObject.SetActive(true);
		_title.text = title;
		_content.text = msg;
		SetButton(_btnLeft, _lblLeft, leftText, onLeft);
		SetButton(_btnRight, _lblRight, rightText, onRight);
	}

	void SetButton(GameObject btn, UILabel label, string text, UIEventListener.VoidDelegate onBtn)
	{
		btn.SetActive(true);
		label.text = text;
		if (onBtn == null)
		{
			onBtn = Close;
		}
		// Assigned, not added, so the previous message's handler is dropped.
		UIEventListener.Get(btn).onClick = onBtn;
	}

	void Close(GameObject go)
	{
		UIManager.GetInstance().CloseMessageBox();
	}
}
