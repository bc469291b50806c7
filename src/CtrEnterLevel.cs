using Core.MVC;

/// <summary>
/// Enters a castle map chosen on the level map: builds the battle model and controllers, then
/// changes to the battlefield scene.
/// </summary>
public class CtrEnterLevel : Controller
{
	public override void RegistEventHandle()
	{
		AddEventHandler(EventTypes.EnterLevel, EnterLevelHandle);
	}

	// objs[0]: the map id, 1000 plus the level index in normal mode, 2000 plus it in hard mode.
	void EnterLevelHandle(object[] objs)
	{
		int mapId = (int)objs[0];
		ModelBattlefield.Instance.Init(mapId.ToString());
		ManagerController.Instance.InitCTR((int)ControllerType.CTRT_BATTLEFIELD_PLAY);
		NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneBattlefield, string.Empty);
	}
}
