/*
 * Runs the level-map window. On awake it caches child widgets found by path and wires each button
 * either to open another window or to flip the level mode. On show it refreshes the map and the
 * red-dot hints. UpdateLevel walks the UIItemLevel children, numbering them from zero, moves the
 * level animation onto the active one and sums stars read from PlayerPrefs. The red-dot checks
 * read CSV tables through CsvDoubleKeyManager and compare them against counts kept in PlayerPrefs.
 * Two static fields are shared by every instance: one limits the scroll-panel setup to the first
 * awake, and the other holds the normal/hard mode that IsGeneral exposes.
 */
using System;
using System.Collections.Generic;
using Core.MVC;
using UnityEngine;
using LumenWorks.Framework.IO.Csv;

public class UILevelWindow:UIBaseWindow 
{	 
	GameObject _scrollView;
	/// <summary>
	/// Because this flag is static, the clip-region and scroll-bar setup in InitWindowOnAwake runs
	/// only on the first awake of any instance.
	/// </summary>
	private static bool _bModify = false;
	UIScrollBar _scrollBar;
	GameObject _btnMilitary;
	GameObject _btnSet;
	GameObject _btnActivity;
	UILabel _allStar;
	GameObject _btnLottery;
	
	GameObject _levelAni;
	GameObject _upgradeFlag;
	GameObject _btnShop;
	GameObject _btnFirstRecharge;
	GameObject _btnVip;
	
	GameObject _snowEff;
	/// <summary>
	/// Static mode flag, true for normal levels. The mode button flips it, and it decides which
	/// star keys UpdateLevel sums and which sprite it shows.
	/// </summary>
	private static bool _IsGeneral = true;
	
	GameObject _btnAchievements;
	GameObject _btnStudy;
	GameObject _achievementFlag;
	GameObject _studyFlag;
	
	GameObject _btnSelMode;
	UISprite _modeSprite;
	GameObject _difficultIcon;
	
	/// <summary>
	/// Public array filled outside this code. UpdateLevel keeps entry i active only while (i+1)*10
	/// exceeds the active level.
	/// </summary>
	public GameObject[] arrayYun;
	public override void InitWindowOnAwake ()
	{
		windowID=WindowID.WindowID_Level;
		// InitWindowData runs before the base awake here, so the window settings are already set
		// when base awake runs.
		InitWindowData();	
		base.InitWindowOnAwake();
		
		// The back action from this window opens the main menu through RetrunPreLogic.
		RegisterReturnLogic(RetrunPreLogic);
		
		_scrollView = GameUtility.FindDeepChild(gameObject,"DragBackground").gameObject;
		_scrollBar = GameUtility.FindDeepChild<UIScrollBar>(gameObject,"Scroll Bar");
		_btnMilitary = GameUtility.FindDeepChild(gameObject,"BottomRight/MilitaryBtn").gameObject;
		_btnSet = GameUtility.FindDeepChild(gameObject,"BottomLeft/Set").gameObject;
		_btnActivity = GameUtility.FindDeepChild(gameObject,"BottomRight/BtnActivity").gameObject;
		
		_allStar = GameUtility.FindDeepChild<UILabel>(gameObject,"TopLeft/AllStar/Count");
		_btnLottery = GameUtility.FindDeepChild(gameObject,"BottomRight/Lottery/BtnLottery").gameObject;
		
		
		_levelAni = GameUtility.FindDeepChild(gameObject,"LevelAni").gameObject;
		
		_upgradeFlag = GameUtility.FindDeepChild(gameObject,"BottomRight/MilitaryBtn/flag").gameObject;
		_btnShop = GameUtility.FindDeepChild(gameObject,"BottomRight/Shop").gameObject;
		// The red dot starts hidden; ShowWindow and UpdateAchievementFlag set its real state.
		_upgradeFlag.SetActive(false);
		_btnFirstRecharge = GameUtility.FindDeepChild(gameObject,"TopRight/shouchong").gameObject;
		
		_btnAchievements=GameUtility.FindDeepChild(gameObject,"BottomRight/Achievements").gameObject;
		_btnVip = GameUtility.FindDeepChild(gameObject,"TopRight/vip").gameObject;
		
		_achievementFlag=GameUtility.FindDeepChild(gameObject,"BottomRight/Achievements/flag").gameObject;
		_achievementFlag.SetActive(false);
		 
		_studyFlag=GameUtility.FindDeepChild(gameObject,"BottomRight/BtnStudy/flag").gameObject;
		_btnStudy=GameUtility.FindDeepChild(gameObject,"BottomRight/BtnStudy").gameObject;
		
		_difficultIcon=GameUtility.FindDeepChild(gameObject,"TopLeft/difficultIcon").gameObject;
		 
		// The clip region is sized to the scene width and height from UIManager, and the content
		// is shifted by minus the panel's clip offset x. The horizontal scroll bar is also linked,
		// so the value UpdateLevel sets moves the view.
		if(_bModify == false)
		{
			UIPanel panel = _scrollView.GetComponent<UIPanel>();
			panel.baseClipRegion = new Vector4(0f, 0f, UIManager.GetInstance().SceneWight, UIManager.GetInstance().SceneHeight);
			_scrollView.transform.localPosition = new Vector3(-panel.clipOffset.x, 0f, 0f);
			
			UIScrollView scrollView = _scrollView.GetComponent<UIScrollView>();
			scrollView.horizontalScrollBar = _scrollBar;
			_bModify = true;
		}
		
		_snowEff=GameUtility.FindDeepChild(gameObject,"DD_snow").gameObject;
		
		_btnSelMode = GameUtility.FindDeepChild(gameObject,"BottomLeft/SelModeBtn").gameObject;
		// The mode sprite must be the second child (index 1) of the mode button; a different
		// hierarchy makes GetChild throw or return the wrong widget.
		_modeSprite = _btnSelMode.transform.GetChild(1).GetComponent<UISprite>();
		
		UIEventListener.Get(_btnMilitary).onClick = delegate(GameObject go)
		{
			#region CompleteChapter7 判断 
			
			// When ConstantFun.CanUpgradeMilitary fails, a message box is shown whose only button
			// closes it, and the upgrade window is not opened.
			if( ! ConstantFun.CanUpgradeMilitary() )
			{
				UIManager.GetInstance().ShowMessageBox("Only when pass [32CD32]the 7th chapter[ffffff] can open it",
				                                       "Cancle",
				                                         delegate(GameObject goMb)
				                                         {
															UIManager.GetInstance().CloseMessageBox();
															return ;
				                                         }
				                                        );
				return;
			}
			#endregion
			
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_MilitaryUpgrade);
		};
		
		UIEventListener.Get(_btnSet).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Set);
		};
		
		UIEventListener.Get(_btnAchievements).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIAchievements);
		};
		
		UIEventListener.Get(_btnActivity).onClick = delegate(GameObject go)
		{	
			// Activity opens only when GetNormalAcLevel returns at least 10. For example, a value
			// of 9 shows the message box and returns.
			if(ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() < 10)
			{
				UIManager.GetInstance().ShowMessageBox("Only when pass [32CD32]the 10th chapter[ffffff] can open it",
				                                       "Cancle",
				                                         delegate(GameObject goMb)
				                                         {
															UIManager.GetInstance().CloseMessageBox();
															return ;
				                                         }
				                                        );
				return;
			}
				
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Activity);
		};
		
		UIEventListener.Get(_btnLottery).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Lottery);
		};
		
		UIEventListener.Get(_btnShop).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop);
		};
			
		UIEventListener.Get(_btnFirstRecharge).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_FirstRecharge);
		};	
		
		UIEventListener.Get(_btnVip).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_VipPanel);
		};	
		
		UIEventListener.Get(_btnSelMode).onClick = delegate(GameObject go)
		{
			// Flips between normal and hard mode, then recomputes the star total, the difficulty
			// icon and the mode sprite straight away.
			_IsGeneral = !_IsGeneral;
			UpdateLevel();
		};
		
		//-----------学习按钮-----------
		UIEventListener.Get(_btnStudy).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Study);
		};
    }
	
    public override void InitWindowData ()
    {
        base.InitWindowData ();
		
		// Normal window that hides the other windows when shown and uses no collider.
		windowData.windowType=UIWindowType.Normal;
		
        windowData.showMode=UIWindowShowMode.HideOther ;
        windowData.colliderMode=UIWindowColliderMode.None ;
    }
	
    public override void ShowWindow (object data = null)
    {
        base.ShowWindow (data);
		
		{
			// Iterating a Transform visits only its direct children, so the snow effect and its
			// children move to the Military layer but grandchildren keep their own layer.
			_snowEff.gameObject.layer =  LayerMask.NameToLayer(Layers.Military.ToString());
			foreach(Transform trans in _snowEff.transform)
			{
				trans.gameObject.layer =  LayerMask.NameToLayer(Layers.Military.ToString());
			}
		}
		
		// The map is refreshed first, then each red dot is set from its check.
		UpdateLevel();
		
		//设置是否要弹出小红点
		_upgradeFlag.SetActive(UpdateUpgradeFlag());
		_achievementFlag.SetActive(IsShowAchievementFlag());
		_studyFlag.SetActive(IsShowStudyFlag());
		
		//Vip and FirstRecharge
		_btnFirstRecharge.SetActive(!(PlayerPrefs.GetInt("FirstRecharge", 0) == 2));
		_btnVip.SetActive( PlayerPrefs.GetInt("VIP", 0) == 0);
		
		//检测是否要弹出教学
		if( PlayerPrefs.GetInt("ActivityGuidance",0) == 0 && ToolSingleton<LevelManager>.Instance.ActiveLevel == 10)
		{
			//显示新手引导
			NotifyManager.RaiseEvent(EventTypes.ShowGameResult,2);
		}
    }
	
	/// <summary>
	/// Opens the main menu and reports true to the registered return logic.
	/// </summary>
	private bool RetrunPreLogic()
	{
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainMenu);
		return true;
	}
	
	//更新地图关卡状态
	public void UpdateLevel()
	{
		// GetComponentsInChildren lists active items in hierarchy order, and that order alone sets
		// each item's Level from 0 upward. Reordering children renumbers the levels, and inactive
		// items get no number.
		UIItemLevel[] arrayItem = _scrollView.GetComponentsInChildren<UIItemLevel>();
		
		int i = 0;
		int starCount = 0;
		foreach(UIItemLevel item in arrayItem)
		{
			item.Level = i++;
			
			// _levelAni is reparented to the active level's item and centred on it; if no item
			// matches, it stays where it was.
			if(ToolSingleton<LevelManager>.Instance.ActiveLevel == item.Level)
			{
				_levelAni.transform.parent = item.gameObject.transform;
				_levelAni.transform.localPosition = Vector3.zero;
			}
			
			// Stars are PlayerPrefs ints keyed by the level in normal mode or by level + 2000
			// otherwise. For example, level 5 reads key "5" or "2005", and a missing key adds 0.
			int starKey = IsGeneral() ? item.Level : 2000 + item.Level;
			starCount += PlayerPrefs.GetInt(starKey.ToString(), 0);
		}
		// Scroll value is the active level divided by the item count; active level 15 with 60
		// items gives 0.25.
		_scrollBar.value = (float)ToolSingleton<LevelManager>.Instance.ActiveLevel/(float)arrayItem.Length;
		
		_allStar.text = starCount.ToString();
		
		// 根据进度显示背景
		for (i = 0;i < arrayYun.Length;i ++)
		{
			// With active level 25, entries 0 and 1 (thresholds 10 and 20) are hidden and entries
			// from 2 on stay active.
			arrayYun[i].SetActive((i+1) * 10 > ToolSingleton<LevelManager>.Instance.ActiveLevel);
		}
		
		//关卡难度图标
		_difficultIcon.SetActive(!_IsGeneral);
		_modeSprite.spriteName = _IsGeneral ? "normal" : "difficult";
		_modeSprite.MakePixelPerfect();
	}
	/**
		更新军队小红点
	*/
	private bool UpdateUpgradeFlag()
	{
		// Checks ids 10010001 through 10010008 inclusive, eight in all, and returns true at the
		// first one whose next level is unlocked and affordable.
		for(int i = 10010001; i <= 10010008; i++)
		{
			// The max level is the row count for that id, and the current level comes from key id
			// + "level" with a default of 1. Ids at or above max are skipped, so curLevel + 1
			// never exceeds the row count.
			int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<TemplateMilitary>(i).Count;
			int curLevel = PlayerPrefs.GetInt( i + "level" , 1 );
			if( curLevel >= maxLevel)
			{
				continue;
			}
			TemplateMilitary vo = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(i , curLevel + 1);
			int unlockLevel = vo.unlock;
			int itemId = vo.itemId;
			int itemCount = vo.itemCount;
			int goldCount = vo.goldCount;
			//当前等级不是最大等级且未达级且与部队id，星，和所需物品和米有所匹配
			if( curLevel < maxLevel
				&& ToolSingleton<LevelManager>.Instance.ActiveLevel + 1 >= unlockLevel)
			{
				// Reached once the active level + 1 meets vo.unlock; for example, unlock 5 is met
				// at active level 4. The value under key 50001 must then cover goldCount, and the
				// value under itemId must cover itemCount.
				int ownGold = PlayerPrefs.GetInt(50001.ToString() , 0);
				int itemNum = PlayerPrefs.GetInt(itemId.ToString() , 0);
				if( ownGold >= goldCount && itemNum >= itemCount)
				{
					//显示小红点
					return true;
				}
			}
		}
		return false;
	}
	/**
		成就页面是否要弹出新成就提示的小红点
	*/
	private bool IsShowAchievementFlag()
	{
		// Scans achievement types 1 to 3 and returns true at the first unclaimed row whose
		// condition is already met.
		for(int ach = 1; ach <= 3; ach++)
		{
			Dictionary<int, TemplateAchievement> achCsv = CsvDoubleKeyManager.Instance.GetDataByType<TemplateAchievement>(ach);
			Dictionary<int, TemplateAchievement>.Enumerator enu = achCsv.GetEnumerator();
			
			int i = 0;
			// The counter caps the loop at Count, alongside MoveNext, which ends at the same
			// point.
			while(i++ < achCsv.Count && enu.MoveNext())
			{
				//判断该项成就是否领取
				if(PlayerPrefs.GetInt("Ach" + enu.Current.Value.AchvID, 0) > 0)
				{
					continue;
				}
				
				// Rows whose "Ach"+AchvID value is positive count as claimed and are skipped. The
				// condition splits on ';' into a type code, a key and a threshold. For example,
				// "3;1234;10" reads "1234use" and needs at least 10. Types outside 1–7 match no
				// case, and int.Parse throws on non-numeric parts.
				string[] conditions = enu.Current.Value.condition.Split(';');
				int conditionType = int.Parse(conditions[0]);
				switch(conditionType)
				{
					// Type 1 reads the key's raw value; type 2 reads key + "level" with the same
					// default of 1 as military levels.
					case 1:
						if(PlayerPrefs.GetInt(conditions[1], 0) >= int.Parse(conditions[2]))
						{
							return true;
						}
					break;
					case 2:
						int militaryLevel = PlayerPrefs.GetInt(conditions[1] + "level", 1);
						if(militaryLevel >= int.Parse(conditions[2]))
						{					
							return true;
						}
					break;
					case 3:
						int dataUseCount = PlayerPrefs.GetInt(conditions[1] + "use", 0);
						if(dataUseCount >= int.Parse(conditions[2]))
						{
							return true;
						}
					break;
					// Types 4 and 5 sum stars over levels 0 to GetMaxLevel inclusive, from the
					// normal keys or the keys + 2000, the same keys UpdateLevel reads.
					case 4:
						int dataCount = 0;
						for(int j=0; j <= ToolSingleton<LevelManager>.Instance.GetMaxLevel(); j++)
						{
							dataCount += PlayerPrefs.GetInt(j.ToString(), 0);
						}
						if(dataCount >= int.Parse(conditions[2]))
						{
							return true;
						}
					break;
					case 5:
						dataCount = 0;
						for(int j = 0; j <= ToolSingleton<LevelManager>.Instance.GetMaxLevel(); j++)
						{
							dataCount += PlayerPrefs.GetInt((j+2000).ToString(), 0);
						}
						if(dataCount >= int.Parse(conditions[2]))
						{
							return true;
						}
					break;
					// Types 6 and 7 read one level's stars, taking conditions[1] as a 1-based
					// level. For example, 3 reads key "2", or "2002" for type 7.
					case 6:
						dataCount = PlayerPrefs.GetInt((int.Parse(conditions[1]) - 1 ).ToString(), 0);
						if(dataCount >= int.Parse(conditions[2]))
						{
							return true;
						}
					break;
					case 7:
						dataCount = PlayerPrefs.GetInt((int.Parse(conditions[1]) - 1 +2000 ).ToString(), 0);
						if(dataCount >= int.Parse(conditions[2]))
						{
							return true;
						}
					break;
				}
			}
		}
		return false;
	}
	/**
		是否显示研究科技小红点
	*/
	private bool IsShowStudyFlag()
	{
		// Walks every top-level key of the EffectProp table and returns true at the first entry
		// below its max level whose upgrade needs are all covered.
		Dictionary<int, Dictionary<int, EffectProp>> studyCsv = CsvDoubleKeyManager.Instance.GetCsv<EffectProp>();
		Dictionary<int, Dictionary<int, EffectProp>>.Enumerator enumerator = studyCsv.GetEnumerator();
		
		
		while(enumerator.MoveNext())
		{
			// The current level comes from PlayerPrefs under the bare key, defaulting to 1; the
			// max level is that key's row count.
			int curLevel = PlayerPrefs.GetInt(enumerator.Current.Key.ToString(), 1);
			int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<EffectProp>(enumerator.Current.Key).Count;
			
			//当前等级不能大于或等于最大等级
			if(curLevel >= maxLevel)
			{
				continue;
			}
			// upgradeNeed holds alternating key;count pairs. For example, "50002;30;50003;5" needs
			// 30 under key 50002 and 5 under key 50003.
			EffectProp cvo = CsvDoubleKeyManager.Instance.GetData<EffectProp>(enumerator.Current.Key, curLevel);
			//在升级的条件下当前拥有的相应物品是否足够
			float shortfall = 0f;
			string[] upgLst = cvo.upgradeNeed.Split(';');
			for(int i = 0, j = upgLst.Length; i < j; i += 2)
			{
				int required = int.Parse(upgLst[i + 1]);//所需
				int owned = PlayerPrefs.GetInt(upgLst[i], 0);//拥有
				if(required > owned)
				{
					// Each missing amount is weighted by the StuffExchange "ratio" at index key −
					// 50001. The total stays at or below 0 when nothing is missing or every weight
					// applied is 0, and that returns true.
					float need = (required - owned) * StuffExchange.Instance().getFloat(int.Parse(upgLst[i]) - 50001, "ratio");
					shortfall += need;
				}
			}
			
			if(shortfall <= 0)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/**
		是否普通关卡
	*/
	public static bool IsGeneral()
	{
		// Gives other code the static mode flag without needing a window instance.
		return _IsGeneral;
	}
	
	/**
		升级军队，和研究科技后更新小红点
	*/
	public void UpdateAchievementFlag()
	{
		// Reruns the three red-dot checks in the same order as ShowWindow, for callers whose state
		// has changed.
		_upgradeFlag.SetActive(UpdateUpgradeFlag());
		_achievementFlag.SetActive(IsShowAchievementFlag());
		_studyFlag.SetActive(IsShowStudyFlag());
	}
}
