/*
 * Shows a popup with a diamond price and up to three shortfall items, and plays a scale tween on
 * the Center child when it opens or closes. InitWindowOnAwake caches the labels, sprites and
 * buttons by path and wires Close to hide the window. The caller supplies the confirm action
 * through SetBtnCallBack and fills the contents through InitInfo, and both need InitWindowOnAwake
 * to have run first. ShowWindow and HideWindow keep IsLock true while their tween plays and clear
 * it in the tween's finish callback.
 */
using System;
using UnityEngine;

public class UIDiamondExchange : UIBaseWindow, IWindowAnimation
{
	/// <summary>
	/// Fixed number of item slots; the Stuff, Stuff2 and Stuff3 children found in InitWindowOnAwake
	/// fill indexes 0 to 2.
	/// </summary>
	const int StuffMaxCount = 3;
	GameObject _objAnimation;
	TweenScale _twScale;
	UILabel _diamondCount;
	GameObject _btnClose;
	GameObject _btnSure;
	UISprite[] _stuffIcon;
	UILabel[] _stuffCount;

	public UIDiamondExchange()
	{
	}

	public override void InitWindowOnAwake()
	{
		base.InitWindowOnAwake();
		InitWindowData();

		windowID = WindowID.WindowID_DiamondExchange;

		_objAnimation = GameUtility.FindDeepChild(gameObject, "Center").gameObject;
		_btnClose = GameUtility.FindDeepChild(gameObject, "Center/Btns/Close").gameObject;
		_btnSure = GameUtility.FindDeepChild(gameObject, "Center/Btns/LeftBtn").gameObject;

		_diamondCount = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Diamond/count");
		_stuffIcon = new UISprite[StuffMaxCount];
		_stuffCount = new UILabel[StuffMaxCount];
		_stuffIcon[0] = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/Stuff/icon");
		_stuffIcon[1] = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/Stuff2/icon");
		_stuffIcon[2] = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/Stuff3/icon");

		_stuffCount[0] = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Stuff/count");
		_stuffCount[1] = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Stuff2/count");
		_stuffCount[2] = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Stuff3/count");

		UIEventListener.Get(_btnClose).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().HideWindow(windowID);
		};
	}

	public void SetBtnCallBack(UIEventListener.VoidDelegate callback)
	{
		// Assigning onClick replaces any earlier confirm handler instead of adding to it, so only
		// the last callback passed here runs.
		UIEventListener.Get(_btnSure).onClick = callback;
	}

	/// <summary>
	/// Every slot is hidden first, then the entry count picks the layout: one entry goes in the
	/// third slot, two entries fill the first two slots, and three fill all three. Any other length
	/// leaves every slot hidden. stuffIcon is read at the same indexes as stuffCount, so it needs
	/// at least as many entries.
	/// </summary>
	public void InitInfo(int diamondCount, int[] stuffCount, string[] stuffIcon)
	{
		_diamondCount.text = diamondCount.ToString();

		for (int i = 0; i < StuffMaxCount; ++i)
		{
			_stuffCount[i].gameObject.SetActive(false);
			_stuffIcon[i].gameObject.SetActive(false);
			if (stuffCount.Length == 1 && i == 2)
			{
				_stuffCount[i].gameObject.SetActive(true);
				_stuffIcon[i].gameObject.SetActive(true);
				_stuffCount[i].text = stuffCount[0].ToString();
				_stuffIcon[i].spriteName = stuffIcon[0];
			}
			else if (stuffCount.Length == 2 && i != 2)
			{
				_stuffCount[i].gameObject.SetActive(true);
				_stuffIcon[i].gameObject.SetActive(true);
				_stuffCount[i].text = stuffCount[i].ToString();
				_stuffIcon[i].spriteName = stuffIcon[i];
			}
			else if (stuffCount.Length == 3)
			{
				if (i >= stuffCount.Length) break;
				_stuffCount[i].gameObject.SetActive(true);
				_stuffIcon[i].gameObject.SetActive(true);
				_stuffCount[i].text = stuffCount[i].ToString();
				_stuffIcon[i].spriteName = stuffIcon[i];
			}
		}
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		windowData.windowType = UIWindowType.PopUp;
		windowData.showMode = UIWindowShowMode.DoNothing;
		windowData.colliderMode = UIWindowColliderMode.WithBg;
	}

	public override void ShowWindow(System.Object data = null)
	{
		NGUITools.SetActive(gameObject, true);

		// Stays true until the enter tween's finish callback clears it.
		IsLock = true;

		EnterAnimation(delegate()
		{
			IsLock = false;
		});
	}

	public override void HideWindow(System.Action onComplete)
	{
		IsLock = true;

		QuitAnimation(delegate()
		{
			IsLock = false;
			NGUITools.SetActive(gameObject, false);
			if (onComplete != null) onComplete();
		});
	}

	#region IWindowAnimation

	public void EnterAnimation(EventDelegate.Callback onComplete)
	{
		// The tween is looked up once on first use and shared by both animations.
		if (_twScale == null) _twScale = _objAnimation.GetComponent<TweenScale>();

		_twScale.PlayForward();
		// EventDelegate.Set replaces the tween's existing finish callbacks, so enter and quit
		// callbacks never stack up.
		EventDelegate.Set(_twScale.onFinished, onComplete);
	}

	public void QuitAnimation(EventDelegate.Callback onComplete)
	{
		if (_twScale == null) _twScale = _objAnimation.GetComponent<TweenScale>();

		_twScale.PlayReverse();
		EventDelegate.Set(_twScale.onFinished, onComplete);
	}

	public void ResetAnimation()
	{
		if (_twScale != null) _twScale.ResetToBeginning();
	}
	#endregion

}
