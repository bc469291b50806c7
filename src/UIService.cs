/*
 * Service pop-up whose only control is a close button that asks the window manager to hide it.
 * Showing plays the root TweenScale forward. Hiding plays it in reverse, and it deactivates the
 * object and runs the caller's action only after the tween finishes.
 */
using System;
using UnityEngine;

public class UIService : UIBaseWindow, IWindowAnimation
{
    #region 服务窗口界面私有变量
    private TweenScale _twScale;

    private GameObject _btnClose;
    #endregion
    public UIService()
    {
        
    }
    #region 虚方法
    public override void  InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Service;
        // windowID is set before the base call, so it is already in place for the base set-up.
        base.InitWindowOnAwake();

        InitWindowData();

        _btnClose = GameUtility.FindDeepChild(gameObject,"Center/Close").gameObject;
        UIEventListener.Get(_btnClose).onClick = (_) =>
        {
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Service);
        };
    }
    #endregion

    #region 数据函数
    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.windowType = UIWindowType.PopUp;
        windowData.showMode = UIWindowShowMode.DoNothing;
        windowData.colliderMode = UIWindowColliderMode.WithBg;
    }
    #endregion

    #region 功能函数

    public override void ShowWindow(object data = null)
    {
        base.ShowWindow(data);

        EnterAnimation(delegate()
        {
        });
    }

    public override void HideWindow(Action action)
    {
        // The object stays active until the reverse tween reports completion; a null action is
        // skipped.
        QuitAnimation(delegate()
        {
            NGUITools.SetActive(gameObject, false);

            if (action != null)
                action();
        });
    }

    #region 界面动画


    #region 出现动画

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (_twScale == null)
        {
            _twScale = gameObject.GetComponent<TweenScale>();
        }

        _twScale.PlayForward();

        // EventDelegate.Set clears earlier onFinished handlers, so a show replaces a pending hide
        // callback, and a hide replaces a pending show callback.
        EventDelegate.Set(_twScale.onFinished, onComplete);
    }
    #endregion

    #region 消失动画

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (_twScale == null)
        {
            _twScale = gameObject.GetComponent<TweenScale>();
        }

        _twScale.PlayReverse();

        EventDelegate.Set(_twScale.onFinished, onComplete);
    }

    #endregion

    #region 动画状态重置

    public void ResetAnimation()
    {
        if (_twScale != null)
        {
            _twScale.ResetToBeginning();
        }
    }
    #endregion
    #endregion
    #endregion
}
