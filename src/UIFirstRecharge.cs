using System.Collections.Generic;
using UnityEngine;
using Core.MVC;

/// <summary>
/// The first-recharge pack, group 1 of FirstRechargeConfig. Pref "FirstRecharge": 0 before any
/// purchase (the button leads to the diamond shop, where the purchase goes through the SDK), 1
/// once a purchase is made (the button pays out the pack), 2 once the pack is taken.
/// </summary>
public class UIFirstRecharge : UIBaseWindow
{
	const int PackGroup = 1;
	UIGrid _itemGrid;
	GameObject _btnClose;
	GameObject _btnGet;
	UILabel _lblGet;

	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_FirstRecharge;
		base.InitWindowOnAwake();
		InitWindowData();

		_itemGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Center/ItemGrid");
		_btnClose = GameUtility.FindDeepChild(gameObject, "Center/Close").gameObject;
		_btnGet = GameUtility.FindDeepChild(gameObject, "Center/BtnGet").gameObject;
		_lblGet = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/BtnGet/Label");

		Dictionary<int, FirstRechargeConfig> pack = CsvDoubleKeyManager.Instance.GetDataByType<FirstRechargeConfig>(PackGroup);
		foreach (KeyValuePair<int, FirstRechargeConfig> item in pack)
		{
			GameObject obj = NGUITools.AddChild(_itemGrid.gameObject, Resources.Load<GameObject>("UserInterface/Prefab/giftitem"));
			obj.GetComponent<GiftItem>().Init(item.Value.icon, " *" + item.Value.count);
		}
		_itemGrid.Reposition();

		UIEventListener.Get(_btnClose).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().HideWindow(windowID);
		};
		UIEventListener.Get(_btnGet).onClick = delegate(GameObject go)
		{
			if (PlayerPrefs.GetInt("FirstRecharge", 0) == 0)
			{
				UIManager.GetInstance().HideWindow(windowID);
				ShowWindowData data = new ShowWindowData();
				data.data = 50000;
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, data);
				return;
			}
			TakePack();
		};
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		windowData.windowType = UIWindowType.PopUp;
		windowData.showMode = UIWindowShowMode.DoNothing;
		windowData.colliderMode = UIWindowColliderMode.WithBg;
	}

	public override void ShowWindow(object data = null)
	{
		base.ShowWindow(data);

		int state = PlayerPrefs.GetInt("FirstRecharge", 0);
		_btnGet.SetActive(state != 2);
		_lblGet.text = state == 0 ? "Recharge" : "Get";
	}

	void TakePack()
	{
		Dictionary<int, FirstRechargeConfig> pack = CsvDoubleKeyManager.Instance.GetDataByType<FirstRechargeConfig>(PackGroup);
		foreach (KeyValuePair<int, FirstRechargeConfig> item in pack)
		{
			int count = PlayerPrefs.GetInt(item.Value.itemId.ToString());
			PlayerPrefs.SetInt(item.Value.itemId.ToString(), count + item.Value.count);
		}
		PlayerPrefs.SetInt("FirstRecharge", 2);
		// The top bar and the open windows read the new totals back from the prefs.
		NotifyManager.RaiseEvent(EventTypes.DiamondChange, 0, true, 0, 0);
		NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
		UIManager.GetInstance().HideWindow(windowID);
	}
}
