/*
 * Runs the upgrade window for the entries of the two-key EffectProp table. On awake it adds one
 * StudyItem per outer key, labelled "current/maximum". The current level is kept in PlayerPrefs
 * under the key's text, and the maximum is the number of rows for that key. Clicking an item sets
 * _selectId and fills the name, descriptions and required materials from the current level's row.
 * The upgrade button parses that row's upgradeNeed. If every material is in stock it deducts them
 * and raises the level; otherwise it offers a diamond exchange whose confirm callback pays,
 * adjusts stock and then upgrades.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LumenWorks.Framework.IO.Csv;

public class UIStudy : UIBaseWindow
{
    /// <summary>
    /// Number of material slots in the upgrade panel. A row's upgradeNeed must hold at most three
    /// id/count pairs, since UpdateInfo writes one slot per pair.
    /// </summary>
    private const int StuffMaxCount = 3;

    private UIGrid _ItemGrid;
    private UpdateNum _allStuff1;
    private UpdateNum _allStuff2;
    private UpdateNum _allStuff3;
    private List<StudyItem> _itemList;
    private UILabel _itemName;
    private UILabel _itemDescription;
    private UILabel _nextDescription;
    private GameObject _btnUpgrade;
    private UISprite[] _stuffIcon;
    private UILabel[] _stuffCount;
    /// <summary>
    /// Written by ItemClick and read by UpgradeItem, UpdateInfo and ProcessUpgrade. ShowWindow
    /// calls ItemClick first, so it is set before any upgrade.
    /// </summary>
    private int _selectId;

    public UIStudy()
    {
    }

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        InitWindowData();
        windowID = WindowID.WindowID_Study;
        // Returning from this window opens the level window and reports the return as handled.
        RegisterReturnLogic(RetrunPreLogic);

        _ItemGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "ItemGrid");
        _allStuff1 = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff1");
        _allStuff2 = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff2");
        _allStuff3 = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff3");
        _itemName = GameUtility.FindDeepChild<UILabel>(gameObject, "baseInfo/name");
        _itemDescription = GameUtility.FindDeepChild<UILabel>(gameObject, "baseInfo/description");
        _nextDescription = GameUtility.FindDeepChild<UILabel>(gameObject, "upgradeInfo/description");
        _btnUpgrade = GameUtility.FindDeepChild(gameObject, "upgradeInfo/upgradeBtn").gameObject;

        _stuffIcon = new UISprite[StuffMaxCount];
        _stuffCount = new UILabel[StuffMaxCount];
        _stuffIcon[0] = GameUtility.FindDeepChild<UISprite>(gameObject, "upgradeInfo/Stuff1/icon");
        _stuffIcon[1] = GameUtility.FindDeepChild<UISprite>(gameObject, "upgradeInfo/Stuff2/icon");
        _stuffIcon[2] = GameUtility.FindDeepChild<UISprite>(gameObject, "upgradeInfo/Stuff3/icon");
        _stuffCount[0] = GameUtility.FindDeepChild<UILabel>(gameObject, "upgradeInfo/Stuff1/Label");
        _stuffCount[1] = GameUtility.FindDeepChild<UILabel>(gameObject, "upgradeInfo/Stuff2/Label");
        _stuffCount[2] = GameUtility.FindDeepChild<UILabel>(gameObject, "upgradeInfo/Stuff3/Label");

        _itemList = new List<StudyItem>();

        Dictionary<int, Dictionary<int, EffectProp>> dictionary = CsvDoubleKeyManager.Instance.GetCsv<EffectProp>();
        // 初始化动态科技信息栏.
        foreach (KeyValuePair<int, Dictionary<int, EffectProp>> pair in dictionary)
        {
            // One prefab instance per outer key. The icon comes from that key's row 1, so each key
            // needs a level-1 row, and an unset level counts as 1.
            GameObject item = NGUITools.AddChild(_ItemGrid.gameObject, Resources.Load<GameObject>("UserInterface/Prefab/StudyItem"));

            StudyItem studyItem = item.GetComponent<StudyItem>();
            int curLevel = PlayerPrefs.GetInt(pair.Key.ToString(), 1);
            int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<EffectProp>(pair.Key).Count;
            studyItem.Init(pair.Key, curLevel.ToString() + "/" + maxLevel.ToString(), pair.Value[1].icon, false);
            // The click handler receives pair.Key as the id passed to ItemClick.
            UIBtnListener.Get(item).SetClickListener(ItemClick, pair.Key);
            _itemList.Add(studyItem);
        }

        // Runs after all children are added so the grid lays them out together.
        _ItemGrid.Reposition();

        UIEventListener.Get(_btnUpgrade).onClick = (go) =>
        {
            UpgradeItem();
        };
    }

    public override void InitWindowData()
    {
        base.InitWindowData();

        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.windowType = UIWindowType.Normal;
        windowData.colliderMode = UIWindowColliderMode.None;
    }

    bool RetrunPreLogic()
    {
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Level);
        return true;
    }

    public override void ShowWindow(object data = null)
    {
        base.ShowWindow(data);


        // Each opening reselects the first item; this needs at least one table entry, otherwise
        // indexing _itemList throws.
        ItemClick(_itemList[0].gameObject, _itemList[0].GetID());
        UpdateStuffInfo();
        _itemList.ApplyAllItem(item =>
        {
            item.UpdateFlag();
        });
    }

    public void ItemClick(GameObject obj, int id)
    {
        _selectId = id;
        _itemList.ApplyAllItem(item =>
        {
            item.Selected(false);
        });
        obj.GetComponent<StudyItem>().Selected(true);

        // The upgrade button and the next-level text show only below the maximum. For example, at
        // level 3 of 3 both are hidden.
        int level = PlayerPrefs.GetInt(id.ToString(), 1);
        int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<EffectProp>(id).Count;

        _btnUpgrade.SetActive(level < maxLevel);
        _nextDescription.gameObject.SetActive(level < maxLevel);
        UpdateInfo(level, maxLevel);
    }

    void UpgradeItem()
    {
        int level = PlayerPrefs.GetInt(_selectId.ToString(), 1);
        EffectProp effectProp = CsvDoubleKeyManager.Instance.GetData<EffectProp>(_selectId, level);
        // upgradeNeed alternates item id and count, for example "50002;10;50003;4". Each id's
        // stock is the PlayerPrefs value under that id's text.
        string[] need = effectProp.upgradeNeed.Split(';');

        float needAllDiamond = 0;
        List<int> exchangeArray = new List<int>();
        List<string> exchangeIcon = new List<string>();
        List<int> idArray = new List<int>();
        Dictionary<int, int> enoughArray = new Dictionary<int, int>();
        // Each shortfall is priced at (need - have) times the "ratio" from the StuffExchange row
        // at id - 50001. Need 10, have 4 and ratio 0.3 add 1.8. Materials already in stock go to
        // enoughArray with their required count.
        for (int i = 0, length = need.Length; i < length; i += 2)
        {
            int need_count = int.Parse(need[i + 1]);
            int curr_count = PlayerPrefs.GetInt(need[i], 0);
            if (need_count > curr_count)
            {
                float needDiamond = (need_count - curr_count) * StuffExchange.Instance().getFloat(int.Parse(need[i]) - 50001, "ratio");
                needAllDiamond += needDiamond;
                exchangeArray.Add(need_count - curr_count);
                exchangeIcon.Add(ConstantFun.GetItemIcon(int.Parse(need[i])));
                idArray.Add(int.Parse(need[i]));
            }
            else
            {
                // Dictionary.Add throws on a repeated id, so the ids within one upgradeNeed must
                // be distinct.
                enoughArray.Add(int.Parse(need[i]), need_count);
            }
        }

        if (needAllDiamond > 0)
        {
            // Adding 0.5 and truncating rounds to the nearest whole diamond, with a floor of 1.
            // For example, 1.8 becomes 2.3 and then 2, while 0.2 becomes 0.7 and is raised to 1.
            needAllDiamond += 0.5f;
            if (needAllDiamond < 1)
            {
                needAllDiamond = 1;
            }
            int diamondCount = (int)needAllDiamond;
            UIManager.GetInstance().ShowDiamondExchange(diamondCount, exchangeArray.ToArray(), exchangeIcon.ToArray(), (go) =>
            {
                int diamondId = 50000;
                // The diamond balance is read when the exchange is confirmed, not when the dialog
                // opened.
                int allDiamond = PlayerPrefs.GetInt(diamondId.ToString());
                UIManager.GetInstance().HideWindow(WindowID.WindowID_DiamondExchange);
                // With too few diamonds the exchange closes and the shop opens with 50000 as its
                // data; no stock or level changes.
                if (diamondCount > allDiamond)
                {
                    ShowWindowData data = new ShowWindowData();
                    data.data = diamondId;
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, data);
                }
                else
                {
                    allDiamond -= diamondCount;
                    PlayerPrefs.SetInt(diamondId.ToString(), allDiamond);
                    UITopbar topbar = (UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
                    if (topbar)
                    {
                        topbar.SetDiamondCount(allDiamond);
                    }

                    // Materials that were short drop to 0, because diamonds covered the rest.
                    // Materials in stock lose only their requirement.
                    for (int i = 0, length = idArray.Count; i < length; i++)
                    {
                        PlayerPrefs.SetInt(idArray[i].ToString(), 0);
                    }
                    foreach (KeyValuePair<int, int> pair in enoughArray)
                    {
                        PlayerPrefs.SetInt(pair.Key.ToString(), PlayerPrefs.GetInt(pair.Key.ToString()) - pair.Value);
                    }

                    UpdateStuffInfo();
                    // level is the value read when UpgradeItem started, and ProcessUpgrade stores
                    // level + 1.
                    ProcessUpgrade(level);
                }
            });
        }
        else
        {
            // Every material is in stock here, so each requirement is subtracted directly and no
            // diamonds are charged.
            for (int i = 0, length = need.Length; i < length; i += 2)
            {
                int need_count = int.Parse(need[i + 1]);
                int curr_count = PlayerPrefs.GetInt(need[i], 0);
                PlayerPrefs.SetInt(need[i], curr_count - need_count);
            }
            UpdateStuffInfo();
            ProcessUpgrade(level);
        }
    }

    /// <summary>
    /// Updates the selected StudyItem's level text, then fills one material slot per id/count pair
    /// from the row (_selectId, level). Slots past the last pair keep their earlier content.
    /// </summary>
    void UpdateInfo(int level, int maxLevel)
    {
        _itemList.ApplyAllItem(item =>
        {
            if (item.GetID() == _selectId)
            {
                item.SetLevel(level.ToString() + "/" + maxLevel.ToString());
            }
        });
        EffectProp tInfo = CsvDoubleKeyManager.Instance.GetData<EffectProp>(_selectId, level);
        string[] need = tInfo.upgradeNeed.Split(';');
        int spriteIndex = 0;
        for (int i = 0, length = need.Length; i < length; i += 2)
        {
            _stuffIcon[spriteIndex].spriteName = ConstantFun.GetItemIcon(int.Parse(need[i]));
            _stuffCount[spriteIndex].text = need[i + 1];
            spriteIndex++;
        }

        _itemName.text = tInfo.name;
        _itemDescription.text = ConstantFun.SplitLine(tInfo.description);
        _nextDescription.text = ConstantFun.SplitLine(tInfo.nextDesc);
    }

    /// <summary>
    /// The three top counters show the stock under keys 50002, 50003 and 50004.
    /// </summary>
    void UpdateStuffInfo()
    {
        _allStuff1.SetCount(PlayerPrefs.GetInt(50002.ToString(), 0));
        _allStuff2.SetCount(PlayerPrefs.GetInt(50003.ToString(), 0));
        _allStuff3.SetCount(PlayerPrefs.GetInt(50004.ToString(), 0));
    }

    /// <summary>
    /// Stores the next level under _selectId, then re-evaluates the button and next-level text
    /// against the row count. It also refreshes the panel and every item's flag.
    /// </summary>
    void ProcessUpgrade(int level)
    {
        level++;
        PlayerPrefs.SetInt(_selectId.ToString(), level);
        int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<EffectProp>(_selectId).Count;

        _btnUpgrade.SetActive(level < maxLevel);
        _nextDescription.gameObject.SetActive(level < maxLevel);
        UpdateInfo(level, maxLevel);

        _itemList.ApplyAllItem(item =>
        {
            item.UpdateFlag();
        });
    }
}
