/*
 * Popup that lists the two unlock conditions of a level: a star total and a military level.
 * ShowWindow takes the level id passed as window data, loads the TemplateCastleMap with that id,
 * and fills one row per non-empty condition. The go-to button appears only while the military
 * condition is unmet. It either opens the MilitaryUpgrade window during battle prep or tears down
 * the battlefield and changes scene. Showing plays the TweenScale forward; hiding plays it in
 * reverse and deactivates the object when it finishes.
 */
using UnityEngine;
using Core.MVC;
using Core.Asset;

// 关卡解锁
public class UILevelLock : UIBaseWindow, IWindowAnimation
{
    TweenScale _twScale;
    GameObject _btnClose;
    UILabel _starCount;
    GameObject _starFinish;
    GameObject _militaryFinish;
    UILabel _militaryLevel;
    UISprite _militaryIcon;
    GameObject _btnGoTo;
    int _militaryId;

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
		
		InitWindowData();

        windowID = WindowID.WindowID_LevelLock;
        
        _btnClose = GameUtility.FindDeepChild(gameObject, "Close").gameObject;
        _starCount = GameUtility.FindDeepChild<UILabel>(gameObject, "item1/Label");
        _starFinish = GameUtility.FindDeepChild(gameObject, "item1/finish").gameObject;
        _militaryFinish = GameUtility.FindDeepChild(gameObject, "item2/finish").gameObject;
        _militaryLevel = GameUtility.FindDeepChild<UILabel>(gameObject, "item2/Label");
        _militaryIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "item2/icon");
        _btnGoTo = GameUtility.FindDeepChild(gameObject, "item2/Button").gameObject;

        UIEventListener.Get(_btnClose).onClick = delegate(GameObject a)
        {
            UIManager.GetInstance().HideWindow(windowID); 
        };

        UIEventListener.Get(_btnGoTo).onClick  = delegate(GameObject a)
        {
            UIManager.GetInstance().HideWindow(windowID);
            // The popup is hidden before the jump, so it does not stay open over the upgrade
            // window or the scene change.
            ClickGoTo();

        }; 
    }

    void ClickGoTo() 
    {
        // 如果是在战斗准备界面，就打开增员界面
        if (ToolSingleton<ManagerGameState>.Instance.GetState != GameState.GS_Battle_Pre)
        {
            // 跳转到建兵界面建兵界面
            ModelBattlefield.Instance.DestorySelf(); 
            // Outside battle prep, the battlefield model is destroyed, its controller released and
            // the prefab factory cleaned before ChangeSceneBegin asks for the level scene with
            // "MilitaryUpgrade".
            ManagerController.Instance.ReleaseCTR((int)SceneTypes.battlefield);
            ToolSingleton<AssetPrefabFactory>.Instance.Clean();
            NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneLevel, "MilitaryUpgrade");
        }
        else
        { 
            // _militaryId comes from the last ShowWindow, so it belongs to the level that was
            // shown most recently.
            ShowWindowData data = new ShowWindowData();
            data.data = _militaryId;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MilitaryUpgrade, data);
        }
    }

    public override void InitWindowData()
    {
        base.InitWindowData();

        windowData.showMode  = UIWindowShowMode.DoNothing;
        windowData.windowType = UIWindowType.PopUp;
        windowData.colliderMode = UIWindowColliderMode.WithBg;
    }

    public override void ShowWindow(object data = null)
    {
        base.ShowWindow(data);

        EnterAnimation(null); 

        // These defaults show the star row as met and the military row as unmet with no button;
        // they stay as they are when the map lookup returns null.
        _starFinish.SetActive(true);
        _militaryFinish.SetActive(false);
        _btnGoTo.SetActive(false);
        _starCount.text = "collect  0";
        _militaryLevel.text = string.Empty;
        _militaryIcon.spriteName = string.Empty;

        // The map is looked up by the string form of the level id given by the caller, such as
        // 1007.
        TemplateCastleMap cm = CsvManager.Instance.GetData<TemplateCastleMap>(data.ToString());
       
        if ( cm == null )
            return;

        bool bFinish = true;
        bool bMiFinish = true;
        // 1：星星条件
        if (cm.condition2 != string.Empty)
        {
            int total = 0;
            // Sums stars of levels 0 through ActiveLevel, keyed by the bare level in general mode and
            // by 2000 plus the level otherwise.
            for (int i = 0; i <= ToolSingleton<LevelManager>.Instance.ActiveLevel; i++)
            {
                total += PlayerPrefs.GetInt((UILevelWindow.IsGeneral() ? i : 2000 + i).ToString(), 0);
            }

            // The star condition is met when the summed stars reach condition2; three levels with
            // 3, 2 and 3 stars total 8 and pass "8". Unmet text gets the NGUI [ff0000] color tag.
            bFinish = total >= int.Parse(cm.condition2);
            _starCount.text = bFinish ? "1.collect  " + cm.condition2 : "[ff0000] collect  " + cm.condition2;
            _starFinish.SetActive(bFinish);
        }

        // 2: 兵等级条件
        if (cm.condition1 != string.Empty)
        {
            // condition1 has the form "militaryId;level"; "12;3" needs the level stored under key
            // "12level" (default 1) to be at least 3.
            string[] condition = cm.condition1.Split(new char[] { ';' });
            _militaryId = int.Parse(condition[0]);
            TemplateMilitary tm = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(_militaryId, int.Parse(condition[1]));
            string name = tm.name;
            string icon = tm.icon;

            bMiFinish = PlayerPrefs.GetInt(condition[0] + "level", 1) >= int.Parse(condition[1]);
            _militaryLevel.text = "2." + (bMiFinish ? name + "up to" + condition[1] + "level" :
                name + "[ff0000] up to" + condition[1] + "level");
            _militaryFinish.SetActive(bMiFinish);
            _btnGoTo.SetActive(!bMiFinish);
            _militaryIcon.spriteName = icon;
        }
    }

    public override void HideWindow( System.Action action = null)
    {
        // The base HideWindow is not called here; the object is deactivated only once the reverse
        // tween finishes.
        QuitAnimation( delegate()
        {
            NGUITools.SetActive(gameObject, false);        
        } );
    }

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (_twScale == null)
        {
            _twScale = gameObject.GetComponent<TweenScale>();
        }
        _twScale.PlayForward();

        // EventDelegate.Set replaces whatever callback the previous animation left on onFinished,
        // so an earlier quit callback does not run again.
        EventDelegate.Set(_twScale.onFinished, onComplete);
    }

    // 退出动画
    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (_twScale == null)
        {
            _twScale = gameObject.GetComponent<TweenScale>();
        }
        _twScale.PlayReverse();
        EventDelegate.Set(_twScale.onFinished, onComplete);
    }

    public void ResetAnimation()
    {
        // _twScale is fetched only by the two animation methods, so before either has run this
        // does nothing.
        if (_twScale != null)
        {
            _twScale.ResetToBeginning();
        }
    }

    public int GetMilitaryId() 
    {
        return _militaryId;
    }
}
