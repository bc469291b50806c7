/*
 * Pop-up shown after an activity battle. On each show it picks the victory or fail panel from the
 * castle's core state. On a win it credits gold and deducts stamina in player prefs, then fills
 * the labels. Its buttons hand control to ManagerActivity. Child lookups and button wiring happen
 * once, when UIManager first creates the window.
 */
using UnityEngine;
using Core.MVC;

/// <summary>
/// Result of an activity battle. A win pays the map's win reward and the gold taken, and takes the
/// win stamina of the ActivityConfig row. Return goes back to the activity map, Restart draws a new
/// map of the same type and difficulty.
/// </summary>
public class UIActivityResult : UIBaseWindow
{
	GameObject _victory;
	GameObject _fail;
	UILabel _gold;
	UILabel _diamond;
	GameObject _btnReturn;
	GameObject _btnRestart;

	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_ActivityResult;
		base.InitWindowOnAwake();
		// InitWindowData must run here, because UIManager reads WindowData right after this method
		// to pick the PopUp root and add the dimmed collider.
		InitWindowData();

		_victory = GameUtility.FindDeepChild(gameObject, "Center/Victory").gameObject;
		_fail = GameUtility.FindDeepChild(gameObject, "Center/Fail").gameObject;
		_gold = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Victory/gold");
		_diamond = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Victory/diamond");
		_btnReturn = GameUtility.FindDeepChild(gameObject, "Center/BtnReturn").gameObject;
		_btnRestart = GameUtility.FindDeepChild(gameObject, "Center/Restart").gameObject;

		UIEventListener.Get(_btnReturn).onClick = delegate(GameObject go)
		{
			ManagerActivity.Instance.ReturnUIActivity();
		};
		UIEventListener.Get(_btnRestart).onClick = delegate(GameObject go)
		{
			ManagerActivity.Instance.Restart();
		};
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		windowData.windowType = UIWindowType.PopUp;
		windowData.showMode = UIWindowShowMode.DoNothing;
		windowData.colliderMode = UIWindowColliderMode.WithBg;
	}

	public override void ShowWindow(object data = null)
	{
		base.ShowWindow(data);
		((UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game)).HideCountdown();

		ModelCastle castle = ModelBattlefield.Instance.modelCastle;
		_victory.SetActive(castle.RoomCoreDestory);
		_fail.SetActive(!castle.RoomCoreDestory);
		if (!castle.RoomCoreDestory)
		{
			// A loss pays nothing and deducts no stamina.
			return;
		}

		// Called before rewardInfo is read below. Every ShowWindow call on a win repeats the
		// credit and the deduction.
		castle.GetWinReward();
		// Example: 120 spoils gold plus a rewardInfo.gold of 300 gives 420. That amount is added
		// to the pref keyed 50001 and shown on the gold label.
		int totalGold = ModelBattlefield.Instance.modelRecord.SpoilsGoldGet + castle.rewardInfo.gold;
		PlayerPrefs.SetInt(50001.ToString(), PlayerPrefs.GetInt(50001.ToString(), 0) + totalGold);
		NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
		_gold.text = totalGold.ToString();
		_diamond.text = string.Format("+{0}", castle.rewardInfo.diamond);

		int stamina = ActivityConfig.Instance().getInt(ToolSingleton<ManagerGameState>.Instance.LevelType, ToolSingleton<ManagerGameState>.Instance.DifficultType, "staminaByWin");
		PlayerPrefs.SetInt(55001.ToString(), PlayerPrefs.GetInt(55001.ToString(), 0) - stamina);
	}
}
