/*
 * Popup for buying a one-time VIP flag. While PlayerPrefs "VIP" is 0, the recharge button
 * registers OnCallBack with Msg and asks CallDeviceAPI to pay, passing the first space-separated
 * token of the price label. OnCallBack treats "0" as success and stores VIP = 1. It then swaps the
 * recharge button for the success marker and, during attack-item selection, refreshes the game
 * window's selector and table. The price comes from PlayerPrefs "PriceInfo", split on '#' at
 * awake, and its fifth part is shown on each ShowWindow.
 */
using UnityEngine;

public class UIVipPanel : UIBaseWindow, IWindowAnimation
{
    private GameObject _btnRecharge;
    private GameObject _btnClose;

    private TweenScale _twScale;

    private GameObject _buySucceed;

    /// <summary>
    /// Replaced at awake by the split PriceInfo parts, whatever their count.
    /// </summary>
    string[] mprice = new string[7];

    private UILabel _lblPrice;
    private string priceInfo;

    public UIVipPanel()
    {
    }

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();

        windowID = WindowID.WindowID_VipPanel;
        InitWindowData();

        _btnRecharge = GameUtility.FindDeepChild(gameObject, "recharge").gameObject;
        _btnClose = GameUtility.FindDeepChild(gameObject, "close").gameObject;
        _buySucceed = GameUtility.FindDeepChild(gameObject, "BuySucceed").gameObject;
        _lblPrice = GameUtility.FindDeepChild<UILabel>(gameObject, "price");

        _buySucceed.SetActive(false);

        UIEventListener.Get(_btnRecharge).onClick = (go) =>
        {
            // Once VIP is stored, further clicks do nothing.
            if (PlayerPrefs.GetInt("VIP", 0) > 0)
            {
                return;
            }
            Msg.Instance.onCallBack = OnCallBack;
            // Only the text before the first space is sent as the price. For a label "12 abc" that
            // is "12".
            string[] priceVip = _lblPrice.text.Split(' ');
            CallDeviceAPI.GetInStance().PayMoney("fxh_005", 1, "The VIP privilege", priceVip[0]);
        };
        UIEventListener.Get(_btnClose).onClick = (go) =>
        {
            UIManager.GetInstance().HideWindow(windowID);
        };

        priceInfo = PlayerPrefs.GetString("PriceInfo");
        // PriceInfo needs at least five '#'-separated parts, or mprice[4] throws here and again in
        // ShowWindow.
        mprice = priceInfo.Split('#');
        UnityEngine.Debug.Log("++++++++++++++++++++   vip = " + mprice[4]);
    }

    //回调 备用
    public void OnCallBack(string mesg)
    {
        if (mesg == "0")
        {
            PlayerPrefs.SetInt("VIP", 1);
            // Reads back the flag just written, so the recharge button hides and the success
            // marker shows.
            _btnRecharge.SetActive(PlayerPrefs.GetInt("VIP", 0) == 0);
            _buySucceed.SetActive(PlayerPrefs.GetInt("VIP", 0) == 1);
            // The game window is refreshed only in the attack-item selection state, and only if it
            // exists.
            if (ToolSingleton<ManagerGameState>.Instance.GetState == GameState.GS_Select_AttackItem)
            {
                UIGame ui = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
                if (ui)
                {
                    ui._attackItemSelect.UpdateVip();
                    ui._attackItemTable.AddAttackItem();
                }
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

    public override void ShowWindow(object data = null)
    {
        base.ShowWindow(data);

        _btnRecharge.SetActive(PlayerPrefs.GetInt("VIP", 0) == 0);
        _buySucceed.SetActive(PlayerPrefs.GetInt("VIP", 0) == 1);

        EnterAnimation(() =>
        {
        });

        // The price label is set after the enter tween starts, from the parts split at awake.
        _lblPrice.text = mprice[4];
    }

    public override void HideWindow(System.Action action)
    {
        // Unlike the unlock popup, no IsLock is set during this tween. The object is deactivated,
        // and the caller's action runs, only when the reverse tween finishes.
        QuitAnimation(() =>
            {
                NGUITools.SetActive(gameObject, false);
                if (action != null)
                {
                    action();
                }
            });
    }

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (_twScale == null)
        {
            // The TweenScale is searched for in children as well, and cached for both directions.
            _twScale = gameObject.GetComponentInChildren<TweenScale>();
        }

        _twScale.PlayForward();
        // Set replaces any earlier onFinished callback, so only the latest one runs.
        EventDelegate.Set(_twScale.onFinished, onComplete);
    }

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (_twScale == null)
        {
            _twScale = gameObject.GetComponentInChildren<TweenScale>();
        }

        _twScale.PlayReverse();
        EventDelegate.Set(_twScale.onFinished, onComplete);
    }

    public void ResetAnimation()
    {
        if (_twScale != null)
        {
            _twScale.ResetToBeginning();
        }
    }
}
