/*
 * Runs the main menu. On awake it caches buttons and effects, wires Start to open the level map
 * and top bar and Service to its window, and hides MoreGame, About and Edit. ShowWindow activates
 * the object and hides the top bar without calling the base ShowWindow. It also moves the effects
 * onto the Military layer. The back action quits the application.
 */
using UnityEngine;
using Core.MVC;


public class UIMainMenu:UIBaseWindow 
{	
    GameObject btnStart;
	GameObject btnEdit;
	GameObject btnMoreGame;
	GameObject btnAbout;
	GameObject _btnService;
	GameObject _effect1;
	GameObject _effect2;
    
    public override void InitWindowOnAwake ()
    {
        windowID=WindowID.WindowID_MainMenu ;
		
        base.InitWindowOnAwake ();
		
		InitWindowData();
		
		RegisterReturnLogic(RetrunPreLogic);
		
		btnStart = GameUtility.FindDeepChild(gameObject,"Start").gameObject;
		btnEdit = GameUtility.FindDeepChild(gameObject,"Edit").gameObject;
		btnMoreGame = GameUtility.FindDeepChild(gameObject,"MoreGame").gameObject;
		btnAbout = GameUtility.FindDeepChild(gameObject,"About").gameObject;
		_btnService = GameUtility.FindDeepChild(gameObject,"bottomRight/kefu").gameObject;
		
		_effect1 = GameUtility.FindDeepChild(gameObject,"Sprite/Effect1").gameObject;
		_effect2 = GameUtility.FindDeepChild(gameObject,"Star").gameObject;
		
		UIEventListener.Get(btnStart).onClick = delegate(GameObject go)
		{
			ShowWindowData swd = new ShowWindowData();
			// Start opens the level window with forceResetWindow set, then the top bar, and plays
			// the click sound.
			swd.forceResetWindow = true;
			
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Level, swd);
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_TopBar);
			ToolSingleton<ManagerSound>.Instance.PlaySound(UISound.UI_Click_Enter);
			
			// While GetNormalAcLevel is 0, each Start press sets key 55001 to StaminaConfig's
			// "max".
			if(ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() == 0)
			{
				PlayerPrefs.SetInt(55001.ToString() , StaminaConfig.Instance().getInt("max"));
			}
		};
		
		btnMoreGame.SetActive(false);
		btnAbout.SetActive(false);
		btnEdit.SetActive(true);
		btnEdit.SetActive(false);
		UIEventListener.Get(btnEdit).onClick = delegate(GameObject go){
			NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin,SceneNames.SceneCastleEdit,string.Empty);
		};
		
		UIEventListener.Get(_btnService).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Service);
		};
    }
    public override void InitWindowData ()
    {
        base.InitWindowData ();
		
		windowData.windowType=UIWindowType.Normal;
		
        windowData.showMode=UIWindowShowMode.HideOther ;
        windowData.colliderMode=UIWindowColliderMode.None ;
    }
    public override void ShowWindow (object data = null)
    {
		// Unlike the level window, this override does not call base.ShowWindow; it only activates
		// the object.
		gameObject.SetActive(true);
		
		UIManager.GetInstance().HideWindow(WindowID.WindowID_TopBar);
		
		// Only the direct children of _effect1 change layer, while _effect2 itself changes but its
		// children do not.
		foreach(Transform trans in _effect1.transform)
		{
			trans.gameObject.layer =  LayerMask.NameToLayer(Layers.Military.ToString());
		}
		
		_effect2.gameObject.layer =  LayerMask.NameToLayer(Layers.Military.ToString());
		
    }
	
	private bool RetrunPreLogic()
	{
		// The back action on the main menu quits the application.
		Application.Quit();
		return true;
	}
}
