/*
 * Battle result pop-up. InitWindowOnAwake caches the Battle panel, its BattleResult component and
 * its buttons, and routes return, next-level, restart and strategy clicks to the battlefield
 * manager and the window manager. ShowWindow rewinds the slide tween, fills the result from the
 * game window's target count and decides which buttons appear. It then puts a fresh copy of the
 * on-screen goal panel into the result, hides the original, and reveals guidance and rewards once
 * the slide-in ends. HideWindow slides it back out before deactivating.
 */
using System;
using UnityEngine;
using Core.MVC;

public class UIResult : UIBaseWindow , IWindowAnimation
{
    #region 私有字段
    private TweenPosition _twPosition;

    private GameObject _objAnimation;

    private BattleResult _battleResult;

    private GameObject _btnReturn;

    private GameObject _btnShare;

    private GameObject _btnNextLevel;

    private GameObject _btnRestart;

    private Transform _gameTarget;

    /// <summary>
    /// Clone of the in-game target panel from the last ShowWindow. It is destroyed and replaced on
    /// each show, so at most one copy exists.
    /// </summary>
    private Transform _gameTargetCopy;

    private GameObject _guidance;

    private GameObject _btnStrategy;
    #endregion
    public UIResult()
    {

    }

    #region 虚方法
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Result;
        base.InitWindowOnAwake();

        InitWindowData();

        _objAnimation = GameUtility.FindDeepChild(gameObject,"Battle").gameObject;
        _battleResult = _objAnimation.GetComponent<BattleResult>();
        // BattleResult is initialised here once, before any ShowWindow calls Result or ShowReward
        // on it.
        _battleResult.InitOnAwake();

        _btnReturn = GameUtility.FindDeepChild(gameObject, "Battle/BtnReturn").gameObject;
        _btnShare = GameUtility.FindDeepChild(gameObject, "Battle/share").gameObject;
        _btnNextLevel = GameUtility.FindDeepChild(gameObject, "Battle/NextLevel").gameObject;
        _btnRestart = GameUtility.FindDeepChild(gameObject, "Battle/Restart").gameObject;
        _gameTarget = GameUtility.FindDeepChild(gameObject, "Battle/GameTarget");
        _guidance = GameUtility.FindDeepChild(gameObject, "Battle/guidance").gameObject;
        _btnStrategy = GameUtility.FindDeepChild(gameObject, "Battle/BtnStrategy").gameObject;
        UIEventListener.Get(_btnReturn).onClick = (_)=>
        {
            ManagerBattlefield.Instance.ReturnUILevel();
        };
        UIEventListener.Get(_btnNextLevel).onClick = (_) =>
        {
            ManagerBattlefield.Instance.NextLevel();
        };
        UIEventListener.Get(_btnRestart).onClick = (_) =>
        {
            ManagerBattlefield.Instance.Restart();
        };
        UIEventListener.Get(_btnShare).onClick = (_) =>
        {
        };
        UIEventListener.Get(_btnStrategy).onClick = (_) =>
        {
            ShowWindowData data = new ShowWindowData();
            // The map's strategy value is turned into a zero-based index, so a strategy of 1 opens
            // entry 0 of the strategy window.
            data.data = CsvManager.Instance.GetData<TemplateCastleMap>(ModelBattlefield.Instance.CurMapID).strategy - 1;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Strategy, data);
        };
    }

    public void ShareInfomation()
    {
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
        // Rewinding before base.ShowWindow makes every show slide in from the start position, even
        // after a previous reverse play.
        ResetAnimation();
        base.ShowWindow(data);
        _guidance.SetActive(false);
        _btnStrategy.SetActive(ModelBattlefield.Instance.modelCastle.IsStrategy());
        UIGame gameUI = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
        _battleResult.Result(gameUI.GameTarget.GetTargetFinishCount());
        gameUI.HideCountdown();
        // Next level needs a level after the current one and the core room destroyed. For example,
        // SelSmallLevel 4 with GetMaxLevel 9 passes if the core fell.
        bool hasNextLevel = ToolSingleton<LevelManager>.Instance.SelSmallLevel < ToolSingleton<LevelManager>.Instance.GetMaxLevel() && ModelBattlefield.Instance.modelCastle.RoomCoreDestory ;
        if (UILevelWindow.IsGeneral())
        {
            _btnNextLevel.SetActive(hasNextLevel);
        }
        else {
            // Outside general mode the button also needs the current level to be below
            // GetNormalAcLevel. With that value at 4, level 4 hides the button and level 3 shows
            // it.
            int maxLevel = ToolSingleton<LevelManager>.Instance.GetNormalAcLevel();
            _btnNextLevel.SetActive(hasNextLevel && ToolSingleton<LevelManager>.Instance.SelSmallLevel < maxLevel);
        }

        if (_gameTargetCopy != null)
        {
            Destroy(_gameTargetCopy.gameObject);
        }
        if (ModelBattlefield.Instance.modelCastle.RoomCoreDestory)
        {
            // GameObject.Find searches the whole scene by path. The clone is parented to the
            // GameTarget placeholder, centred on it, and given the placeholder's rotation and
            // scale.
            Transform showTarget = GameObject.Find("TopRight/GameTarget").transform;
            _gameTargetCopy = Instantiate(showTarget) as Transform;
            _gameTargetCopy.parent = _gameTarget;
            _gameTargetCopy.transform.localPosition = Vector3.zero;
            _gameTargetCopy.transform.localRotation = _gameTarget.transform.localRotation;
            _gameTargetCopy.transform.localScale = _gameTarget.transform.localScale;
        }
        // The original target panel is hidden whether or not a copy was made.
        gameUI.GameTarget.gameObject.SetActive(false);
        EnterAnimation(delegate()
        {
            _battleResult.ShowReward();
            // Guidance appears only when GetNormalAcLevel is 2 or less. ShowGameResult with 1 is
            // raised only if the ActivityGuidance flag is still 0 and the core room was destroyed.
            _guidance.SetActive(ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() <= 2);
        IsLock = false;
        if(PlayerPrefs.GetInt("ActivityGuidance",0) == 0 
            && ModelBattlefield.Instance.modelCastle.RoomCoreDestory)
           { NotifyManager.RaiseEvent(EventTypes.ShowGameResult,1);}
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

    #region 界面动画


    #region 出现动画

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (_twPosition == null)
        {
            _twPosition = _objAnimation.GetComponent<TweenPosition>();
        }

        _twPosition.PlayForward();

        EventDelegate.Set(_twPosition.onFinished, onComplete);
    }

    #endregion

    #region 消失动画

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (_twPosition == null)
        {
            _twPosition = _objAnimation.GetComponent<TweenPosition>();
        }

        _twPosition.PlayReverse();

        EventDelegate.Set(_twPosition.onFinished, onComplete);
    }

    #endregion

    #region 动画状态重置


    public void ResetAnimation()
    {
        if (_twPosition != null)
        {
            _twPosition.ResetToBeginning();
        }
    }
    #endregion
    #endregion
    #endregion
}
