/*
 * Popup that shows one strategy page chosen by an index passed to ShowWindow, with IsLock held
 * while its position tween plays in either direction.
 */
using UnityEngine;

public class UIStrategy : UIBaseWindow
{
    private TweenPosition _twPos;
    private GameObject _btnClose;
    private UISprite _text;

    private UISprite _view;

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_Strategy;
        InitWindowData();

        _btnClose = GameUtility.FindDeepChild(gameObject, "close").gameObject;
        _text = GameUtility.FindDeepChild<UISprite>(gameObject, "text");
        _view = GameUtility.FindDeepChild<UISprite>(gameObject, "view");

        UIEventListener.Get(_btnClose).onClick = a => { UIManager.GetInstance().HideWindow(windowID, null); };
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

    public override void ShowWindow(object data = null)
    {
        NGUITools.SetActive(gameObject, true);
        IsLock = true;

        // data must be a boxed int; null throws. Index 0 becomes 01, giving sprites "strategy_01"
        // for the text and "strategy01" for the view.
        int index = (int)data + 1;
        _text.spriteName = "strategy_" + index.ToString("D2");
        // Only the text sprite is resized to its native size; the view keeps its widget size.
        _text.MakePixelPerfect();
        _view.spriteName = "strategy" + index.ToString("D2");

        // Input stays locked until the enter tween finishes.
        EnterAnimation(() =>
        {
            IsLock = false;
        });
    }

    public override void HideWindow(System.Action onComplete)
    {
        IsLock = true;
        // The object is deactivated before onComplete runs.
        QuitAnimation(delegate()
        {
            IsLock = false;
            NGUITools.SetActive(gameObject, false);
            if (onComplete != null)
            {
                onComplete();
            }

        });
    }

    /// <summary>
    ///     要求窗口动画的进场
    /// </summary>
    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        // The tween is taken from this object itself, not its children, and cached for both
        // directions.
        if (_twPos == null)
        {
            _twPos = gameObject.GetComponent<TweenPosition>();
        }
        _twPos.PlayForward();
        // Set replaces any earlier onFinished callback, so only the latest completion runs.
        EventDelegate.Set(_twPos.onFinished, onComplete);
    }

    /// <summary>
    ///     要求窗口动画的退场
    /// </summary>
    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (_twPos == null)
        {
            _twPos = gameObject.GetComponent<TweenPosition>();
        }
        _twPos.PlayReverse();
        EventDelegate.Set(_twPos.onFinished, onComplete);
    }

    /// <summary>
    ///     重置窗口动效
    /// </summary>
    public void ResetAnimation()
    {
        // Rewinds the tween only if an earlier enter or quit has already found it.
        if (_twPos != null)
        {
            _twPos.ResetToBeginning();
        }
    }
}
