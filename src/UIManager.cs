using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates, shows and hides the windows. It sits on the UI root, which is kept across scenes with
/// its windows: a Normal, a Fixed and a PopUp root, and the UI camera. A window is made from its
/// prefab the first time it is shown and is hidden, never destroyed, afterwards.
/// </summary>
public class UIManager : ToolSingleton<UIManager>
{
	// Virtual screen height in UI units; the width follows the screen's aspect.
	const float ManualHeight = 720f;
	const string PrefabFolder = "UserInterface/Prefab/";

	public Transform uiroot;

	Transform _normalRoot;
	Transform _fixedRoot;
	Transform _popUpRoot;
	Camera _uiCamera;
	int _uiLayer;

	Dictionary<WindowID, string> _prefabNames;
	Dictionary<WindowID, UIBaseWindow> _allWindows;
	// The shown windows, oldest first.
	List<WindowID> _shownWindows;
	List<BackWindowSequenceData> _backSequence;

	public static UIManager GetInstance()
	{
		return Instance;
	}

	public override void Awake()
	{
		base.Awake();

		_uiLayer = LayerMask.NameToLayer(Layers.UI.ToString());
		gameObject.layer = _uiLayer;
		uiroot = transform;
		// Far from the game world, so the UI colliders never meet its bodies (Unity keeps them apart
		// by the layers' collision settings).
		transform.position = new Vector3(0f, 0f, -10000f);
		// As NGUI's root does, one UI unit is one pixel of the virtual screen, seen by an
		// orthographic camera of size 1.
		transform.localScale = new Vector3(2f / ManualHeight, 2f / ManualHeight, 2f / ManualHeight);
		GameObject cameraObj = CreateChild("Camera");
		_uiCamera = cameraObj.AddComponent<Camera>();
		_uiCamera.orthographic = true;
		_uiCamera.orthographicSize = 1f;
		_uiCamera.nearClipPlane = -10f;
		_uiCamera.farClipPlane = 10f;
		_normalRoot = CreateChild("NormalRoot").transform;
		_fixedRoot = CreateChild("FixedRoot").transform;
		_popUpRoot = CreateChild("PopUpRoot").transform;

		_allWindows = new Dictionary<WindowID, UIBaseWindow>();
		_shownWindows = new List<WindowID>();
		_backSequence = new List<BackWindowSequenceData>();

		// Lottery has no window.
		_prefabNames = new Dictionary<WindowID, string>();
		_prefabNames.Add(WindowID.WindowID_MainMenu, "MainMenu");
		_prefabNames.Add(WindowID.WindowID_Level, "Level");
		_prefabNames.Add(WindowID.WindowID_TopBar, "TopBar");
		_prefabNames.Add(WindowID.WindowID_Loading, "Loading");
		_prefabNames.Add(WindowID.WindowID_Game, "Game");
		_prefabNames.Add(WindowID.WindowID_Pause, "Pause");
		_prefabNames.Add(WindowID.WindowID_Result, "Result");
		_prefabNames.Add(WindowID.WindowID_Unlock, "Unlock");
		_prefabNames.Add(WindowID.WindowID_LevelLock, "LevelLock");
		_prefabNames.Add(WindowID.WindowID_MilitaryUpgrade, "MilitaryUpgrade");
		_prefabNames.Add(WindowID.WindowID_Study, "Study");
		_prefabNames.Add(WindowID.WindowID_Shop, "Shop");
		_prefabNames.Add(WindowID.WindowID_MoneyExchange, "MoneyExchange");
		_prefabNames.Add(WindowID.WindowID_DiamondExchange, "DiamondExchange");
		_prefabNames.Add(WindowID.WindowID_StaminaExchange, "StaminaExchange");
		_prefabNames.Add(WindowID.WindowID_Service, "Service");
		_prefabNames.Add(WindowID.WindowID_Set, "Set");
		_prefabNames.Add(WindowID.WindowID_UIAchievements, "Achievements");
		_prefabNames.Add(WindowID.WindowID_VipPanel, "VipPanel");
		_prefabNames.Add(WindowID.WindowID_Strategy, "Strategy");
		_prefabNames.Add(WindowID.WindowID_Preview, "Preview");
		_prefabNames.Add(WindowID.WindowID_PreviewEnd, "PreviewEnd");
		_prefabNames.Add(WindowID.WindowID_FirstRecharge, "FirstRecharge");
		_prefabNames.Add(WindowID.WindowID_Activity, "Activity");
		_prefabNames.Add(WindowID.WindowID_ActivityResult, "ActivityResult");
		_prefabNames.Add(WindowID.WindowID_Guidance10, "Guidance10");
		_prefabNames.Add(WindowID.WindowID_MessageBox, "MessageBox");
		_prefabNames.Add(WindowID.WindowID_ErrorMessage, "ErrorMessage");
	}

	GameObject CreateChild(string name)
	{
		GameObject go = new GameObject(name);
		go.layer = _uiLayer;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}

	// The configs are loaded: the start window replaces the loading screen.
	public void LoadFinish()
	{
		HideWindow(WindowID.WindowID_Loading);
		ShowWindowData data = new ShowWindowData();
		data.forceClearBackSeqData = true;
		ShowWindow(WindowID.WindowID_MainMenu, data);
	}

	public void ShowWindow(WindowID id, ShowWindowData data = null)
	{
		UIBaseWindow window = GetWindow(id);
		if (window == null)
		{
			return;
		}
		bool forceReset = data != null && data.forceResetWindow;
		// A window still running its enter tween ignores being shown again.
		if (window.IsLock && _shownWindows.Contains(id) && !forceReset)
		{
			return;
		}
		if (forceReset && window is IWindowAnimation)
		{
			((IWindowAnimation)window).ResetAnimation();
		}
		if (window.WindowData.showMode == UIWindowShowMode.HideOther)
		{
			HideOtherWindows(window, id);
		}
		// The main menu is where every return ends, so nothing is kept behind it.
		if ((data != null && data.forceClearBackSeqData) || id == WindowID.WindowID_MainMenu)
		{
			_backSequence.Clear();
		}
		DoShowWindow(window, id, data == null ? null : data.data);
	}

	void DoShowWindow(UIBaseWindow window, WindowID id, object data)
	{
		_shownWindows.Remove(id);
		_shownWindows.Add(id);
		window.ShowWindow(data);
	}

	// Hides the other shown Normal windows and records them to be shown again on return.
	void HideOtherWindows(UIBaseWindow window, WindowID id)
	{
		BackWindowSequenceData sequence = new BackWindowSequenceData();
		sequence.hideTargetWindow = window;
		sequence.backShowTargets = new List<WindowID>();
		List<WindowID> shown = new List<WindowID>(_shownWindows);
		for (int i = 0; i < shown.Count; i++)
		{
			UIBaseWindow other = _allWindows[shown[i]];
			if (shown[i] == id || other.WindowData.windowType != UIWindowType.Normal)
			{
				continue;
			}
			HideWindow(shown[i]);
			if (other.WindowData.showMode != UIWindowShowMode.NoNeedBack)
			{
				sequence.backShowTargets.Add(shown[i]);
			}
		}
		if (sequence.backShowTargets.Count > 0)
		{
			_backSequence.Add(sequence);
		}
	}

	// The created window, made from its prefab on first use; null (and logged) when it cannot be.
	UIBaseWindow GetWindow(WindowID id)
	{
		UIBaseWindow window;
		if (_allWindows.TryGetValue(id, out window))
		{
			return window;
		}
		string name;
		if (!_prefabNames.TryGetValue(id, out name))
		{
			Debug.Log("UIManager: no window for " + id);
			return null;
		}
		GameObject prefab = Resources.Load<GameObject>(PrefabFolder + name);
		if (prefab == null)
		{
			Debug.Log("UIManager: no prefab " + PrefabFolder + name + " for " + id);
			return null;
		}
		GameObject go = (GameObject)Instantiate(prefab);
		go.name = name;
		window = go.GetComponent<UIBaseWindow>();
		if (window == null)
		{
			Debug.LogError("UIManager: prefab " + PrefabFolder + name + " has no window");
			Destroy(go);
			return null;
		}
		window.InitWindowOnAwake();
		go.transform.parent = GetTargetRoot(window.WindowData.windowType);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		AddCollider(window);
		_allWindows.Add(id, window);
		return window;
	}

	// A full-screen collider that keeps clicks and taps from what lies under the window.
	void AddCollider(UIBaseWindow window)
	{
		UIWindowColliderMode mode = window.WindowData.colliderMode;
		if (mode == UIWindowColliderMode.None)
		{
			return;
		}
		GameObject bg = new GameObject("ColliderBg");
		bg.layer = _uiLayer;
		bg.transform.parent = window.transform;
		bg.transform.localPosition = Vector3.zero;
		bg.transform.localScale = Vector3.one;
		BoxCollider box = bg.AddComponent<BoxCollider>();
		box.size = new Vector3(SceneWight, SceneHeight, 1f);
		if (mode == UIWindowColliderMode.WithBg)
		{
			UISprite dim = bg.AddComponent<UISprite>();
			dim.color = new Color(0f, 0f, 0f, 0.5f);
		}
	}

	public void HideWindow(WindowID id, System.Action onComplete = null)
	{
		if (!_shownWindows.Contains(id))
		{
			return;
		}
		_shownWindows.Remove(id);
		_allWindows[id].HideWindow(onComplete);
	}

	// The window while it is shown, else null.
	public UIBaseWindow GetGameWindow(WindowID id)
	{
		if (!_shownWindows.Contains(id))
		{
			return null;
		}
		return _allWindows[id];
	}

	// The platform's back key (Android's back is Escape) does what the top bar's Return does.
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ReturnWindow();
		}
	}

	// Back button: the current full-screen window's own return logic, else the windows it hid.
	// Nothing happens while a modal pop-up is open; those close through their own buttons.
	public bool ReturnWindow()
	{
		UIBaseWindow current = null;
		WindowID currentId = WindowID.WindowID_MainMenu;
		for (int i = 0; i < _shownWindows.Count; i++)
		{
			UIBaseWindow window = _allWindows[_shownWindows[i]];
			if (window.WindowData.windowType == UIWindowType.PopUp && window.WindowData.colliderMode != UIWindowColliderMode.None)
			{
				return false;
			}
			if (window.WindowData.windowType == UIWindowType.Normal)
			{
				current = window;
				currentId = _shownWindows[i];
			}
		}
		if (current == null || current.IsLock)
		{
			return false;
		}
		if (current.ExecuteReturnLogic())
		{
			return true;
		}
		if (_backSequence.Count == 0)
		{
			return false;
		}
		BackWindowSequenceData sequence = _backSequence[_backSequence.Count - 1];
		if (sequence.hideTargetWindow != current)
		{
			return false;
		}
		_backSequence.RemoveAt(_backSequence.Count - 1);
		HideWindow(currentId);
		for (int i = 0; i < sequence.backShowTargets.Count; i++)
		{
			WindowID id = sequence.backShowTargets[i];
			DoShowWindow(_allWindows[id], id, null);
		}
		return true;
	}

	// A scene change starts: everything is hidden, pop-ups too, and the loading screen shows.
	public void SceneChangeBegin()
	{
		List<WindowID> shown = new List<WindowID>(_shownWindows);
		for (int i = 0; i < shown.Count; i++)
		{
			HideWindow(shown[i]);
		}
		_backSequence.Clear();
		ShowWindow(WindowID.WindowID_Loading);
	}

	// param: what to open on the level map, as the scene change was asked for.
	public void SceneChangeFinish(SceneNames to, string param)
	{
		HideWindow(WindowID.WindowID_Loading);
		switch (to)
		{
			case SceneNames.SceneBattlefield:
			case SceneNames.SceneActivity:
				ShowWindow(WindowID.WindowID_Game);
				break;
			case SceneNames.SceneLevel:
				// Back on the map, no battle is running.
				ToolSingleton<ManagerGameState>.Instance.NextState = GameState.GS_Battle_Pre;
				ShowWindow(WindowID.WindowID_Level);
				ShowWindow(WindowID.WindowID_TopBar);
				if (param == "Activity")
				{
					ShowWindow(WindowID.WindowID_Activity);
				}
				else if (param == "MilitaryUpgrade")
				{
					// The unit the level lock asked for.
					ShowWindowData data = new ShowWindowData();
					data.data = ((UILevelLock)GetWindow(WindowID.WindowID_LevelLock)).GetMilitaryId();
					ShowWindow(WindowID.WindowID_MilitaryUpgrade, data);
				}
				else if (param == "MilitaryUpgrade2")
				{
					ShowWindow(WindowID.WindowID_MilitaryUpgrade);
				}
				break;
		}
	}

	public void ShowMessageBox(string msg, string btnText = "Ok", UIEventListener.VoidDelegate onBtn = null)
	{
		ShowWindow(WindowID.WindowID_MessageBox);
		UIMessageBox box = (UIMessageBox)GetGameWindow(WindowID.WindowID_MessageBox);
		if (box != null)
		{
			box.SetMessage(msg, btnText, onBtn);
		}
	}

	public void ShowMessageBox(string msg, string leftText, UIEventListener.VoidDelegate onLeft, string rightText, UIEventListener.VoidDelegate onRight, string title)
	{
		ShowWindow(WindowID.WindowID_MessageBox);
		UIMessageBox box = (UIMessageBox)GetGameWindow(WindowID.WindowID_MessageBox);
		if (box != null)
		{
			box.SetMessage(msg, leftText, onLeft, rightText, onRight, title);
		}
	}

	public void CloseMessageBox(System.Action onComplete = null)
	{
		HideWindow(WindowID.WindowID_MessageBox, onComplete);
	}

	public void ShowErrorMessage(string msg)
	{
		ShowWindow(WindowID.WindowID_ErrorMessage);
		UIErrorMessage message = (UIErrorMessage)GetGameWindow(WindowID.WindowID_ErrorMessage);
		if (message != null)
		{
			message.SetMessage(msg);
		}
	}

	// count of the item shown by icon, for needDiamond diamonds; onSure does the trade.
	public void ShowStaminaExchange(int count, int needDiamond, string icon, UIEventListener.VoidDelegate onSure)
	{
		ShowWindow(WindowID.WindowID_StaminaExchange);
		UIStaminaExchange exchange = (UIStaminaExchange)GetGameWindow(WindowID.WindowID_StaminaExchange);
		if (exchange != null)
		{
			exchange.InitInfo(count, needDiamond, icon, onSure);
		}
	}

	public void ShowDiamondExchange(int diamond, int[] counts, string[] icons, UIEventListener.VoidDelegate onSure)
	{
		ShowWindow(WindowID.WindowID_DiamondExchange);
		UIDiamondExchange exchange = (UIDiamondExchange)GetGameWindow(WindowID.WindowID_DiamondExchange);
		if (exchange != null)
		{
			exchange.InitInfo(diamond, counts, icons);
			exchange.SetBtnCallBack(onSure);
		}
	}

	public Transform GetTargetRoot(UIWindowType type)
	{
		if (type == UIWindowType.Fixed)
		{
			return _fixedRoot;
		}
		if (type == UIWindowType.PopUp)
		{
			return _popUpRoot;
		}
		return _normalRoot;
	}

	// True while the pointer is over an active UI collider, such as a pop-up's background.
	public bool IsMouseOverUI
	{
		get
		{
			RaycastHit hit;
			return Physics.Raycast(_uiCamera.ScreenPointToRay(Input.mousePosition), out hit, 100f, 1 << _uiLayer);
		}
	}

	public float SceneHeight
	{
		get { return ManualHeight; }
	}

	public float SceneWight
	{
		get { return ManualHeight * Screen.width / Screen.height; }
	}
}
