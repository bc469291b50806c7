/*
 * Builds the achievement window once on awake and refreshes which achievements it shows. For each
 * of the three tabs it reads that type's rows, skips ones already claimed, creates an item per row
 * and files it in _conditionList by the two numbers of its condition. RefreshList, run on every
 * show and after each claim, shows one item per condition group, updates its progress bar and
 * lights the flag of each tab holding a claimable item. ItemClick pays out an item's rewards into
 * PlayerPrefs and marks it claimed.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;

public class UIAchievements : UIBaseWindow
{
	#region 成就基本数据

	#region 成就类型
	/// <summary>
	/// The arrays below are created with a literal 3 while loops run to MaxTab, so both must agree.
	/// </summary>
	private const int MaxTab=3;
	#endregion 成就类型

	#region Object name

    private GameObject _btnEsc;

	#endregion Object name

	#region Prefab
	public GameObject _itemPrefab;
	#endregion Prefab

	#region Prefab object

	private UITable[] 	_itemGrid; 

	// 页签成就完成刷新标记
	private GameObject[] _tabFlags;

	#endregion Prefab object
	#endregion 类定义

	#region 成就管理数据
	
	// 成就分为三类，每类的成就依次“[id][value *0.01]=成就数据”存放，并且UI中显示已完成
	private Dictionary<int, Dictionary<int, List<AchvItem>>> _conditionList;

	#endregion

	#region Init UI

	public override void InitWindowOnAwake(){
		windowID=WindowID.WindowID_UIAchievements;

		base.InitWindowOnAwake();

		//Create Window
		InitWindowData();

		_btnEsc = GameUtility.FindDeepChild(gameObject,"btnEsc").gameObject;

		_itemGrid = new UITable[3];
		_itemGrid[0] = GameUtility.FindDeepChild<UITable>(gameObject,"Scroll View1/ItemGrid1");
		_itemGrid[1] = GameUtility.FindDeepChild<UITable>(gameObject,"Scroll View2/ItemGrid2");
		_itemGrid[2] = GameUtility.FindDeepChild<UITable>(gameObject,"Scroll View3/ItemGrid3");

		_tabFlags = new GameObject[3];
		_tabFlags[0] = GameUtility.FindDeepChild(gameObject,"TabGrid/AchvTab1/flag").gameObject;
		_tabFlags[1] = GameUtility.FindDeepChild(gameObject,"TabGrid/AchvTab2/flag").gameObject;
		_tabFlags[2] = GameUtility.FindDeepChild(gameObject,"TabGrid/AchvTab3/flag").gameObject;

		//Init Button Clicked Event
		UIEventListener.Get(_btnEsc).onClick= delegate(GameObject a){
			UIManager.GetInstance().HideWindow(WindowID.WindowID_UIAchievements);
		};
		
		_conditionList = new Dictionary<int, Dictionary<int,List<AchvItem>>>();
		for(int index=1;index<=MaxTab;index++){
			Dictionary<int, TemplateAchievement> achievementTable = CsvDoubleKeyManager.Instance.GetDataByType<TemplateAchievement>(index);
			foreach(KeyValuePair<int, TemplateAchievement> pair in achievementTable){
				// An achievement counts as claimed when its "Ach"+id PlayerPrefs value is
				// positive; claimed ones get no item.
				if(PlayerPrefs.GetInt("Ach"+pair.Key.ToString(),0)>0) continue;
				// 不加入已经完成的成就
				GameObject item_ = NGUITools.AddChild(_itemGrid[index-1].gameObject,_itemPrefab);
				AchvItem achItem_ = item_.GetComponent<AchvItem>();
				achItem_.Init(pair.Value);
				achItem_.gameObject.SetActive(true);
				
				UIBtnListener item_event = UIBtnListener.Get(achItem_.btnGet);
				item_event.SetClickListener(ItemClick, pair.Value.AchvID);
				// 对成就的条件语句进行分析，引入IAP会增加类型
				string[] condition = pair.Value.condition.Split(';');
				// 分类，按武器类型，建筑，挖金
				// [type with base value][achievementitem value] 类型和目标值
				int conditionType;
				int conditionValue;
				// The condition needs at least two ';'-separated integers; "2;500" files the item
				// under type 2, value 500, and a malformed row throws during awake.
				conditionType = int.Parse(condition[0]);
				conditionValue = int.Parse(condition[1]);
				if(!_conditionList.ContainsKey(conditionType)){
					_conditionList.Add(conditionType,new Dictionary<int, List<AchvItem>>());
				}
				if(!_conditionList[conditionType].ContainsKey(conditionValue)){
					_conditionList[conditionType].Add(conditionValue,new List<AchvItem>());
				}
				_conditionList[conditionType][conditionValue].Add(achItem_);
			}
			_itemGrid[index-1].Reposition();
			_tabFlags[index-1].SetActive(false);
		}
	}
	
	public override void InitWindowData(){
		base.InitWindowData();
		windowData.windowType = UIWindowType.PopUp;
		windowData.showMode = UIWindowShowMode.DoNothing;
		windowData.colliderMode = UIWindowColliderMode.WithBg ;
	}

	#endregion Init UI

	#region Show and Hide

	public override void ShowWindow(object data = null)
	{
		base.ShowWindow(data);
		RefreshList();
		// 页签成就完成刷新数据

	}

	#endregion Show and Hide

	#region 成就发展流程

	#region ShowModelDetail
	private void ItemClick(GameObject gameObj, int achvid) {
		// 实现领取逻辑，主要是读取项目的id，执行对应的表达式
		// 领取直接给玩家现金之类的就可以，武器为了UI上显示等待，通过显示按钮处理，达到自己的商店的效果
		// 设置数据是[项目id][;][项目数量][;]数据格式
		if(PlayerPrefs.GetInt("Ach"+achvid.ToString(),0) > 0){
			UIManager.GetInstance().ShowErrorMessage("已经领取了奖励！");
			return;
		}
		// The claim button must be a direct child of its AchvItem.
		AchvItem achItem_ = gameObj.transform.parent.GetComponent<AchvItem>();
		string[] rewards = achItem_.GetRewards.Split(';');
		// 每隔三项进行处理一个奖品，分别是“奖品类型,奖品id,奖品数量”
		for(int i=0;i<rewards.Length;i+=3){
			int cnt;
			int id;
			cnt= int.Parse(rewards[i+2]);
			id = int.Parse(rewards[i+1]);
			switch(id){
			// 钻石 和 体力 处理
			case 50000:
			case 50002:
			case 50003:
			case 50004:
			case 55001:
				// Each branch adds to the stored total and marks the achievement claimed; ids
				// outside the switch pay nothing and leave it unclaimed.
				cnt +=  PlayerPrefs.GetInt(id.ToString(),0);
				PlayerPrefs.SetInt(id.ToString(),cnt);
				PlayerPrefs.SetInt("Ach"+achvid.ToString(), 1);
				// 通知更新，主界面下程序会监听该事件
				if(id == 50000)
					NotifyManager.RaiseEvent(EventTypes.DiamondChange, cnt, true, 0,0);
				break;
			case 50001:// 金币奖励
				cnt +=  PlayerPrefs.GetInt(id.ToString(),0);
				PlayerPrefs.SetInt(id.ToString(),cnt);
				PlayerPrefs.SetInt("Ach"+achvid.ToString(), 1);
				NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
				break;
			case 40000:
			case 40001:
				cnt += PlayerPrefs.GetInt(id.ToString());
				PlayerPrefs.SetInt(id.ToString(),cnt);
				PlayerPrefs.SetInt("Ach"+achvid.ToString(), 1);
				// Also pushes the new total into the game window's attack item table when that
				// window exists.
				UIGame uigame_ = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
				if(uigame_!=null){
					uigame_._attackItemTable.SetItemCount(id, cnt);
				}
				break;
			}
		}
		// 刷新界面
		RefreshList();
		UILevelWindow uiLevelWindow_ = (UILevelWindow)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Level);
		if(uiLevelWindow_){
			uiLevelWindow_.UpdateAchievementFlag();
		}
	}	
	#endregion
	
	#region BaseFunciont

	private void RefreshList(){
		Dictionary<int,int> finishiList = new Dictionary<int,int>();
		_conditionList.ApplyAllItem(delegate(KeyValuePair<int, Dictionary<int, List<AchvItem>>> item) {
			item.Value.ApplyAllItem(delegate (KeyValuePair<int, List<AchvItem>> childItem) {
				// 找到满足指标的最高的可领取奖励的成就
				AchvItem ach_ =childItem.Value.Aggregate(delegate (AchvItem cur, AchvItem next) {
					cur.gameObject.SetActive(false);
					next.gameObject.SetActive(false); 
					AchvItem ach__ ;
					if(cur.GetParam2<next.GetParam2 && PlayerPrefs.GetInt("Ach"+cur.GetId.ToString(),0)==1){
						ach__ = next;
					}else{
						ach__ = cur;
					}
					return ach__;
				});
				ach_.gameObject.SetActive(true); 
				//更新进度条	 
				bool claimable =ach_.UpdateProgressBar();
				//功能TAB页签的完成成就，标记完成
				if( claimable && !finishiList.ContainsKey(ach_.GetType)){
					finishiList.Add(ach_.GetType,1);
				}
			});
		});
		// 重新排序
		for(int index=0;index<MaxTab;index++){
			_itemGrid[index].Reposition();

			_tabFlags[index].SetActive(false);
		}
		foreach(var item in finishiList){
			_tabFlags[item.Key-1].SetActive(true);
		}
	}

	private void TabClick(GameObject go){
	}

	#endregion BaseFunciont

	#endregion 成就发展流程

}
