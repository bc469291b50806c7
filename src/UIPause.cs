/*
 * Pause pop-up. InitWindowOnAwake finds the buttons and wires their clicks. Continue returns the
 * game to play and hides this window. Restart and return-to-map reset time scale and speed-up
 * first. The two toggles flip music and sound flags in PlayerPrefs. ShowWindow records where it
 * was opened from, refreshes the toggle icons and level label, and keeps IsLock set until the
 * scale tween finishes. HideWindow plays the tween backwards before deactivating.
 */
using System;
using UnityEngine;
using Core.MVC;

public class UIPause : UIBaseWindow, IWindowAnimation
{
    #region 私有字段

    private TweenScale twScale;

    private GameObject continueGame;
    private GameObject restartGame;
    private GameObject returnMap;

    private UIButton btnMusic;
    private UIButton btnSound;

    private UILabel levelCount;
    #endregion

    /// <summary>
    /// ShowWindow sets this to 1 when the window is opened from GS_Game_Play, and it is sent with
    /// the ReturnMap event; nothing else here assigns it.
    /// </summary>
    private int mGameState;

    public UIPause()
    {

    }
    #region 虚方法
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Pause;
        base.InitWindowOnAwake();

        InitWindowData();

        continueGame = GameUtility.FindDeepChild(gameObject, "Center/Continue").gameObject;
        restartGame = GameUtility.FindDeepChild(gameObject, "Center/Restart").gameObject;
        returnMap = GameUtility.FindDeepChild(gameObject, "Center/Return").gameObject;

        btnMusic = GameUtility.FindDeepChild<UIButton>(gameObject, "Center/BtnMusic");
        btnSound = GameUtility.FindDeepChild<UIButton>(gameObject, "Center/BtnSound");

        levelCount = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Level");

        UIEventListener.Get(continueGame).onClick = (_) =>
        {
            ToolSingleton<ManagerGameState>.Instance.NextState = GameState.GS_Game_Play;
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Pause);
        };

        UIEventListener.Get(restartGame).onClick = (_) =>
        {
            // Time scale and speed-up are reset before restarting, so the new run starts at normal
            // speed whichever of them was changed.
            Time.timeScale = 1.0f;
            ToolSingleton<ManagerGameState>.Instance.SpeedUp = false;
            // Restarts through the battlefield manager when one exists, otherwise through the
            // activity manager. With neither, the click only resets speed.
            if(ManagerBattlefield.Instance)
                ManagerBattlefield.Instance.Restart();
            else if(ManagerActivity.Instance)
                ManagerActivity.Instance.Restart();
        };

        UIEventListener.Get(returnMap).onClick = (_) =>
        {
            Time.timeScale = 1.0f;
            ToolSingleton<ManagerGameState>.Instance.SpeedUp = false;
            NotifyManager.RaiseEvent(EventTypes.ReturnMap, mGameState);
        };

        UIEventListener.Get(btnMusic.gameObject).onClick = (_) =>
        {
            // A missing key counts as on (1). Any positive value becomes 0 and 0 becomes 1, so the
            // first click from the default stores 0; UpdateSoundBtn then redraws both icons.
            int state = PlayerPrefs.GetInt("MusicSet", 1);
            state = state > 0 ? 0 : 1;
            PlayerPrefs.SetInt("MusicSet", state);
            UpdateSoundBtn();
        };
        UIEventListener.Get(btnSound.gameObject).onClick = (_) =>
        {
            int state = PlayerPrefs.GetInt("SoundSet", 1);
            state = state > 0 ? 0 : 1;
            PlayerPrefs.SetInt("SoundSet", state);
            UpdateSoundBtn();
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

        IsLock = true;

        // data must be a boxed int; a null or non-int argument throws here.
        int state = (int)data;
        if (state == (int)GameState.GS_Game_Play)
        {
            mGameState = 1;
        }

        UpdateSoundBtn();

        // SelSmallLevel is zero-based, so index 0 shows "The1 chapter". The label is shown only
        // while a battlefield manager exists.
        levelCount.text = String.Format("The{0} chapter", ToolSingleton<LevelManager>.Instance.SelSmallLevel + 1);
        levelCount.gameObject.SetActive(ManagerBattlefield.Instance != null);
        EnterAnimation(delegate ()
        {
            IsLock = false;
        });
    }

    /// <summary>
    /// IsLock stays true through the reverse tween. The object is deactivated and action runs only
    /// once the tween finishes.
    /// </summary>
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

    #region 界面动画


    #region 出现动画

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (twScale == null)
        {
            twScale = gameObject.GetComponent<TweenScale>();
        }

        twScale.PlayForward();

        // EventDelegate.Set replaces whatever was on onFinished, so only the latest enter or quit
        // callback fires when the shared tween ends.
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


    public void ResetAnimation()
    {
        if (twScale != null)
        {
            twScale.ResetToBeginning();
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Picks icon_17 when a flag is positive or unset and icon_9 when it is 0, reading the same
    /// keys and default as the click handlers.
    /// </summary>
    private void UpdateSoundBtn()
    {
        if (PlayerPrefs.GetInt("MusicSet", 1) > 0)
        {
            btnMusic.normalSprite = "icon_17";
        }
        else
        {
            btnMusic.normalSprite = "icon_9";
        }
        if (PlayerPrefs.GetInt("SoundSet", 1) > 0)
        {
            btnSound.normalSprite = "icon_17";
        }
        else
        {
            btnSound.normalSprite = "icon_9";
        }
    }

    #endregion
}
