/*
 * Runs the shop popup. On awake it builds one tab per TemplateShop CSV row, gift bundle entries
 * for tab 50005 and four reusable item slots. Selecting a tab fills the visible slots from the
 * tab's count and privilege strings and from the PriceInfo string in PlayerPrefs, and records the
 * tab id in _buyItem. Clicking a slot either spends stored diamonds after a confirmation box or
 * starts a device payment whose result reaches OnCallBack, with _buyCount carrying the amount
 * between them.
 */
using Core.MVC;
using System.Collections.Generic;
using UnityEngine;

public class UIShop : UIBaseWindow, IWindowAnimation
{
    public GameObject _tabPrefab;
    public GameObject _itemPrefab;

    private TweenPosition _twPosition;
    private GameObject _btnClose;
    private UIGrid _tabGrid;
    private UIGrid _itemGrid;
    private UIScrollView _tabScroll;
    private List<GameObject> _mObjList;
    private List<GameObject> _itemObjList;
    private List<GameObject> _giftObjList;
    private UILabel _lblExplain;
    /// <summary>
    /// Id of the selected tab; ItemClick uses it for the confirmation text and OnCallBack to decide
    /// what a payment grants.
    /// </summary>
    private int _buyItem;

    /// <summary>
    /// Set by ItemClick before a device payment and read by OnCallBack; it is reset to 0 only after
    /// a successful result.
    /// </summary>
    private int _buyCount;
    /// <summary>
    /// Second space-separated field of the clicked slot's money text, used only for logging in
    /// OnCallBack.
    /// </summary>
    private string _money;

    private int _diamondCount;

    private GameObject _btnClose2;
    private UIGrid _giftGrid;

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Shop;
        base.InitWindowOnAwake();
        InitWindowData();
        _btnClose = GameUtility.FindDeepChild(gameObject, "topLeft/Close").gameObject;
        _tabGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Center/Scroll View/Grid");
        _tabScroll = GameUtility.FindDeepChild<UIScrollView>(gameObject, "Center/Scroll View");
        _itemGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Center/ItemGrid");
        _lblExplain = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/explain");

        _btnClose2 = GameUtility.FindDeepChild(gameObject, "Center/Close2").gameObject;
        _giftGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Center/GiftGrid");

        UIEventListener.Get(_btnClose).onClick = (GameObject a) => { UIManager.GetInstance().HideWindow(windowID, null); };
        UIEventListener.Get(_btnClose2).onClick = (GameObject a) => { UIManager.GetInstance().HideWindow(windowID, null); };

        _mObjList = new List<GameObject>();
        _itemObjList = new List<GameObject>();
        _giftObjList = new List<GameObject>();

        Dictionary<string, TemplateShop> shopCSV = CsvManager.Instance.GetCsv<TemplateShop>();
        foreach (var v in shopCSV)
        {
            // One tab per CSV row, in dictionary order; each tab drags the tab scroll view and
            // reports its itemId on click, though BtnClick does not read that value.
            GameObject TabObj = NGUITools.AddChild(_tabGrid.gameObject, _tabPrefab);
            TabObj.SetActive(true);
            UIDragScrollView uiDrag = TabObj.GetComponent<UIDragScrollView>();
            uiDrag.scrollView = _tabScroll;
            ShopTab shopTab = TabObj.GetComponent<ShopTab>();
            shopTab.Init(v.Value, false);

            UIBtnListener uiBtn = UIBtnListener.Get(TabObj);
            uiBtn.SetClickListener(BtnClick, int.Parse(v.Value.itemId));

            _mObjList.Add(TabObj);

            // Tab 50005 also builds the gift bundle entries: its count string is read as pairs,
            // giving one entry per pair ("a;b;c;d" gives two), and the first field of each pair
            // keys the FirstRechargeConfig rows shown inside it.
            if (int.Parse(v.Value.itemId) == 50005)
            {
                var stuffArr = v.Value.count.Split(';');
                for (int i = 0, m = stuffArr.Length / 2; i < m; i++ )
                {
                    GameObject ShopItem = NGUITools.AddChild(_giftGrid.gameObject, Resources.Load<GameObject>("UserInterface/Prefab/ShopItem2"));
                    ShopItem.SetActive(true);
                    UIBtnListener uiBtn2 = UIBtnListener.Get(ShopItem);
                    // Gift entries report 6, 7 and so on, so ItemClick builds product codes after
                    // those of the four regular slots.
                    uiBtn2.SetClickListener(ItemClick, i + 6);
                    _giftObjList.Add(ShopItem);

                    ShopItem2 shopItem = ShopItem.GetComponent<ShopItem2>();
                    var giftDic = CsvDoubleKeyManager.Instance.GetDataByType<FirstRechargeConfig>(int.Parse(stuffArr[i * 2]));
                    foreach (var item in giftDic)
                    {
                        // Each config row becomes a giftitem showing its icon and " *count".
                        GameObject temp = NGUITools.AddChild(shopItem.giftGrid.gameObject, Resources.Load<GameObject>("UserInterface/Prefab/giftitem"));
                        temp.GetComponent<GiftItem>().Init(item.Value.icon, " *" + item.Value.count);
                    }
                }
            }
        }
        _tabGrid.Reposition();

        // Four reusable slots with click values 1 to 4, which ItemClick turns into product codes
        // xh_001 to xh_004; BtnClick fills or hides them per tab.
        for (int j = 0; j < 4; j++)
        {
            GameObject ShopItem = NGUITools.AddChild(_itemGrid.gameObject, _itemPrefab);
            ShopItem.SetActive(true);
            UIBtnListener uiBtn = UIBtnListener.Get(ShopItem);
            uiBtn.SetClickListener(ItemClick, j + 1);
            _itemObjList.Add(ShopItem);
        }
        _itemGrid.Reposition();
        _giftGrid.Reposition();
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        //改变窗口类型
        windowData.windowType = UIWindowType.PopUp;
        //改变窗口的显示方式
        windowData.showMode = UIWindowShowMode.DoNothing;
        //改变窗口背景的遮罩样式
        windowData.colliderMode = UIWindowColliderMode.WithBg;
    }

    /// <summary>
    /// Click handler for tabs, also called by BuyItem with param 0; param is not read.
    /// </summary>
    private void BtnClick(GameObject gameObj, int param)
    {
        _mObjList.ApplyAllItem(Tab => { Tab.GetComponent<ShopTab>().Selected(false); });

        ShopTab shopTab = gameObj.GetComponent<ShopTab>();
        shopTab.Selected(true);

        // PriceInfo is split on '#'; indices 0 to 3 price the slots of tab 50000 and indices 5 and
        // 6 the two gift bundles, and a missing index yields an empty price.
        string[] priceArr = PlayerPrefs.GetString("PriceInfo").Split('#');
        string[] giftbagCount = shopTab.GetCount.Split(';');

        string[] giftbagPri = shopTab.PrivilegeInfo.Split(';');

        int count = 0, min = 0;

        _buyItem = shopTab.GetItemId;

        // The gift tab fills the first two gift entries with count strings "2" and "3", which
        // ItemClick and OnCallBack later use as _buyCount. It needs at least two gift entries and
        // two privilege fields.
        if (shopTab.GetItemId == 50005)
        {
            _itemGrid.gameObject.SetActive(false);
            _giftGrid.gameObject.SetActive(true);

            while (count < 2)
            {
                _giftObjList[count].SetActive(true);
                ShopItem2 shopItem = _giftObjList[count].GetComponent<ShopItem2>();
                if (min + 5 < priceArr.Length)
                {
                    shopItem.Init(shopTab.GetIcon, shopTab.GetMoneyType(), priceArr[min + 5], (min + 2).ToString(), shopTab.GetItemId, giftbagPri[count]);
                }
                else
                {
                    shopItem.Init(shopTab.GetIcon, shopTab.GetMoneyType(), string.Empty, (min + 2).ToString(), shopTab.GetItemId, giftbagPri[count]);
                }
                min++;
                count++;
            }

        }
        else
        {
            _itemGrid.gameObject.SetActive(true);
            _giftGrid.gameObject.SetActive(false);

            // Other tabs read count;price pairs, at most four, one slot each; e.g. "10;6;30;18"
            // fills two slots (10 for 6, 30 for 18) and hides the other two. giftbagPri needs one
            // field per filled slot.
            for (int i = 0; i < giftbagCount.Length && count < 4; i += 2, count++)
            {
                _itemObjList[count].SetActive(true);
                ShopItem shopItem = _itemObjList[count].GetComponent<ShopItem>();

                // For tab 50000 the price comes from PriceInfo by slot index instead of the pair's
                // second field.
                if (shopTab.GetItemId == 50000)
                {
                    if (count < priceArr.Length)
                    {
                        shopItem.Init(shopTab.GetIcon, shopTab.GetMoneyType(), priceArr[count], giftbagCount[i], shopTab.GetItemId, giftbagPri[count]);
                    }
                    else
                    {
                        shopItem.Init(shopTab.GetIcon, shopTab.GetMoneyType(), string.Empty, giftbagCount[i], shopTab.GetItemId, giftbagPri[count]);
                    }
                }
                else
                {
                    shopItem.Init(shopTab.GetIcon, shopTab.GetMoneyType(), giftbagCount[i + 1], giftbagCount[i], shopTab.GetItemId, giftbagPri[count]);
                }
            }

            for (int i = count; i < 4; i++)
            {
                _itemObjList[i].SetActive(false);
            }
        }

        _lblExplain.text = shopTab.GetExplain;
    }

    /// <summary>
    /// param is the slot's click value: 1 to 4 for regular slots, 6 and up for gift entries.
    /// </summary>
    private void ItemClick(GameObject gameObj, int param)
    {
        _itemObjList.ApplyAllItem(Tab => { Tab.GetComponent<ShopItem>().Selected(false); });
        _giftObjList.ApplyAllItem(Tab => { Tab.GetComponent<ShopItem>().Selected(false); });

        ShopItem item = gameObj.GetComponent<ShopItem>();
        item.selectForm.SetActive(true);

        // Diamond purchases are settled locally from the balance stored under key "50000"; every
        // other money type goes to the device payment API.
        if (item.GetMoneyType() == MoneyType.MT_Diamond)
        {
            int diamond = 50000;
            int diamondCount = PlayerPrefs.GetInt(diamond.ToString());

            string content = null;
            
            if (diamondCount >= int.Parse(item.GetMoney()))
            {
                // Only tabs 40000 and 40001 get a message text; any other tab shows a null
                // content.
                if (_buyItem == 40000)
                {
                    content = "Whether the cost *" + item.GetMoney() + " Diamond buying *" + item.GetItemCount() + " Buy bomb";
                }
                else if (_buyItem == 40001)
                {
                    content = "Whether the cost *" + item.GetMoney() + " Diamond buying *" + item.GetItemCount() + " Buy ice-bombs";
                }

                UIManager.GetInstance().ShowMessageBox(content, "Yes", a =>
                    {
                        // On confirmation: add the items, update the game window's item table if
                        // it is open, deduct the cost, refresh tab counts and the top bar, then
                        // raise DiamondChange with false for a spend.
                        int itemCount = PlayerPrefs.GetInt(item.GetItemId().ToString());
                        itemCount += item.GetItemCount();
                        PlayerPrefs.SetInt(item.GetItemId().ToString(), itemCount);

                        UIGame game = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
                        if (game != null)
                        {
                            game._attackItemTable.SetItemCount(item.GetItemId(), itemCount);
                        }

                        diamondCount -= int.Parse(item.GetMoney());
                        PlayerPrefs.SetInt(diamond.ToString(), diamondCount);

                        _mObjList.ApplyAllItem(Item => { Item.GetComponent<ShopTab>().UpdateCount(); });

                        UITopbar topBar = (UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
                        if (topBar)
                        {
                            topBar.SetDiamondCount(diamondCount);
                        }

                        NotifyManager.RaiseEvent(EventTypes.DiamondChange, new object[] { int.Parse(item.GetMoney()), false, item.GetItemId(), item.GetItemCount() });

                        UIManager.GetInstance().CloseMessageBox(null);
                    }, "No", a =>
                    {
                        UIManager.GetInstance().CloseMessageBox(null);
                    }, (_buyItem == 40000 ? "Buy bomb" : "Buy ice-bombs"));
            }
            else
            {
                // Yes switches the shop to diamond tab 50000 through BuyItem.
                UIManager.GetInstance().ShowMessageBox("Diamond isn't enough，\nAre you going to buy some?", "Yes", a =>
                {
                    UIManager.GetInstance().CloseMessageBox(null);
                    BuyItem(50000);
                }, "No", a =>
                {
                    UIManager.GetInstance().CloseMessageBox(null);
                }, string.Empty);
            }
        }
        else
        {
            _buyCount = item.GetItemCount();
            // The money text must have at least two space-separated fields: the first goes to
            // PayMoney, the second is kept in _money.
            string[] arr = item.GetMoney().Split(' ');
            _money = arr[1];
            string name = _buyCount + ConstantFun.GetItemName(item.GetItemId());

            if (_buyCount == 2)
            {
                name = "The game little gift bag";
            }
            else if (_buyCount == 3)
            {
                name = "Great game gift bag";
            }

            // The callback is set before paying so the result reaches this window; param 7 gives
            // product code "xh_007".
            Msg.Instance.onCallBack = OnCallBack;
            CallDeviceAPI.GetInStance().PayMoney("xh_" + param.ToString("D3"), _buyCount, name, arr[0]);
        }
    }

    /// <summary>
    /// Handles the payment result; only "0" counts as success, and any other value leaves stored
    /// counts and _buyCount unchanged.
    /// </summary>
    public void OnCallBack(string mesg)
    {
        if (mesg == "0")
        {
            Debug.Log("PayStat--_money:" + _money + "---diamondAmount:" + _buyCount + "-----id:" + _buyItem);

            // Gift bundle purchase: every FirstRechargeConfig row keyed by _buyCount (2 or 3) is
            // added to its stored count, and a diamond row raises DiamondChange with the new total
            // rather than the amount added.
            if (_buyItem == 50005)
            {
                var giftDic = CsvDoubleKeyManager.Instance.GetDataByType<FirstRechargeConfig>(_buyCount);
                foreach (var item in giftDic)
                {
                    int count = PlayerPrefs.GetInt(item.Value.itemId.ToString());
                    PlayerPrefs.SetInt(item.Value.itemId.ToString(), count + item.Value.count);

                    if (item.Value.itemId.Equals("50000"))
                    {
                        NotifyManager.RaiseEvent(EventTypes.DiamondChange, new object[] { (count + item.Value.count), true, 0, 0 });
                    }
                }
            }
            else
            {
                // Other tabs add _buyCount diamonds under key "50000" and raise DiamondChange with
                // that amount and true for a gain.
                int diamond = 50000;
                int count = PlayerPrefs.GetInt(diamond.ToString());
                PlayerPrefs.SetInt(diamond.ToString(), count + _buyCount);

                UITopbar topBar = (UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
                if (topBar)
                {
                    topBar.SetDiamondCount(count + _buyCount);
                }

                NotifyManager.RaiseEvent(EventTypes.DiamondChange, new object[] { _buyCount, true, 0, 0 });
            }
            _mObjList.ApplyAllItem(Item => { Item.GetComponent<ShopTab>().UpdateCount(); });
            // The first successful payment sets FirstRecharge to 1 and opens the first-recharge
            // window; later payments skip this.
            if (PlayerPrefs.GetInt("FirstRecharge", 0) == 0)
            {
                PlayerPrefs.SetInt("FirstRecharge", 1);
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_FirstRecharge, null);
            }

            _buyCount = 0;
        }
    }

    public override void ShowWindow(object data = null)
    {
        base.ShowWindow(data);

        // Re-registering on every show points payment results back at this window.
        Msg.Instance.onCallBack = OnCallBack;

        _mObjList.ApplyAllItem(Item => { Item.GetComponent<ShopTab>().UpdateCount(); });

        // data, when given, must be a boxed int tab id; otherwise tab 50005 is opened.
        _buyItem = 50005;
        if (data != null)
        {
            _buyItem = (int)data;
        }

        // The tab is selected only after the enter tween finishes, through its onFinished
        // callback.
        EnterAnimation(() =>
        {
            BuyItem(_buyItem);
        });
    }

    public override void HideWindow(System.Action action)
    {
        // IsLock stays true until the quit tween ends; the window is deactivated before the
        // caller's action runs.
        IsLock = true;
        QuitAnimation(delegate()
        {
            IsLock = false;
            NGUITools.SetActive(gameObject, false);
            if (action != null)
            {
                action();
            }

        });
    }

    /// <summary>
    ///     要求窗口动画的进场
    /// </summary>
    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        // TweenPosition is looked up lazily in children and cached for both directions.
        if (_twPosition == null)
        {
            _twPosition = gameObject.GetComponentInChildren<TweenPosition>();
        }

        _twPosition.PlayForward();
        // EventDelegate.Set replaces any earlier onFinished callback, so only the latest enter or
        // quit completion runs.
        EventDelegate.Set(_twPosition.onFinished, onComplete);
    }

    /// <summary>
    ///     要求窗口动画的退场
    /// </summary>
    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (_twPosition == null)
        {
            _twPosition = gameObject.GetComponentInChildren<TweenPosition>();
        }
        _twPosition.PlayReverse();
        EventDelegate.Set(_twPosition.onFinished, onComplete);
    }

    /// <summary>
    ///     重置窗口动效
    /// </summary>
    public void ResetAnimation()
    {
        if (_twPosition != null)
        {
            _twPosition.ResetToBeginning();
        }
    }

    /// <summary>
    /// Selects the tab whose item id equals id as if it were clicked; with no match nothing
    /// changes.
    /// </summary>
    public void BuyItem(int id)
    {
        foreach (var item in _mObjList)
        {
            ShopTab shopTab = item.GetComponent<ShopTab>();
            if (shopTab.GetItemId == id)
            {
                BtnClick(item, 0);
                break;
            }
        }
    }

}
