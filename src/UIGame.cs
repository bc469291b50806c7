/*
 * Drives the in-battle HUD window: InitWindowOnAwake wires the child widgets once, ShowWindow
 * refreshes them from the battlefield model on each showing, and StartGame switches them to play
 * mode. The start button calls StartGame only when the inventory holds AGAIN_MISSILE entries or
 * the attack item table reports a selected military for the chosen small level. StartGame checks
 * and deducts stamina stored in PlayerPrefs before requesting GS_Game_Play and raising StartGame.
 * _countdownTimer, set by StartGame, and _showCountdown, cleared by ShowWindow, limit
 * ShowCountdown to one real start per showing.
 */
using Core.MVC;

using UnityEngine;
using System.Collections.Generic;
using System;


public class UIGame : UIBaseWindow
{
    /// <summary>
    /// Unlike the other widgets these are not looked up in InitWindowOnAwake, so they must already
    /// be assigned when it calls their InitOnAwake.
    /// </summary>
    public AttackItemTable _attackItemTable;
    public AttackItemSelect _attackItemSelect;

    UIGameTarget _gameTarget;
    Countdown _countdown;
    /// <summary>
    /// Set by the first ShowCountdown call and cleared by ShowWindow, so later calls in the same
    /// showing return at once.
    /// </summary>
    bool _showCountdown = false;

    GameObject _btnPause = null; //暂停按钮
    GameObject _btnStartGame = null; //开始按钮
    GameObject _btnSpeedUp = null; //加速按钮

    UILabel _deductStamina = null; //开始游戏扣除体力的label显示
	
	BossHPBarControl _hpBar;    // 血量

    SelfItem _goldItem;
    UILabel _buildLevel;    // 塔阶数
    /// <summary>
    /// Countdown length copied from the map template by StartGame; while it is zero, as after
    /// InitWindowOnAwake, ShowCountdown starts the target timer but never the countdown widget.
    /// </summary>
    int _countdownTimer;

    /// <summary>
    /// Mirrors the speed-up button sprite and ManagerGameState.SpeedUp; each place that changes it
    /// updates all three.
    /// </summary>
    bool _speedUp = false;

    GameObject _missileLevel = null; // 导弹等级
    UILabel _missileCount;

    UpdateNum _allGold;
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Game;

        base.InitWindowOnAwake();
		
		InitWindowData();

        _countdownTimer = 0;
        _gameTarget = GameUtility.FindDeepChild<UIGameTarget>(gameObject, "TopRight/GameTarget");
        _countdown = GameUtility.FindDeepChild<Countdown>(gameObject, "Top/Countdown");
        _btnPause = GameUtility.FindDeepChild(gameObject, "TopLeft/PauseGame").gameObject;
        _btnStartGame = GameUtility.FindDeepChild(gameObject, "BottomRight/StartGame").gameObject;
        _missileLevel = GameUtility.FindDeepChild(gameObject, "BottomLeft/MissileLevel").gameObject;
        _missileCount = GameUtility.FindDeepChild<UILabel>(gameObject, "BottomLeft/MissileLevel/MissileItem/freeCount");
        _hpBar = GameUtility.FindDeepChild<BossHPBarControl>(gameObject, "Top/BossHp");
        // The boss HP bar stays hidden until StartGame shows it.
        _hpBar.gameObject.SetActive(false);
        _goldItem = GameUtility.FindDeepChild<SelfItem>(gameObject, "TopRight/ItemGold");
        _deductStamina = GameUtility.FindDeepChild<UILabel>(gameObject, "BottomRight/StartGame/Stamina/count");

        _buildLevel = GameUtility.FindDeepChild<UILabel>(gameObject, "BottomRight/BuildLevel/Level");

        _btnSpeedUp = GameUtility.FindDeepChild(gameObject, "TopLeft/SpeedUp").gameObject;
        _allGold = GameUtility.FindDeepChild<UpdateNum>(gameObject, "TopLeft/Gold");
        // The speed-up button appears only after StartGame, and ShowWindow hides it again.
        _btnSpeedUp.SetActive(false);

        _attackItemSelect.InitOnAwake();
        _attackItemTable.InitOnAwake();

        _speedUp = false;

        // The current state is passed to the pause window as window data before the next state is
        // set to GS_Game_Pause.
        UIEventListener.Get(_btnPause).onClick = (GameObject a) => {
            // state
            ShowWindowData data = new ShowWindowData();
            data.data = ToolSingleton<ManagerGameState>.Instance.GetState;
			
			ToolSingleton<ManagerGameState>.Instance.NextState = GameState.GS_Game_Pause;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Pause, data);
		};
        UIEventListener.Get(_btnStartGame).onClick = (GameObject a) =>
        {
            int curHaomingMissileCount = ModelBattlefield.Instance.modelInventory.GetCount((int)EntityType.AGAIN_MISSILE);

            // Starting needs either stored missiles or a military selected for the current small
            // level; otherwise the click does nothing.
            if (curHaomingMissileCount > 0 || _attackItemTable.IsSelectMilitary(ToolSingleton<LevelManager>.Instance.SelSmallLevel))
            {
                StartGame();
            }
        };

		// Each toggle also sets the next state to GS_Game_Play, whatever the speed.
		UIEventListener.Get (_btnSpeedUp).onClick = delegate (GameObject a) {
			_speedUp = !_speedUp;

            _btnSpeedUp.GetComponent<UIButton>().normalSprite = _speedUp ? "speed_02" : "speed_01";
			ToolSingleton<ManagerGameState>.Instance.SpeedUp = _speedUp;
			ToolSingleton<ManagerGameState>.Instance.NextState = GameState.GS_Game_Play;
		};
    }
    // 游戏开始
	public void StartGame()
    {
        // The required balance is deductStamina plus deductStaminaByWin, but only deductStamina is
        // taken here; with 5 and 3 the player needs at least 8 and keeps 3 of them.
        TemplateCastleMap cm = CsvManager.Instance.GetData<TemplateCastleMap>(ModelBattlefield.Instance.CurMapID);
        int stamina = cm.deductStamina;
        int maxStamina = cm.deductStamina + cm.deductStaminaByWin;

        // 是不是活动关
        if (ManagerActivity.Instance)
        {
            stamina = ActivityConfig.Instance().getInt(ToolSingleton<ManagerGameState>.Instance.LevelType, ToolSingleton<ManagerGameState>.Instance.DifficultType, "stamina");
            maxStamina = stamina + ActivityConfig.Instance().getInt(ToolSingleton<ManagerGameState>.Instance.LevelType, ToolSingleton<ManagerGameState>.Instance.DifficultType, "staminaByWin");
        }
        else  // 普通关
        {

        }

        int id = (int)SourceTypes.Stamina;
        // The stamina balance is the PlayerPrefs integer under the numeric SourceTypes.Stamina key
        // and defaults to 0.
        int curStamina = PlayerPrefs.GetInt(id.ToString(), 0);

        // On a short balance, StaminaExchange is raised with the configured staminaCount, and the
        // method returns before any UI or state changes, so the start button stays visible.
        if (curStamina < maxStamina)
        {
            NotifyManager.RaiseEvent(EventTypes.StaminaExchange, StaminaConfig.Instance().getInt("staminaCount"));
            return;
        }

        curStamina = curStamina - stamina;
        PlayerPrefs.SetInt(id.ToString(), curStamina);

        _countdownTimer = cm.countdown;

        // Each start resets speed to normal, whatever was toggled earlier.
        _btnSpeedUp.SetActive(true);
        _speedUp = false;
        _btnSpeedUp.GetComponent<UIButton>().normalSprite = "speed_01";
        ToolSingleton<ManagerGameState>.Instance.SpeedUp = _speedUp;
        ToolSingleton<ManagerGameState>.Instance.NextState = GameState.GS_Game_Play;

        // Pre-battle widgets (missile panel, item picker, start button, build level) are hidden,
        // and the HP bar is shown.
        _missileLevel.SetActive(false);
        _attackItemSelect.Hide();
        _attackItemTable.GameStart();
        _hpBar.gameObject.SetActive(true);
        _btnStartGame.SetActive(false);
        _buildLevel.transform.parent.gameObject.SetActive(false);

        NotifyManager.RaiseEvent(EventTypes.StartGame, ToolSingleton<LevelManager>.Instance.SelSmallLevel);
    }

    // 初始窗口数据
    public override void InitWindowData()
    {
        base.InitWindowData();

        windowData.showMode = UIWindowShowMode.HideOther;
    }

    public void RemoveAttackItem(int id)
    {
        _attackItemSelect.CancenlSelect(id);
    }

    // 显示窗口
    public override void ShowWindow(object data = null)
    {
        base.ShowWindow(data);
        // These are reset on every showing so a new round starts in its pre-battle layout.
        _btnSpeedUp.SetActive(false);
        _showCountdown = false;

        // Gold is read from PlayerPrefs under the numeric SourceTypes.Gold key and defaults to 0.
        _allGold.Init(PlayerPrefs.GetInt(((int)SourceTypes.Gold).ToString(), 0));
        _attackItemTable.Init(ModelBattlefield.Instance.modelInventory);

        // When an item is removed from the table, RemoveAttackItem cancels the same id in
        // _attackItemSelect.
        _attackItemTable.SetRemoveItemFun(RemoveAttackItem);
        // 初始可选武器
        _attackItemSelect.Init(ModelBattlefield.Instance.modelInventory);

        // 游戏目标
        _gameTarget.Init(ModelBattlefield.Instance.modelInventory);
        _gameTarget.gameObject.SetActive(true);

        TemplateCastleMap cm = CsvManager.Instance.GetData<TemplateCastleMap>(ModelBattlefield.Instance.CurMapID);
        // The label shows the full required amount, the threshold StartGame checks, not the
        // smaller amount it deducts.
        int stamina = cm.deductStamina + cm.deductStaminaByWin;

        if (ManagerActivity.Instance)
        {
            stamina = ActivityConfig.Instance().getInt(ToolSingleton<ManagerGameState>.Instance.LevelType, ToolSingleton<ManagerGameState>.Instance.DifficultType, "stamina");
            stamina += ActivityConfig.Instance().getInt(ToolSingleton<ManagerGameState>.Instance.LevelType, ToolSingleton<ManagerGameState>.Instance.DifficultType, "staminaByWin");
        }
        
        _deductStamina.text = stamina.ToString();

        // Tower level
        Dictionary<int, RoomDatas> dics = CsvDoubleKeyManager.Instance.GetDataByType<RoomDatas>(cm.buildDataId); 
        if (dics != null)
        {
            Dictionary<int, RoomDatas>.Enumerator enu = dics.GetEnumerator();
            enu.MoveNext();

            _buildLevel.text = enu.Current.Value.level.ToString();
        }
        else
        {
            _buildLevel.text = "1";
        }

        // The build level row is shown only while ManagerBattlefield.Instance exists.
        _buildLevel.transform.parent.gameObject.SetActive(ManagerBattlefield.Instance != null);

        _attackItemSelect.ItemTable = _attackItemTable;

        _countdown.gameObject.SetActive(false);
        _btnStartGame.SetActive(true);

        _goldItem.Init(ModelBattlefield.Instance.modelRecord, SourceTypes.Gold);

        _hpBar.gameObject.SetActive(false);
		// The bar starts full: both values are the life of the boss template whose second key is
		// 1.
		int bossId = ModelBattlefield.Instance.modelCastle.GetBossId ();
		TemplateMilitary boss = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary> (bossId, 1);
        _hpBar.InitBoosBar(boss.life, boss.life, boss.icon);
        int missileCount = ModelBattlefield.Instance.modelInventory.GetCount((int)EntityType.AGAIN_MISSILE);
        // With missiles in stock, the item picker is hidden and the missile panel shows the count
        // instead.
        if (missileCount > 0)
        {
            _attackItemSelect.Hide();
            _missileLevel.SetActive(true);
            _missileCount.text = missileCount.ToString();
        }
        else
        {
            _missileLevel.SetActive(false);
        }
        
        NotifyManager.RaiseEvent(EventTypes.SelectMilitary, ToolSingleton<LevelManager>.Instance.SelSmallLevel);
    }

    public override void HideWindow(Action action = null)
    {
        base.HideWindow(action);

        _attackItemSelect.Hide();
    }

    public UIGameTarget GameTarget
    {
        get
        {
            return _gameTarget;
        }
    }

    // 更新血条UI
    public void UpdateHPBar(int atValue, int maxValue)
    {
        _hpBar.UpdateBossBar(atValue, maxValue);
    }

    public void HideCountdown()
    {
        _countdown.gameObject.SetActive(false);
    }

    public void ShowCountdown()
    {
        // Only the first call per showing has an effect; it always starts the target timer, but it
        // starts the countdown only if the widget is inactive and _countdownTimer is nonzero.
        if (_showCountdown)
            return;

        _showCountdown = true;
        _gameTarget.BeginTimer();
        if (_countdown.gameObject.activeSelf == true || _countdownTimer == 0)
            return;

        _countdown.gameObject.SetActive(true);
        _countdown.StartCount(_countdownTimer);
    }

    /// <summary>
    /// The string is parsed with int.Parse, so non-numeric text throws FormatException.
    /// </summary>
    public string GoldCount { set { _allGold.SetCount(int.Parse(value)); } }
}
