/*
 * Runs an activity battle scene. Awake publishes the static instance and calls Init, which parents
 * the background prefab under this object and queues GS_Select_AttackItem. Restart rebuilds the
 * battlefield and the activity controller. GameOver waits two seconds, then releases the
 * controller and opens the result window. ReturnUIActivity tears everything down and goes back to
 * the level scene.
 */
using UnityEngine;
using Core.MVC;
using Core.Asset;

public class ManagerActivity : BattleBase
{
    private static ManagerActivity _instance;
    public static ManagerActivity Instance
    {
        get
        {
            return _instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        _instance = this;
        _instance.Init();
    }

    void Start()
    {
    }

    public override void Init()
    {
        base.Init();

        //背景
        string go_path = "BackGround/Prefab/BackGround2";
        GameObject backGroundGo = AssetPrefabFactory.Instance.GetAsset(go_path);
        backGroundGo.transform.parent = this.transform;

        //重置游戏状态
        ManagerGameState.Instance.NextState = GameState.GS_Select_AttackItem;
    }

    public override void Restart()
    {
        base.Restart();
        //每场战斗使用的控制器
        ManagerController.Instance.ReleaseCTR((int)ControllerType.CTRT_ACTIVITY_PLAY);
        // After a finished game, a new map is drawn at random from the config's '<'-separated
        // mapId list; otherwise the current map is reloaded.
        if (ManagerGameState.Instance.GetState == GameState.GS_Game_Over)
        {
            //活动关卡初始化
            string[] mapIds = ActivityConfig.Instance().get(ManagerGameState.Instance.LevelType, ManagerGameState.Instance.DifficultType, "mapId").Split('<');
            // The int overload of Random.Range excludes its maximum, so "a<b<c" yields an index of
            // 0, 1 or 2.
            int mapIndex = UnityEngine.Random.Range(0, mapIds.Length);
            ModelBattlefield.Instance.Init(mapIds[mapIndex]);
        }
        else
        {
            ModelBattlefield.Instance.Init(ModelBattlefield.Instance.CurMapID);
        }
        ManagerController.Instance.InitCTR((int)ControllerType.CTRT_ACTIVITY_PLAY);

        //进入新场景
        NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneActivity, ManagerGameState.Instance.LevelType.ToString() + "|" + ManagerGameState.Instance.DifficultType.ToString());
    }
    
    public override void GameOver()
    {
        base.GameOver();
        // Invoke finds ShowResult by its name string, so renaming that method stops the result
        // window from appearing.
        Invoke("ShowResult", 2);
    }

    void ShowResult()
    {
        ManagerController.Instance.ReleaseCTR((int)ControllerType.CTRT_ACTIVITY_PLAY);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ActivityResult, null);
    }

    public void ReturnUIActivity()
    {
        ModelBattlefield.Instance.DestorySelf();
        ManagerController.Instance.ReleaseCTR((int)ControllerType.CTRT_ACTIVITY_PLAY);

        AssetPrefabFactory.Instance.Clean();
        NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneLevel, "Activity");
    }
}
