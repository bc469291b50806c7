/*
 * Groups controller objects by scene type so a whole group can be initialised or released at once.
 * A lazily created single instance holds the map. Init must run before InitCTR or ReleaseCTR.
 * Those two methods look up the group for a scene and call each listed controller's Init or
 * Release in insertion order.
 */
using System.Collections.Generic;
using Core.MVC;

public class ManagerController {
    private static ManagerController _instance;
    /// <summary>
    /// Keyed by ControllerType cast to int; it stays null until Init runs.
    /// </summary>
    private Dictionary<int, List<Controller>> _controllerMap;

    public static ManagerController Instance {
        get {
            if (_instance == null) {
                _instance = new ManagerController();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Calling this again replaces the map with freshly built controllers.
    /// </summary>
    public void Init() {
        _controllerMap = new Dictionary<int, List<Controller>>();
        InstanceMainSceneCTR();
    }

    void InstanceMainSceneCTR()
    {
        List<Controller> mainControllers = new List<Controller>();
        mainControllers.Add(new CtrEnterLevel());
        mainControllers.Add(new CtrScreenChange());
        mainControllers.Add(new CtrUILogic());
        mainControllers.Add(new CtrGuidance());

        //战斗+选关
        List<Controller> gameControllers = new List<Controller>();
        gameControllers.Add(new CtrAttackIDChange());
        gameControllers.Add(new CtrBulletHitUnit());
        gameControllers.Add(new CtrMissileExplode());
        gameControllers.Add(new CtrScreenBeClick());
        gameControllers.Add(new CtrUnitAttack());
        gameControllers.Add(new CtrMagicAttack());
        gameControllers.Add(new CtrUnitPunchAttack());
        gameControllers.Add(new CtrUnitBeAttacked());
        gameControllers.Add(new CtrGameOver());
        gameControllers.Add(new CtrExitGame());
        gameControllers.Add(new CtrSpoilsChange());
        
        _controllerMap.Add((int)ControllerType.CTRT_GLOBAL, mainControllers);
        // Both play scene types map to one list object, so they share the very same controller
        // instances.
        _controllerMap.Add((int)ControllerType.CTRT_BATTLEFIELD_PLAY, gameControllers);
        _controllerMap.Add((int)ControllerType.CTRT_ACTIVITY_PLAY, gameControllers);
    }

    /// <summary>
    /// A sceneID with no entry makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public void InitCTR(int sceneID) {
        for (int i = 0; i < _controllerMap[sceneID].Count; i++) {
            _controllerMap[sceneID][i].Init();
        }
    }

    public void ReleaseCTR(int sceneID) {
        for (int i = 0; i < _controllerMap[sceneID].Count; i++) {
            _controllerMap[sceneID][i].Release();
        }
    }
}
