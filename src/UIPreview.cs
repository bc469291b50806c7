/*
 * Preview window that fades in its background and, once the fade completes, raises UnitStartTalk
 * with the id "10000". The alpha tween is fetched lazily from the background child on first use
 * and is shared by the enter, quit and reset methods.
 */
using UnityEngine;
using Core.MVC;

public class UIPreview : UIBaseWindow, IWindowAnimation
{
    #region 私有字段
    private TweenAlpha twAlpha;

    private GameObject objAni;

    #endregion


    public UIPreview()
    {

    }
    #region 虚方法
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Preview;
        base.InitWindowOnAwake();

        InitWindowData();

        objAni = GameUtility.FindDeepChild(gameObject, "background").gameObject;

    }
    #endregion

    #region 数据函数
    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.windowType = UIWindowType.Normal;
        // Applied after base.InitWindowData, so these values are the ones left in windowData.
        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.colliderMode = UIWindowColliderMode.Normal;
    }
    #endregion

    #region 功能函数

    public override void ShowWindow(object data = null)
    {
        base.ShowWindow(data);

        EnterAnimation(delegate()
        {
            NotifyManager.RaiseEvent(EventTypes.UnitStartTalk, "10000");
        });
    }

    #region 界面动画


    #region 出现动画

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (twAlpha == null)
        {
            twAlpha = objAni.GetComponent<TweenAlpha>();
        }

        twAlpha.PlayForward();

        // EventDelegate.Set replaces any earlier onFinished callback, so a quit started mid-fade
        // drops the pending talk event.
        EventDelegate.Set(twAlpha.onFinished, onComplete);
    }

    #endregion

    #region 消失动画

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (twAlpha == null)
        {
            twAlpha = objAni.GetComponent<TweenAlpha>();
        }

        twAlpha.PlayReverse();

        EventDelegate.Set(twAlpha.onFinished, onComplete);
    }

    #endregion

    #region 动画状态重置


    /// <summary>
    /// Does nothing before the first enter or quit, since the tween is only looked up there.
    /// </summary>
    public void ResetAnimation()
    {
        if (twAlpha != null)
        {
            twAlpha.ResetToBeginning();
        }
    }
    #endregion
    #endregion
    #endregion
}
