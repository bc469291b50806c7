using Core.MVC;

/// <summary>
/// Leaves a battle from the pause window, back to the level map or the activity map.
/// </summary>
public class CtrExitGame : Controller
{
	public override void RegistEventHandle()
	{
		AddEventHandler(EventTypes.ReturnMap, ReturnMapHandle);
	}

	void ReturnMapHandle(object[] objs)
	{
		if (ManagerBattlefield.Instance)
		{
			ManagerBattlefield.Instance.ReturnUILevel();
		}
		else if (ManagerActivity.Instance)
		{
			ManagerActivity.Instance.ReturnUIActivity();
		}
	}
}
