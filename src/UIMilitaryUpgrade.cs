/*
 * Runs the unit upgrade screen. It lists eight selectable units, shows the selected unit's stats
 * for its current level with the gain to the next, and upgrades by spending material and gold
 * counts stored in PlayerPrefs. Selecting a unit through either BtnClick overload sets _curSelId,
 * refreshes the text through UpdateMilitaryInfo and switches the skeleton preview. The upgrade
 * button then calls UpgradeMilitary, which either spends directly or, when something is short,
 * asks UIManager.ShowDiamondExchange for a diamond price and spends inside its confirm callback.
 * Levels live in PlayerPrefs under the unit id followed by "level", default 1, and only
 * UpgradeSucceed raises them.
 */
using System.Collections.Generic;
using UnityEngine;
using Core.MVC;

public class UIMilitaryUpgrade : UIBaseWindow
{
	public GameObject _itemPrefab;
	UIGrid _militaryList;

	SkeletonAnimation _objAnimation;
	public SkeletonDataAsset[] _skeletonDataList;
	List<GameObject> _mObjList;
	GameObject _btnUpgrade;
	GameObject _upgradePrefab;
	GameObject _btnMove;
	/// <summary>
	/// 0 means no unit selected yet; the upgrade button checks for a positive id before calling
	/// UpgradeMilitary.
	/// </summary>
	int _curSelId = 0;

	UILabel _name;
	UILabel _description;
	UpdateNum _leftLife;
	UpdateNum _leftAttack;
	UpdateNum _leftDefense;
	UILabel _rightLife;
	UILabel _rightAttack;
	UILabel _rightDefense;
	UpdateNum _allStuff1;
	UpdateNum _allStuff2;
	UpdateNum _allStuff3;
	UISprite _stuffIcon;
	UILabel _stuffCount;
	UILabel _goldCount;
	UILabel _level;
	UISprite _militaryIcon;
	GameObject _upgradeEff;
	GameObject _gotoActivity;
	GameObject _btnClose;

	public UIMilitaryUpgrade()
	{
	}

	public override void InitWindowOnAwake()
	{
		base.InitWindowOnAwake();
		InitWindowData();

		windowID = WindowID.WindowID_MilitaryUpgrade;
		RegisterReturnLogic(RetrunPreLogic);

		_mObjList = new List<GameObject>();
		_militaryList = GameUtility.FindDeepChild<UIGrid>(gameObject, "Bottom/MilitaryList");
		// The upgrade preview is instantiated from the asset factory and parented under this
		// window. It stays hidden, with its effect, until BtnClick selects a unit.
		_upgradePrefab = ToolSingleton<Core.Asset.AssetPrefabFactory>.Instance.GetAsset("Military/Prefab/Upgrade");
		_upgradePrefab.transform.parent = transform;
		_objAnimation = GameUtility.FindDeepChild<SkeletonAnimation>(_upgradePrefab, "SkeletonAnimation");
		_upgradeEff = GameUtility.FindDeepChild(_upgradePrefab, "luoxuan01").gameObject;
		_upgradePrefab.SetActive(false);
		_upgradeEff.SetActive(false);
		_btnUpgrade = GameUtility.FindDeepChild(gameObject, "upgradeBtn").gameObject;
		_btnMove = GameUtility.FindDeepChild(gameObject, "MoveBtn").gameObject;
		_name = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/name");
		_name.text = string.Empty;
		_level = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/level");
		_level.text = string.Empty;
		_description = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/description");
		_description.text = string.Empty;
		_leftLife = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Center/life");
		_leftAttack = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Center/attack");
		_leftDefense = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Center/defense");
		_rightLife = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/right_life/num");
		_rightLife.text = string.Empty;
		_rightAttack = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/right_attack/num");
		_rightAttack.text = string.Empty;
		_rightDefense = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/right_defense/num");
		_rightDefense.text = string.Empty;
		_allStuff1 = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff1");
		_allStuff2 = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff2");
		_allStuff3 = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff3");
		_stuffIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/stuffIcon");
		_stuffCount = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/stuffIcon/stuffCount");
		_goldCount = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/goldIcon/goldCount");
		_gotoActivity = GameUtility.FindDeepChild(gameObject, "Center/goto").gameObject;
		_militaryIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/icon");
		_btnClose = GameUtility.FindDeepChild(gameObject, "Center/close").gameObject;

		// Builds one list item per template id from 10010001 to 10010008, each initialised from
		// that id's level 1 row and sending its id to BtnClick when pressed. _skeletonDataList
		// needs one entry per item in the same order.
		int index = 10010001;
		while (index <= 10010008)
		{
			GameObject obj = NGUITools.AddChild(_militaryList.gameObject, _itemPrefab);
			obj.SetActive(true);
			UpgradeItem item = obj.GetComponent<UpgradeItem>();
			TemplateMilitary format = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(index, 1);
			int itemId = format.itemId;
			item.Init(index, 0, format.icon, false, format.unlock, itemId);
			UIBtnListener listner = UIBtnListener.Get(obj);
			listner.SetClickListener(BtnClick, index);
			_mObjList.Add(obj);
			index++;
		}
		_militaryList.Reposition();
		UIEventListener.Get(_btnUpgrade).onClick = delegate(GameObject go)
		{
			if (_curSelId > 0)
			{
				UpgradeMilitary();
			}
			else
			{
				UIManager.GetInstance().ShowMessageBox("Please choose the soldier you want to upgrade first", "Ok", delegate
				{
					UIManager.GetInstance().CloseMessageBox();
				});
			}
		};
		UIEventListener.Get(_btnMove).onClick = delegate(GameObject go)
		{
			_objAnimation.AnimationName = "move";
		};
		UIEventListener.Get(_gotoActivity).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Activity);
		};
		UIEventListener.Get(_btnClose).onClick = delegate(GameObject go)
		{
			RetrunPreLogic();
		};
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		windowData.showMode = UIWindowShowMode.HideOther;
		windowData.windowType = UIWindowType.Normal;
		windowData.colliderMode = UIWindowColliderMode.None;
	}

	/// <summary>
	/// Clears the highlight on the listed items before marking the chosen one.
	/// </summary>
	public void BtnClick(GameObject obj, int param)
	{
		_mObjList.ApplyAllItem(delegate(GameObject item)
		{
			item.GetComponent<UpgradeItem>().Selected(false);
		});

		obj.GetComponent<UpgradeItem>().Selected(true);
		_curSelId = param;
		NotifyManager.RaiseEvent(EventTypes.MilitaryUpgrade, _curSelId);

		// UpdateMilitaryInfo returns the stored level, which picks the row whose itemId, offset by
		// 50001, gives the StuffExchange icon index.
		int curLevel = UpdateMilitaryInfo();
		TemplateMilitary format = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(_curSelId, curLevel);
		int itemId = format.itemId;
		_militaryIcon.spriteName = StuffExchange.Instance().get(itemId-50001, "attackIcon");
		_upgradePrefab.SetActive(true);
		// The skeleton data is indexed by the id's offset from 10010001, so id 10010003 uses entry
		// 2. Reset is called after the new data and looping attack animation are assigned so that
		// they apply.
		_objAnimation.skeletonDataAsset = _skeletonDataList[param - 10010001];
		_objAnimation.AnimationName = "attack";
		_objAnimation.loop = true;
		_objAnimation.Reset();
	}

	public void UpgradeMilitary()
	{
		// The maximum level is the number of template rows for the unit, and the costs come from
		// the next level's row.
		int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<TemplateMilitary>(_curSelId).Count;
		int curLevel = PlayerPrefs.GetInt(_curSelId + "level", 1);
		if (curLevel >= maxLevel)
		{
			UIManager.GetInstance().ShowMessageBox("Alredy up to the top level", "Cancle", delegate
			{
				UIManager.GetInstance().CloseMessageBox();
			});
			return;
		}

		TemplateMilitary format = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(_curSelId, curLevel + 1);
		int stuffId = format.itemId;
		int allStuffCount = PlayerPrefs.GetInt(stuffId.ToString(), 0);
		int needStuffCount = format.itemCount;
		float needDiamond = 0;

		List<int> idArray = new List<int>();
		List<string> idIconArray = new List<string>();
		float rate = 0;
		// Each short resource adds its missing amount to idArray and its icon to idIconArray,
		// material first and gold second, so the two lists stay aligned.
		if (allStuffCount < needStuffCount)
		{
			int lessCount = needStuffCount - allStuffCount;
			rate = (float)lessCount / (float)needStuffCount;
			idArray.Add(lessCount);
			idIconArray.Add(ConstantFun.GetItemIcon(stuffId));
		}
		int allGoldCount = PlayerPrefs.GetInt(50001.ToString(), 0);
		int needGoldCount = format.goldCount;
		if (allGoldCount < needGoldCount)
		{
			int lessCount = needGoldCount - allGoldCount;
			rate += (float)lessCount / (float)needGoldCount;
			idArray.Add(lessCount);
			idIconArray.Add(ConstantFun.GetItemIcon(50001));
		}

		// rate is the missing share of the material plus the missing share of the gold.
		// The price is needDiamond * rate plus 0.5, truncated, so it rounds to nearest with a
		// minimum of 1. Example: 30 diamonds with 2 of 5 materials missing gives 30 * 0.4 = 12,
		// plus 0.5 = 12.5, charged as 12.
		if (rate > 0)
		{
			// With both resources short, the shares add up. With 4 of 10 materials and 100 of 200
			// gold missing, rate is 0.4 + 0.5 = 0.9, so a needDiamond of 50 becomes 45.5 and is
			// charged as 45. A small result such as 0.3 becomes 0.8 and is raised to 1.
			needDiamond = format.needDiamond * rate;
			needDiamond += 0.5f;
			if (needDiamond < 1) needDiamond = 1;
			// Nothing is spent until the exchange window's confirm callback runs. The callback
			// closes that window first, and if the count under diamondId does not cover the price,
			// it opens the shop with diamondId as data and leaves every count unchanged.
			UIManager.GetInstance().ShowDiamondExchange((int)needDiamond, idArray.ToArray(), idIconArray.ToArray(), delegate(GameObject a)
			{
				int diamondId = 50000;
				int diamondCount = PlayerPrefs.GetInt(diamondId.ToString());
				UIManager.GetInstance().HideWindow(WindowID.WindowID_DiamondExchange);
				if ((int)needDiamond > diamondCount)
				{
					ShowWindowData data = new ShowWindowData();
					data.data = diamondId;
					UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, data);
					return;
				}

				diamondCount -= (int)needDiamond;
				PlayerPrefs.SetInt(diamondId.ToString(), diamondCount);
				UITopbar bar = (UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
				if (bar) bar.SetDiamondCount(diamondCount);

				// Material and gold are floored at 0 instead of going negative, because the
				// shortfall was paid in diamonds.
				int count = allStuffCount - needStuffCount;
				PlayerPrefs.SetInt(stuffId.ToString(), count < 0 ? 0 : count);
				count = allGoldCount - needGoldCount;
				PlayerPrefs.SetInt(50001.ToString(), count < 0 ? 0 : count);
				NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
				UpgradeSucceed();
				NotifyManager.RaiseEvent(EventTypes.DiamondChange, (int)needDiamond, false, stuffId, count < 0 ? 0 : count);
			});
		}
		else
		{
			// Reached when neither count is short, so both subtractions already leave non-negative
			// counts.
			int count = allStuffCount - needStuffCount;
			PlayerPrefs.SetInt(stuffId.ToString(), count < 0 ? 0 : count);
			count = allGoldCount - needGoldCount;
			PlayerPrefs.SetInt(50001.ToString(), count < 0 ? 0 : count);
			NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
			UpgradeSucceed();
		}
	}

	public override void ShowWindow(System.Object data = null)
	{
		base.ShowWindow(data);
		// The preview and each direct child of the effect go on the Military layer; deeper
		// descendants keep their layer.
		_objAnimation.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
		foreach (Transform child in _upgradeEff.transform)
		{
			child.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
		}
		_upgradeEff.SetActive(false);
		// When data is given, it must be a boxed int unit id, and BtnClick(int) does nothing if no
		// item has that id. Otherwise the first list item is selected.
		if (data != null)
		{
			BtnClick((int)data);
		}
		else
		{
			BtnClick(_mObjList[0], _mObjList[0].GetComponent<UpgradeItem>().GetId());
		}
		UpdateAllStuffCount();
	}

	public void Update()
	{
		// Runs every frame. Any active child under the popup root counts as an open popup and
		// moves the preview to the UI layer; once none is active it returns to the Military layer.
		// The layer is only written when it differs.
		Transform root = UIManager.GetInstance().GetTargetRoot(UIWindowType.PopUp);
		bool noPopUp = true;
		for (int i = 0, count = root.childCount; i < count; ++i)
		{
			Transform child = root.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				noPopUp = false;
				break;
			}
		}
		if (noPopUp && _objAnimation.gameObject.layer != LayerMask.NameToLayer(Layers.Military.ToString()))
		{
			_objAnimation.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
		}
		else if (!noPopUp && _objAnimation.gameObject.layer != LayerMask.NameToLayer(Layers.UI.ToString()))
		{
			_objAnimation.gameObject.layer = LayerMask.NameToLayer(Layers.UI.ToString());
		}
	}

	/// <summary>
	/// Fills name, level text and current stats from the stored level's row. The upgrade button
	/// shows only below max level when GetNormalAcLevel() + 1 reaches the row's unlock value, so
	/// unlock 5 needs 4. Below max it shows the next row's stat gains and costs; at max those
	/// labels are cleared, while the material icon keeps its last sprite. Returns the level for the
	/// caller's own lookup.
	/// </summary>
	int UpdateMilitaryInfo()
	{
		int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<TemplateMilitary>(_curSelId).Count;
		int curLevel = PlayerPrefs.GetInt(_curSelId + "level", 1);

		TemplateMilitary format = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(_curSelId, curLevel);
		int unLock = format.unlock;
		_btnUpgrade.SetActive(curLevel < maxLevel && ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() + 1 >= unLock);
		_level.text = "lv-" + curLevel;
		_name.text = format.name;
		_description.text = format.description;
		_leftLife.SetCount(format.life);
		_leftAttack.SetCount(format.maxDamage);
		_leftDefense.SetCount(format.defense);
		if (curLevel < maxLevel)
		{
			TemplateMilitary nextFormat = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(_curSelId, curLevel + 1);
			int showLife = nextFormat.life - format.life;
			_rightLife.text = "+" + showLife.ToString();
			int showAttack = nextFormat.maxDamage - format.maxDamage;
			_rightAttack.text = "+" + showAttack.ToString();
			int showDefense = nextFormat.defense - format.defense;
			_rightDefense.text = "+" + showDefense.ToString();

			int itemId = nextFormat.itemId;
			_stuffIcon.spriteName = StuffExchange.Instance().get(itemId-50001, "icon");
			_stuffCount.text = nextFormat.itemCount.ToString();
			_goldCount.text = nextFormat.goldCount.ToString();
		}
		else
		{
			_rightLife.text = string.Empty;
			_rightAttack.text = string.Empty;
			_rightDefense.text = string.Empty;
			_stuffCount.text = string.Empty;
			_goldCount.text = string.Empty;
		}
		return curLevel;
	}

	/// <summary>
	/// Shows the counts stored under keys 50002, 50003 and 50004, default 0, and refreshes each
	/// item's lock and upgrade badge.
	/// </summary>
	public void UpdateAllStuffCount()
	{
		_allStuff1.SetCount(PlayerPrefs.GetInt(50002.ToString(), 0));
		_allStuff2.SetCount(PlayerPrefs.GetInt(50003.ToString(), 0));
		_allStuff3.SetCount(PlayerPrefs.GetInt(50004.ToString(), 0));
		_mObjList.ApplyAllItem(delegate(GameObject item)
		{
			item.GetComponent<UpgradeItem>().UpdateIcon();
		});
	}

	/// <summary>
	/// The stored level is raised before UpdateMilitaryInfo so the panel shows the new level and
	/// the next costs.
	/// </summary>
	private void UpgradeSucceed()
	{
		ToolSingleton<ManagerSound>.Instance.PlaySound(UISound.UI_Military_Upgrade);
		int curLevel = PlayerPrefs.GetInt(_curSelId + "level", 1);
		_objAnimation.AnimationName = "win";
		curLevel++;
		PlayerPrefs.SetInt(_curSelId + "level", curLevel);
		UpdateMilitaryInfo();
		// Turning the effect off before on makes it enable again even if it was already active.
		_upgradeEff.SetActive(false);
		_upgradeEff.SetActive(true);
		_mObjList.ApplyAllItem(delegate(GameObject item)
		{
			item.GetComponent<UpgradeItem>().UpdateIcon();
		});
		NotifyManager.RaiseEvent(EventTypes.MilitaryUpgradeSucceed, _curSelId);
	}

    /// <summary>
    /// Serves as both the registered return logic and the close button handler: it hides the
    /// WindowID_Guidance10 window and shows the level window.
    /// </summary>
    private bool RetrunPreLogic()
    {
        UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance10);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Level);
        return true;
    }
	
	/// <summary>
	/// Finds the first list item whose GetId matches and selects it through the GameObject
	/// overload.
	/// </summary>
	public void BtnClick(int id)
	{
		foreach (GameObject obj in _mObjList)
		{
			int itemId = obj.GetComponent<UpgradeItem>().GetId();
			if (itemId == id)
			{
				BtnClick(obj, id);
				break;
			}
		}
	}
}
