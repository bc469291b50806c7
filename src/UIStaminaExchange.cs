/*
 * Confirmation pop-up filled by InitInfo after UIManager.ShowStaminaExchange shows it. The close
 * button hides it, and the confirm button runs whatever callback the last InitInfo call gave.
 */
using UnityEngine;

/// <summary>
/// Confirms buying a number of stamina or gold for diamonds. The caller's callback does the trade
/// and hides the window.
/// </summary>
public class UIStaminaExchange : UIBaseWindow
{
	UILabel _diamondCount;
	UISprite _icon;
	UILabel _count;
	GameObject _btnClose;
	GameObject _btnSure;

	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_StaminaExchange;
		base.InitWindowOnAwake();
		InitWindowData();

		_diamondCount = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Diamond/count");
		_icon = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/Stuff/icon");
		_count = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Stuff/count");
		_btnClose = GameUtility.FindDeepChild(gameObject, "Center/Btns/Close").gameObject;
		_btnSure = GameUtility.FindDeepChild(gameObject, "Center/Btns/LeftBtn").gameObject;

		// Closing never runs onSure.
		UIEventListener.Get(_btnClose).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().HideWindow(windowID);
		};
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		// Because it is a PopUp with a collider, the back key does nothing while it is open.
		windowData.windowType = UIWindowType.PopUp;
		windowData.showMode = UIWindowShowMode.DoNothing;
		windowData.colliderMode = UIWindowColliderMode.WithBg;
	}

	public void InitInfo(int count, int needDiamond, string icon, UIEventListener.VoidDelegate onSure)
	{
		_count.text = count.ToString();
		_icon.spriteName = icon;
		_diamondCount.text = needDiamond.ToString();
		// Replaces any earlier handler. With count 50 and needDiamond 20 the labels read 50 and
		// 20, and nothing is traded until onSure runs.
		UIEventListener.Get(_btnSure).onClick = onSure;
	}
}
