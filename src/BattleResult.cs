/*
 * Drives the end-of-battle panel. InitOnAwake caches the child widgets by path and wires the
 * fail-screen buttons. Result picks the win or loss layout; on a win it also grants rewards, saves
 * the star record, gold and stamina to PlayerPrefs, and prepares the reward widgets while they are
 * hidden. ShowReward and AniDiamondEnd then reveal the rewards in sequence: first the gold and
 * stuff icons, then the diamond, then the item grid.
 */
using Core.Asset;
using Core.MVC;
using UnityEngine;

public class BattleResult : MonoBehaviour
{
    public GameObject itemPrefab;

	private BattleStatisticStar _statisticStar;
    private GameObject _victory;
    private GameObject _fail;
    private UILabel _diamond;
    private UIGrid _itemGrid;

    private TweenScale _aniDiamond;
    private TweenScale _aniItem;

	/// <summary>
	/// Holds tweens for the gold icon and then the three stuff icons, in that order, and ShowReward
	/// plays them together.
	/// </summary>
	private System.Collections.Generic.List<TweenScale> _aniGold;
    private UILabel _gold;
    /// <summary>
    /// Result writes stuff rewards into these labels by index, so more than three stuff entries
    /// would run past the array.
    /// </summary>
    private UILabel[] _stuff;

    private GameObject _jiangli;
    private GameObject _goButton;
    private GameObject _vipButton;
    private GameObject _winEffect;
    
    public void InitOnAwake()
    {
        _statisticStar = GameUtility.FindDeepChild<BattleStatisticStar>(gameObject, "StarWin");
        _victory = GameUtility.FindDeepChild(gameObject, "Victory").gameObject;
        _fail = GameUtility.FindDeepChild(gameObject, "Fail").gameObject;
        _diamond = GameUtility.FindDeepChild<UILabel>(gameObject, "jiangli/diamondIcon/diamondText");
		                _itemGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "jiangli/ItemGrid");
		                _aniDiamond = GameUtility.FindDeepChild<TweenScale>(gameObject, "jiangli/diamondIcon");
		                _aniItem = _itemGrid.GetComponent<TweenScale>();
		
		                _aniGold = new System.Collections.Generic.List<TweenScale>();
		                _gold = GameUtility.FindDeepChild<UILabel>(gameObject, "goldIcon/text");
		                _aniGold.Add(_gold.transform.parent.GetComponent<TweenScale>());
		                _stuff = new UILabel[3];
		                        _stuff[0] = GameUtility.FindDeepChild<UILabel>(gameObject, "stuff1Icon/text");
		                        _stuff[1] = GameUtility.FindDeepChild<UILabel>(gameObject, "stuff2Icon/text");
		                        _stuff[2] = GameUtility.FindDeepChild<UILabel>(gameObject, "stuff3Icon/text");
		                _aniGold.Add(_stuff[0].transform.parent.GetComponent<TweenScale>());
		                _aniGold.Add(_stuff[1].transform.parent.GetComponent<TweenScale>());
		                _aniGold.Add(_stuff[2].transform.parent.GetComponent<TweenScale>());
		
		                _jiangli = GameUtility.FindDeepChild(gameObject, "jiangli").gameObject;
		                _winEffect=GameUtility.FindDeepChild(gameObject, "Victory/win_effect").gameObject;
		                _goButton = GameUtility.FindDeepChild(gameObject, "Fail/goButton").gameObject;
		                _vipButton = GameUtility.FindDeepChild(gameObject, "Fail/vipButton").gameObject;
        // Tears down the battle model, its controller and the cached prefabs before raising the
        // scene change.
        UIEventListener.Get(_goButton).onClick=(go)=>{
            ModelBattlefield.Instance.DestorySelf();
            ManagerController.Instance.ReleaseCTR((int)ControllerType.CTRT_BATTLEFIELD_PLAY);
            ToolSingleton<AssetPrefabFactory>.Instance.Clean();
            NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneLevel, "MilitaryUpgrade2");
        };
        UIEventListener.Get(_vipButton).onClick=(go)=>{
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_VipPanel,null);
        };
    }

    public bool Result(int star)
    {
        gameObject.SetActive(true);

        int level = ToolSingleton<LevelManager>.Instance.SelSmallLevel;
        int levelKey;
        // General levels use the level number as their key; other levels add 2000, so non-general
        // level 7 is stored under "2007". The stored value is the best star count, or -1 if the
        // level was never cleared.
        if (UILevelWindow.IsGeneral())
        {
            levelKey = level;
        }
        else
        {
            levelKey = 2000 + level;
        }
        int historyStar = PlayerPrefs.GetInt(levelKey.ToString(),-1);

        foreach (Transform child in _itemGrid.transform)
        {
            GameObject.DestroyObject(child.gameObject);
        }
        // A castle core left standing means a loss. In that case the reward panel is hidden and
        // the method returns early, so everything after the else runs only on a win.
        if (ModelBattlefield.Instance.modelCastle.RoomCoreDestory == false)
        {
            _fail.SetActive(true);
            _victory.SetActive(false);
            _diamond.text = string.Empty;
            _statisticStar.SetCount(0);
            ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/battle_lost");
            _jiangli.SetActive(false);
            // The VIP button appears only for players without VIP whose normal level is at least
            // 10.
            _vipButton.SetActive(PlayerPrefs.GetInt("VIP") == 0 && ToolSingleton<LevelManager>.Instance.GetNormalAcLevel()>=10);
            _goButton.SetActive(ConstantFun.CanUpgradeMilitary());
			return false;
        }
        else
        {
			_jiangli.SetActive(true);
            ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/battle_win");
            _statisticStar.SetCount(star);
            _fail.SetActive(false);
            foreach (Transform child in _winEffect.transform)
            {
                // Moves the win effect's children to the Military layer.
                child.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
            }
            _victory.SetActive(true);

            // On a first clear, GetStarReward is given a previous best of 0 and the win reward is
            // added. On a replay it gets the stored best instead, and no win reward is given.
            if (historyStar == -1)
            {
                ModelBattlefield.Instance.modelCastle.GetStarReward(0, star);
                ModelBattlefield.Instance.modelCastle.GetWinReward();
            }
            else
                ModelBattlefield.Instance.modelCastle.GetStarReward(historyStar, star);
            // Only an improved star count is written back.
            if (star > historyStar)
                PlayerPrefs.SetInt(levelKey.ToString(), star);
        }
        // Reward widgets start hidden and are revealed by ShowReward.
        _aniDiamond.gameObject.SetActive(false);
        _diamond.text = string.Format("+{0}", ModelBattlefield.Instance.modelCastle.rewardInfo.diamond);

        foreach(var data in ModelBattlefield.Instance.modelCastle.rewardInfo.itemList)
        {
            AddItemReward(data.Key, data.Value);
        }
        _itemGrid.transform.gameObject.SetActive(false);
		
		// The gold granted is the spoils picked up in battle plus the castle reward. It is added
		// to the balance kept under key 50001, and then GoldUpdate is raised.
		int totalGold=ModelBattlefield.Instance.modelRecord.SpoilsGoldGet;
        totalGold += ModelBattlefield.Instance.modelCastle.rewardInfo.gold;
        int gold = PlayerPrefs.GetInt(50001.ToString(), 0);
        gold += totalGold;
        PlayerPrefs.SetInt(50001.ToString(), gold);
        NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
		
        _gold.transform.parent.gameObject.SetActive(false);
        _gold.text = totalGold.ToString();

        // Fills one label per stuff reward, with the icon looked up by the key minus 50001. Unused
        // labels are set to "0" and hidden.
        int si = 0;
        var keys = new System.Collections.Generic.List<int>(ModelBattlefield.Instance.modelCastle.rewardInfo.stuffList.Keys);
        for (int count = ModelBattlefield.Instance.modelCastle.rewardInfo.stuffList.Count; si < count; si++)
        {
            _stuff[si].transform.parent.gameObject.SetActive(false);
            _stuff[si].text = ModelBattlefield.Instance.modelCastle.rewardInfo.stuffList[keys[si]].ToString();
			_stuff[si].transform.parent.GetComponent<UISprite>().spriteName=StuffExchange.Instance().get(keys[si] - 50001, "icon");
        }
        for (int j = si; j < 3; j++)
        {
            _stuff[j].text="0";
            _stuff[j].transform.parent.gameObject.SetActive(false);
        }

		TemplateCastleMap mapData= CsvManager.Instance.GetData<TemplateCastleMap>(ModelBattlefield.Instance.CurMapID);
		// Subtracts the map's win stamina cost from the value stored under key 55001.
		int staminaId=55001;
		int stamina=PlayerPrefs.GetInt(staminaId.ToString(),0);
		stamina-=mapData.deductStaminaByWin;
		PlayerPrefs.SetInt(staminaId.ToString(),stamina);
        ToolSingleton<LevelManager>.Instance.PassLevel();
		return false;
	}

    private void AddItemReward(int id, int count)
    {
		// Ids with no missile template row are skipped, so no grid entry is created for them.
		TemplateMissile data=CsvManager.Instance.GetData<TemplateMissile>(id.ToString());
		if(data==null)
		{
			return;
		}
        GameObject obj = NGUITools.AddChild(_itemGrid.gameObject, itemPrefab);
        
        obj.SetActive(true);
        RewardItem item = obj.GetComponent<RewardItem>();
		item.Init(data.icon,count);
    }

    public void ShowReward()
    {
        // Every icon in _aniGold is activated and replayed from the start, including stuff slots
        // that Result zeroed.
        _aniGold.ApplyAllItem((item) => { item.gameObject.SetActive(true); item.ResetToBeginning(); item.PlayForward(); });
        // When a diamond reward exists, its tween plays first and the item grid waits for
        // AniDiamondEnd. Without a diamond, the grid is shown right away.
        if (ModelBattlefield.Instance.modelCastle.rewardInfo.diamond > 0)
        {
            _aniDiamond.ResetToBeginning();
            _aniDiamond.gameObject.SetActive(true);
            _aniDiamond.PlayForward();
        }else if(ModelBattlefield.Instance.modelCastle.rewardInfo.itemList.Count>0)
        {
            _aniItem.ResetToBeginning();
            _itemGrid.transform.gameObject.SetActive(true);
            _aniItem.PlayForward();
        }
    }

    public void AniDiamondEnd()
    {
        if (ModelBattlefield.Instance.modelCastle.rewardInfo.itemList.Count > 0)
        {
            _aniItem.ResetToBeginning();
            _itemGrid.transform.gameObject.SetActive(true);
            _aniItem.PlayForward();
        }
    }
}
