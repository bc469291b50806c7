/*
 * Fixed top bar with return, diamond, gold and stamina controls. ShowWindow loads diamonds from
 * PlayerPrefs key 50000 and gold from key 50001 into the UpdateNum counters. Other windows update
 * these counters later through SetDiamondCount and the GoldCount setter. The diamond button opens
 * the shop with 50000 as data, and the gold button opens the money exchange. The stamina button
 * raises a StaminaExchange event only while stamina is below its cap.
 */
using UnityEngine;
using Core.MVC;

public class UITopbar : UIBaseWindow
{
    private GameObject _btnReturn;
    private UpdateNum _diamondCount;
    private GameObject _btnAddDiamond;
    private UpdateNum _allGold;
    private GameObject _btnMoney;
    private GameObject _btnAddStamina;

    public UITopbar()
    {
    }

    public override void InitWindowOnAwake()
    {
        // windowID is set before the base awake runs here.
        windowID = WindowID.WindowID_TopBar;
        base.InitWindowOnAwake();
        InitWindowData();

        _btnReturn = GameUtility.FindDeepChild(gameObject, "topleft/Return").gameObject;
        _diamondCount = GameUtility.FindDeepChild<UpdateNum>(gameObject, "topRight/Diamond");
        _btnAddDiamond = GameUtility.FindDeepChild(gameObject, "topRight/Diamond/button").gameObject;
        _allGold = GameUtility.FindDeepChild<UpdateNum>(gameObject, "topRight/Gold");
        _btnMoney = GameUtility.FindDeepChild(gameObject, "topRight/Gold/add").gameObject;
        _btnAddStamina = GameUtility.FindDeepChild(gameObject, "topRight/Stamina/add").gameObject;

        UIEventListener.Get(_btnReturn).onClick = (go) =>
        {
            UIManager.GetInstance().ReturnWindow();
        };
        UIEventListener.Get(_btnAddDiamond).onClick = (go) =>
        {
            ShowWindowData data = new ShowWindowData();
            data.data = 50000;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, data);
        };
        UIEventListener.Get(_btnMoney).onClick = (go) =>
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MoneyExchange);
        };
        UIEventListener.Get(_btnAddStamina).onClick = (go) =>
        {

            // The cap is the value stored under 55000 plus the configured "max". For example, 5 +
            // 30 gives 35, so a stamina of 35 shows the message and raises no event.
            int maxStamia = PlayerPrefs.GetInt(55000.ToString(), 0) + StaminaConfig.Instance().getInt("max");
            int staminaId = 55001;
            int curStamina = PlayerPrefs.GetInt(staminaId.ToString(), 0);
            if (curStamina >= maxStamia)
            {
                UIManager.GetInstance().ShowMessageBox("Now don't need to buy");
                return;
            }
            NotifyManager.RaiseEvent(EventTypes.StaminaExchange, StaminaConfig.Instance().getInt("staminaCount"));
        };
    }

    public override void InitWindowData()
    {
        base.InitWindowData();

        windowData.windowType = UIWindowType.Fixed;
    }

    public override void ShowWindow(object data = null)
    {
        base.ShowWindow(data);

        int diamondId = 50000;
        _diamondCount.Init(PlayerPrefs.GetInt(diamondId.ToString()));
        _allGold.Init(PlayerPrefs.GetInt(50001.ToString(), 0));
    }

    public void SetDiamondCount(int count)
    {
        _diamondCount.SetCount(count);
    }

    public string GoldCount
    {
        set
        {
            // value must be an integer string, or int.Parse throws before the counter changes.
            _allGold.SetCount(int.Parse(value));
        }
    }
}
