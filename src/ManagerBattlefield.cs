/*
 * Runs a campaign battle scene. Init picks the background from ActiveLevel, parents it under this
 * object, stores the selected level in mLevel and queues GS_Select_AttackItem. NextLevel and
 * Restart rebuild the battlefield and controller for a map id of mLevel plus 1000 in general mode,
 * or plus 2000 otherwise. GameOver asks ManagerTimer to call ShowResult after two seconds, and
 * ReturnUILevel tears down and returns to the level scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

public class ManagerBattlefield : BattleBase
{
    private static ManagerBattlefield _instance;
    public static ManagerBattlefield Instance
    {
        get
        {
            return _instance;
        }
    }


    private int mLevel;

    // Use this for initialization
    void Awake()
    {
        _instance = this;
        _instance.Init();
    }
	
	void Start () 
	{
	}

    public override void Init()
    {
        base.Init();

        //背景
        string go_path = "BackGround/Prefab/BackGround2";
        // Levels 10 and up use the BackGround4 prefab.
        if (LevelManager.Instance.ActiveLevel >= 10)
        {
            go_path = "BackGround/Prefab/BackGround4";
        }
        GameObject backGroundGo = AssetPrefabFactory.Instance.GetAsset(go_path);
        backGroundGo.transform.parent = this.transform;

        mLevel = LevelManager.Instance.SelSmallLevel;
        //重置游戏状态
        ManagerGameState.Instance.NextState = GameState.GS_Select_AttackItem;
    }

    public void NextLevel()
    {
        // Nothing happens from the last level.
        if (mLevel >= LevelManager.Instance.GetMaxLevel())
        {
            return;
        }


        // Id of the following map: mLevel 4 in general mode gives 1005. The lock check applies
        // only when that map is the newest unlocked one, so replaying cleared levels is never
        // blocked. A failing check opens the lock window with the id and keeps the current level.
        int mapID = mLevel + 1 + (UILevelWindow.IsGeneral() ? 1000 : 2000);
        if ((LevelManager.Instance.ActiveLevel == mLevel + 1) && !LevelManager.Instance.UnlockCondition(mapID))
        {
            ShowWindowData showData = new ShowWindowData();
            showData.data = mapID;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_LevelLock, showData);
            return;
        }

        mLevel++;
        LevelManager.Instance.SelSmallLevel = mLevel;
        // Clears the inherited game-over flag so the next round can end again.
        _gameOver = false;

        //重置状态，进入下一个地图
        mapID = mLevel + (UILevelWindow.IsGeneral() ? 1000 : 2000);

        // Teardown runs in the same order as ReturnUILevel before the new map and controller are
        // created.
        ModelBattlefield.Instance.DestorySelf();
        ManagerController.Instance.ReleaseCTR((int)ControllerType.CTRT_BATTLEFIELD_PLAY);

        AssetPrefabFactory.Instance.Clean();
        ModelBattlefield.Instance.Init(mapID.ToString());
        ManagerController.Instance.InitCTR((int)ControllerType.CTRT_BATTLEFIELD_PLAY);

        //进入新场景
        NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneBattlefield, string.Empty);
    }

    public override void Restart()
    {
        base.Restart();
        // Restart replays mLevel itself rather than a newly selected level.
        int mapID = mLevel + (UILevelWindow.IsGeneral()?1000:2000);
        //每场战斗使用的控制器
		ManagerController.Instance.ReleaseCTR((int)ControllerType.CTRT_BATTLEFIELD_PLAY);
        ModelBattlefield.Instance.Init(mapID.ToString());
		ManagerController.Instance.InitCTR((int)ControllerType.CTRT_BATTLEFIELD_PLAY);

        //进入新场景
        NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneBattlefield, string.Empty);
    }

    public void ReturnUILevel()
    {
        ModelBattlefield.Instance.DestorySelf();
        ManagerController.Instance.ReleaseCTR((int)ControllerType.CTRT_BATTLEFIELD_PLAY);

        AssetPrefabFactory.Instance.Clean();
        NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneLevel,"Level");
    }

    public override void GameOver()
    {
        base.GameOver();
        ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(2, ShowResult, null);
    }

    public IEnumerator ShowResult(object args)
    {
        ManagerController.Instance.ReleaseCTR((int)ControllerType.CTRT_BATTLEFIELD_PLAY);
        //打败当前关卡，并且是第一次打倒主核心，显示解锁兵种界面
        if (ModelBattlefield.Instance.modelCastle.RoomCoreDestory && ModelBattlefield.Instance.modelCastle.UnlockMilitary() != string.Empty && LevelManager.Instance.SelSmallLevel == LevelManager.Instance.ActiveLevel)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Unlock, null);
            string militaryId = ModelBattlefield.Instance.modelCastle.UnlockMilitary();
            // The window is fetched after ShowWindow and cast to UIUnlock so its icon can be set
            // for that unit.
            UIUnlock uiunlock = (UIUnlock)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Unlock);
            uiunlock.SetIcon(militaryId);
        }
        else
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Result, null);
        }
        yield break;
    }
}
