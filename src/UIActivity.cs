using System.Collections.Generic;
using UnityEngine;
using Core.MVC;

/// <summary>
/// The activity map: choose a level type and a difficulty (the children of "Center/Types" and
/// "Center/Difficults", numbered from 1 in hierarchy order) and enter a map of that ActivityConfig
/// row. The stamina is checked and taken when the battle starts, as for the castle levels.
/// </summary>
public class UIActivity : UIBaseWindow
{
	List<GameObject> _typeBtns;
	List<GameObject> _difficultBtns;
	UILabel _stamina;
	GameObject _btnEnter;
	GameObject _btnClose;
	int _levelType = 1;
	int _difficultType = 1;

	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_Activity;
		base.InitWindowOnAwake();
		InitWindowData();

		_typeBtns = InitChoice(GameUtility.FindDeepChild(gameObject, "Center/Types"), TypeClick);
		_difficultBtns = InitChoice(GameUtility.FindDeepChild(gameObject, "Center/Difficults"), DifficultClick);
		_stamina = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/stamina");
		_btnEnter = GameUtility.FindDeepChild(gameObject, "Center/Enter").gameObject;
		_btnClose = GameUtility.FindDeepChild(gameObject, "Center/Close").gameObject;

		UIEventListener.Get(_btnEnter).onClick = delegate(GameObject go)
		{
			EnterActivity();
		};
		UIEventListener.Get(_btnClose).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().HideWindow(windowID);
		};
	}

	List<GameObject> InitChoice(Transform parent, UIBtnListener.BtnClickDelegate onClick)
	{
		List<GameObject> btns = new List<GameObject>();
		foreach (Transform child in parent)
		{
			btns.Add(child.gameObject);
			UIBtnListener.Get(child.gameObject).SetClickListener(onClick, btns.Count);
		}
		return btns;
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

		UpdateChoice();
	}

	void TypeClick(GameObject go, int param)
	{
		_levelType = param;
		UpdateChoice();
	}

	void DifficultClick(GameObject go, int param)
	{
		_difficultType = param;
		UpdateChoice();
	}

	// Marks the chosen buttons (their "select" child) and shows the stamina the battle needs.
	void UpdateChoice()
	{
		for (int i = 0; i < _typeBtns.Count; i++)
		{
			_typeBtns[i].transform.Find("select").gameObject.SetActive(i + 1 == _levelType);
		}
		for (int i = 0; i < _difficultBtns.Count; i++)
		{
			_difficultBtns[i].transform.Find("select").gameObject.SetActive(i + 1 == _difficultType);
		}
		int stamina = ActivityConfig.Instance().getInt(_levelType, _difficultType, "stamina")
			+ ActivityConfig.Instance().getInt(_levelType, _difficultType, "staminaByWin");
		_stamina.text = stamina.ToString();
	}

	// The map drawn for a type and difficulty stays until it is played, so leaving and coming back
	// does not draw again.
	void EnterActivity()
	{
		ManagerGameState state = ToolSingleton<ManagerGameState>.Instance;
		state.LevelType = _levelType;
		state.DifficultType = _difficultType;
		string mapId = state.ActivityMapID;
		if (mapId == string.Empty)
		{
			string[] mapIds = ActivityConfig.Instance().get(_levelType, _difficultType, "mapId").Split('<');
			mapId = mapIds[Random.Range(0, mapIds.Length)];
			state.ActivityMapID = mapId;
		}

		ModelBattlefield.Instance.Init(mapId);
		ManagerController.Instance.InitCTR((int)ControllerType.CTRT_ACTIVITY_PLAY);
		NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneActivity, _levelType.ToString() + "|" + _difficultType.ToString());
	}
}
