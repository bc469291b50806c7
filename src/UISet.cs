/*
 * Settings pop-up with music and sound toggles and a close button. Each toggle flips its flag in
 * PlayerPrefs and redraws both button icons through UpdateSoundBtn. ShowWindow also calls
 * UpdateSoundBtn, so the icons match the stored flags on every show. IsLock is held true from the
 * start of either tween until it finishes, and HideWindow deactivates the object and runs its
 * action only at that point.
 */
using System;
using UnityEngine;

public class UISet : UIBaseWindow, IWindowAnimation
{
    #region 私有字段

    TweenScale twScale;

    private UIButton btnMusic;
    private UIButton btnSound;

    private GameObject btnClose;
    #endregion
    public UISet()
    {

    }

    #region 虚方法
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Set;
        base.InitWindowOnAwake();

        InitWindowData();

        btnMusic = GameUtility.FindDeepChild<UIButton>(gameObject, "Center/BtnMusic");
        btnSound = GameUtility.FindDeepChild<UIButton>(gameObject, "Center/BtnSound");

        btnClose = GameUtility.FindDeepChild(gameObject,"Center/Close").gameObject;
        UIEventListener.Get(btnMusic.gameObject).onClick = (_) =>
        {
            // An unset key reads as 1 (on). A positive value is written back as 0 and 0 as 1, so
            // the first click with no stored value stores 0.
            int state = PlayerPrefs.GetInt("MusicSet", 1);
            state = state > 0 ? 0 : 1;
            PlayerPrefs.SetInt("MusicSet", state);
            UpdateSoundBtn();
        };
        UIEventListener.Get(btnSound.gameObject).onClick = (_) =>
        {
            int state = PlayerPrefs.GetInt("SoundSet",1);
            state = state > 0 ? 0 : 1;
            PlayerPrefs.SetInt("SoundSet", state);
            UpdateSoundBtn();
        };
        UIEventListener.Get(btnClose).onClick = (_) =>
        {
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Set);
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

        // The lock is taken before the icon refresh and the animation, and it is released only in
        // the tween callback.
        IsLock = true;
        UpdateSoundBtn();
        EnterAnimation(delegate()
        {
            IsLock = false;
        });
    }
    public override void HideWindow(Action action)
    {
        IsLock = true;
        QuitAnimation(delegate ()
        {
            IsLock = false;

            NGUITools.SetActive(gameObject, false);

            if (action != null)
                action();
        });
    }
    private void UpdateSoundBtn()
    {
         // A positive or missing flag selects icon_17, and a flag of 0 selects icon_9. The keys
         // and the default of 1 must match the click handlers.
         if (PlayerPrefs.GetInt("MusicSet",1) > 0)
        {
            btnMusic.normalSprite = "icon_17";
        }
        else
        {
            btnMusic.normalSprite = "icon_9";
        }
        if (PlayerPrefs.GetInt("SoundSet",1) > 0)
        {
            btnSound.normalSprite = "icon_17";
        }
        else
        {
            btnSound.normalSprite = "icon_9";
        }
    }

    #region 界面动画


    #region 出现动画

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (twScale == null)
        {
            twScale = gameObject.GetComponent<TweenScale>();
        }

        twScale.PlayForward();

        // Set replaces the onFinished list, so when a hide interrupts a show, only the hide
        // callback runs and unlocks the window.
        EventDelegate.Set(twScale.onFinished, onComplete);
    }

    #endregion

    #region 消失动画

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (twScale == null)
        {
            twScale = gameObject.GetComponent<TweenScale>();
        }

        twScale.PlayReverse();

        EventDelegate.Set(twScale.onFinished, onComplete);
    }

    #endregion

    #region 动画状态重置

    /// <summary>
    /// Rewinds only a tween already fetched; before the first enter or quit it does nothing.
    /// </summary>
    public void ResetAnimation()
    {
        if (twScale != null)
        {
            twScale.ResetToBeginning();
        }
    }
    #endregion
    #endregion
    #endregion
}
