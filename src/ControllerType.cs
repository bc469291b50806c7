/// <summary>
/// Controller set ids, cast to int for ManagerController.InitCTR.
/// </summary>
public enum ControllerType
{
	CTRT_GLOBAL = 0,
	CTRT_BATTLEFIELD_PLAY = 1,
	CTRT_ACTIVITY_PLAY = 5,
}
