/*
 * Turns materials into gold on a popup grid. UIMoneyExchange reads up to three TemplateMoney rows
 * and, for each, writes the row's gold amount to a label and adds three ExchangeBtn children, one
 * per material and cost pair in that row. On click, an ExchangeBtn checks the material count in
 * PlayerPrefs and, if it is enough, subtracts the cost, adds the row's amount under key 50001 and
 * raises GoldUpdate. The window slides in and out with a TweenPosition on its own root.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;

public class ExchangeBtn : MonoBehaviour
{
	public UISprite _icon;
	public UILabel _itemCount;
	int _exchangeCount;
	string _itemId;

	/// <summary>
	/// count is kept only as label text, and OnClick later parses that text as the material cost,
	/// so it must be an integer string. itemId is the PlayerPrefs key for the material and, parsed
	/// and offset by 50001, the StuffExchange icon index.
	/// </summary>
	public void Init(string count, int exchangeCount, string itemId)
	{
		_exchangeCount = exchangeCount;
		_icon.spriteName = StuffExchange.Instance().get(int.Parse(itemId)-50001, "icon");
		_itemCount.text = count;
		_itemId = itemId;
	}

	public void OnClick()
	{
        int curHaveCount = PlayerPrefs.GetInt(_itemId, 0);

		// A failed check only shows a message and changes no stored count.
		if (int.Parse(_itemCount.text) > curHaveCount)
		{
			UIManager.GetInstance().ShowMessageBox(string.Format("Exchangeable gold:{0},will cost materials :{1}", _exchangeCount, int.Parse(_itemCount.text)) + "\n[ff0000]Materials is no enough", "Cancle", delegate
			{
				UIManager.GetInstance().CloseMessageBox();
			});
			return;
		}

		curHaveCount -= int.Parse(_itemCount.text);
		PlayerPrefs.SetInt(_itemId, curHaveCount);
		int goldCnt = PlayerPrefs.GetInt(50001.ToString(), 0);
		goldCnt += _exchangeCount;
		PlayerPrefs.SetInt(50001.ToString(), goldCnt);
		NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
	}

	public void UpdateBtnState()
	{
	}
}

public class UIMoneyExchange : UIBaseWindow, IWindowAnimation
{
	public GameObject _itemPrefab;
	UIGrid _itemGrid;
	GameObject _btnClose;
	UpdateNum _allGold;
	UILabel[] _goldArray;
	List<GameObject> _objList;

	TweenPosition _twPosition;

	public UIMoneyExchange()
	{
	}

	public override void InitWindowOnAwake()
	{
		base.InitWindowOnAwake();
		InitWindowData();

		windowID = WindowID.WindowID_MoneyExchange;
		_itemGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "ItemGrid");
		_btnClose = GameUtility.FindDeepChild(gameObject, "Close").gameObject;
		_allGold = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Self");
		_goldArray = new UILabel[3];
		_goldArray[0] = GameUtility.FindDeepChild<UILabel>(gameObject, "item1/Label");
		_goldArray[1] = GameUtility.FindDeepChild<UILabel>(gameObject, "item2/Label");
		_goldArray[2] = GameUtility.FindDeepChild<UILabel>(gameObject, "item3/Label");

		_objList = new List<GameObject>();
		Dictionary<string, TemplateMoney> dict = CsvManager.Instance.GetCsv<TemplateMoney>();
		// Rows are fetched by the keys "1", "2" and "3" rather than in dictionary order, and at
		// most three are used. That gives the grid up to nine buttons, three per row, all sharing
		// their row's gold amount.
		for (int i = 0, count = dict.Count; i < 3 && i < count; ++i)
		{
			string key = (i + 1).ToString();
			_goldArray[i].text = dict[key].exchangeCount.ToString();
			GameObject obj = NGUITools.AddChild(_itemGrid.gameObject, _itemPrefab);
			ExchangeBtn btnExchange = obj.GetComponent<ExchangeBtn>();
			btnExchange.Init(dict[key].itemCount1, dict[key].exchangeCount, dict[key].itemId1);
			_objList.Add(obj);

			obj = NGUITools.AddChild(_itemGrid.gameObject, _itemPrefab);
			btnExchange = obj.GetComponent<ExchangeBtn>();
			btnExchange.Init(dict[key].itemCount2, dict[key].exchangeCount, dict[key].itemId2);
			_objList.Add(obj);

			obj = NGUITools.AddChild(_itemGrid.gameObject, _itemPrefab);
			btnExchange = obj.GetComponent<ExchangeBtn>();
			btnExchange.Init(dict[key].itemCount3, dict[key].exchangeCount, dict[key].itemId3);
			_objList.Add(obj);
		}

		_itemGrid.Reposition();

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

	public override void ShowWindow(System.Object data = null)
	{
		base.ShowWindow(data);
		// The GoldCount setter parses this string back to an int for the counter.
		GoldCount = PlayerPrefs.GetInt(50001.ToString(), 0).ToString();
		_objList.ApplyAllItem(delegate(GameObject item)
		{
			item.GetComponent<ExchangeBtn>().UpdateBtnState();
		});
		EnterAnimation(delegate()
		{
		});
	}

	/// <summary>
	/// IsLock is cleared and the object deactivated only after the reverse tween finishes; then the
	/// caller's action runs.
	/// </summary>
	public override void HideWindow(System.Action action = null)
	{
		QuitAnimation(delegate()
		{
			IsLock = false;
			NGUITools.SetActive(gameObject, false);
			if (action != null) action();
		});
	}

	public string GoldCount
	{
		set
		{
			_allGold.SetCount(int.Parse(value));
		}
	}

	#region IWindowAnimation

	public void EnterAnimation(EventDelegate.Callback onComplete)
	{
		// The position tween sits on the window root itself and is cached on first use by either
		// animation.
		if (_twPosition == null)
		{
			_twPosition = gameObject.GetComponent<TweenPosition>();
		}
		_twPosition.PlayForward();
		EventDelegate.Set(_twPosition.onFinished, onComplete);
	}

	public void QuitAnimation(EventDelegate.Callback onComplete)
	{
		if (_twPosition == null)
		{
			_twPosition = gameObject.GetComponent<TweenPosition>();
		}
		_twPosition.PlayReverse();
		EventDelegate.Set(_twPosition.onFinished, onComplete);
	}

	public void ResetAnimation()
	{
		if (_twPosition != null)
		{
			_twPosition.ResetToBeginning();
		}
	}

	#endregion
}
