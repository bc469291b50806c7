/*
 * Closing preview screen: fades in its background and, when the fade ends, tears down the battle
 * and asks to load the level scene. It has the same enter, quit and reset tween methods as the
 * other windows but does not declare IWindowAnimation, and it leaves HideWindow to the base class.
 */
using UnityEngine;
using Core.MVC;
using Core.Asset;

public class UIPreviewEnd : UIBaseWindow
{
    #region 私有字段
    private TweenAlpha twAlpha;

    private GameObject objAni;

    #endregion


    public UIPreviewEnd()
    {

    }
    #region 虚方法
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_PreviewEnd;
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
        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.colliderMode = UIWindowColliderMode.Normal;
    }
    #endregion

    #region 功能函数

    public override void ShowWindow(object data = null)
    {
        base.ShowWindow(data);

        // The battle model, the battle controllers and cached prefabs are released before ChangeSceneBegin
        // is raised, so nothing from the battle is held into the new scene.
        EnterAnimation(delegate()
        {
            // The teardown runs in the fade's completion callback, so the battle objects stay in
            // place until the fade has finished. ChangeSceneBegin is raised with
            // SceneNames.SceneLevel and "Level".
            ModelBattlefield.Instance.DestorySelf();
            ManagerController.Instance.ReleaseCTR((int)ControllerType.CTRT_BATTLEFIELD_PLAY);
             ToolSingleton<AssetPrefabFactory>.Instance.Clean();
            NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin,SceneNames.SceneLevel,"Level");
        });
    }
    

    #region 界面动画


    #region 出现动画

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (twAlpha == null)
        {
            // Looked up once from the background child; if that child lacks a TweenAlpha,
            // PlayForward below throws NullReferenceException.
            twAlpha = objAni.GetComponent<TweenAlpha>();
        }

        twAlpha.PlayForward();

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
    /// Only rewinds a tween already fetched by enter or quit.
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
