using UnityEngine;
using Core.MVC;

/// <summary>
/// The guidance toward the activity, which opens at normal level 10: shown once, after a win or on
/// the level map, as soon as that level is reached.
/// </summary>
public class CtrGuidance : Controller
{
	public override void RegistEventHandle()
	{
		AddEventHandler(EventTypes.ShowGameResult, ShowGameResultHandle);
	}

	// objs[0]: 1 from the result window, 2 from the level map.
	void ShowGameResultHandle(object[] objs)
	{
		if (PlayerPrefs.GetInt("ActivityGuidance", 0) != 0 || ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() < 10)
		{
			return;
		}
		PlayerPrefs.SetInt("ActivityGuidance", 1);
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance10);
	}
}
