/*
 * Popup that shows one military unit's icon, name, description, life, attack and defence, read by
 * SetIcon from the unit's level-1 TemplateMilitary row. It scales in on show and out on hide with
 * a TweenScale on the same object, and IsLock is true while each tween plays. Its main button
 * hides this window and then shows the result window. The share button calls ShareInfomation.
 */
using UnityEngine;

public class UIUnlock : UIBaseWindow, IWindowAnimation
{
    private TweenScale _twScale;

    private UISprite _spIcon;
    private UILabel _lbName;
    private GameObject _button;
    private UILabel _description;
    private UILabel _attack;
    private UILabel _life;
    private UILabel _defence;
    private GameObject ShareButton;
    public UIUnlock()
    {
    }

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Unlock;
        base.InitWindowOnAwake();
        InitWindowData();

        _spIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Icon");
        _lbName = GameUtility.FindDeepChild<UILabel>(gameObject, "mingzi/Label");
        _button = GameUtility.FindDeepChild(gameObject, "Button").gameObject;
        _description = GameUtility.FindDeepChild<UILabel>(gameObject, "Left/description");
        _attack = GameUtility.FindDeepChild<UILabel>(gameObject, "Left/attack/num");
        _life = GameUtility.FindDeepChild<UILabel>(gameObject, "Left/life/num");
        _defence = GameUtility.FindDeepChild<UILabel>(gameObject, "Left/defense/num");
        ShareButton = GameUtility.FindDeepChild(gameObject, "ShareButton").gameObject;
        UIEventListener.Get(_button).onClick = (go) =>
        {
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Unlock);
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Result);
        };

        UIEventListener.Get(ShareButton).onClick = (go) => 
        {
        	ShareInfomation();
        };
    }

    public void ShareInfomation()
    {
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

        // IsLock stays true until the forward tween reports finished.
        IsLock = true;
        EnterAnimation(() =>
        {
            IsLock = false;
        });
    }

    public override void HideWindow(System.Action action)
    {
        IsLock = true;
        QuitAnimation(() =>
            {
                IsLock = false;
                // The object is deactivated only after the reverse tween ends, so the caller's
                // action runs once the window is gone.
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
            // The TweenScale is looked up on this object itself and cached. Enter and quit both
            // need it to be present.
            _twScale = gameObject.GetComponent<TweenScale>();
        }

        _twScale.PlayForward();
        // EventDelegate.Set replaces any earlier onFinished callback, so only the latest enter or
        // quit callback runs.
        EventDelegate.Set(_twScale.onFinished, onComplete);
    }

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (_twScale == null)
        {
            _twScale = gameObject.GetComponent<TweenScale>();
        }

        _twScale.PlayReverse();
        EventDelegate.Set(_twScale.onFinished, onComplete);
    }

    public void ResetAnimation()
    {
        // Resets only once a tween has been cached by an earlier enter or quit.
        if (_twScale != null)
        {
            _twScale.ResetToBeginning();
        }
    }

    public void SetIcon(string militaryId)
    {
        // militaryId must parse as an integer, and the data always comes from level 1 of that
        // unit.
        TemplateMilitary templateMilitary = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(int.Parse(militaryId), 1);
        // The sprite name is the template icon with "2" appended, so "x" becomes "x2".
        _spIcon.spriteName = templateMilitary.icon + "2";
        _lbName.text = templateMilitary.name;
        _description.text = templateMilitary.description;
        _life.text = templateMilitary.life.ToString();
        // The attack label shows maxDamage.
        _attack.text = templateMilitary.maxDamage.ToString();
        _defence.text = templateMilitary.defense.ToString();
    }
}
