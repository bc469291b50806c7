using Core.MVC;
using UnityEngine;
using Xunit;

// The troop upgrade, research and achievements screens, the pop-ups after a battle (unlock, strategy,
// level lock) and the intro screens, played from the main menu as the host does.
public class ScreensCTests : GameTest
{
	static bool Shown(Component window, string path)
	{
		return GameUtility.FindDeepChild(window.gameObject, path).gameObject.activeInHierarchy;
	}

	static int Pref(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	// Level n with its first two troops, all of them placed left of the castle, at double speed.
	static void Attack(int level)
	{
		Play.EnterLevel(level);
		Play.Click("AttackSelect(Clone)#1");
		Play.Click("AttackSelect(Clone)#2");
		Play.Click("StartGame");
		Play.Click("SpeedUp");
		for (int n = 1; n <= 2; n++)
		{
			Play.Click("AttackItemTable/Item" + n);
			for (int i = 0; i < 6; i++)
				Play.Tap(Play.Field(24, 3));
		}
	}

	// Reached at normal level 4 from hard level 3's lock, which wants the cat at level 2.
	[Fact]
	public void MilitaryUpgradeShowsTroopsAndUpgradesWithGoldAndMaterialOrDiamonds()
	{
		Play.Boot("AC_Small_Level", 3, "Difficult_Level", 2, "50001", 1000, "50003", 5, "50000", 25);
		Play.Click("Start");
		Play.Click("SelModeBtn");
		Play.Click("Level3");
		Play.Click("LevelLock/item2/Button");
		Play.Run(30);
		UIMilitaryUpgrade win = Play.Window<UIMilitaryUpgrade>(WindowID.WindowID_MilitaryUpgrade);
		const string list = "Bottom/MilitaryList";
		Assert.Equal(8, GameUtility.FindDeepChild(win.gameObject, list).childCount);
		// The cat is chosen: its stats, the next level's gain and cost, and its animation.
		Assert.Equal("Cat shooter", Play.Label(win, "Center/name"));
		Assert.Equal("lv-1", Play.Label(win, "Center/level"));
		Assert.Equal("80", Play.Label(win, "Center/life"));
		Assert.Equal("+30", Play.Label(win, "Center/right_life/num"));
		Assert.Equal("5", Play.Label(win, "Center/stuffIcon/stuffCount"));
		Assert.Equal("300", Play.Label(win, "Center/goldIcon/goldCount"));
		SkeletonAnimation anim = GameUtility.FindDeepChild<SkeletonAnimation>(win.gameObject, "SkeletonAnimation");
		Assert.Equal("CatShooter", anim.skeletonDataAsset.name);
		Assert.Equal("attack", anim.AnimationName);
		// The cat's upgrade is paid for, the bear's material is missing; troops 6 to 8 unlock later.
		Assert.True(Shown(Play.Child(win, list, 1).transform, "upgrade"));
		Assert.False(Shown(Play.Child(win, list, 0).transform, "upgrade"));
		Assert.False(Shown(Play.Child(win, list, 4).transform, "lock"));
		Assert.True(Shown(Play.Child(win, list, 5).transform, "lock"));
		Assert.True(Shown(Play.Child(win, list, 7).transform, "lock"));
		Play.Click("MoveBtn");
		Assert.Equal("move", anim.AnimationName);

		Play.Click("upgradeBtn");
		Assert.Equal(2, Pref("10010002level"));
		Assert.Equal(700, Pref("50001"));
		Assert.Equal(0, Pref("50003"));
		Assert.Equal("lv-2", Play.Label(win, "Center/level"));
		Assert.Equal("win", anim.AnimationName);

		// The bear's 5 missing materials cost 20 diamonds.
		Play.Click("UpgradeItem(Clone)#1");
		Assert.Equal("Bear boxer", Play.Label(win, "Center/name"));
		Assert.Equal("BearBoxer", anim.skeletonDataAsset.name);
		Play.Click("upgradeBtn");
		Assert.Equal("20", Play.Label(Play.Window<UIDiamondExchange>(WindowID.WindowID_DiamondExchange), "Center/Diamond/count"));
		Play.Click("Center/Btns/LeftBtn");
		Assert.Equal(2, Pref("10010001level"));
		Assert.Equal(5, Pref("50000"));
		Assert.Equal(400, Pref("50001"));

		// The penguin's 20 diamonds are more than the 5 left: the shop opens and nothing is spent.
		Play.Click("UpgradeItem(Clone)#3");
		Play.Click("upgradeBtn");
		Play.Click("Center/Btns/LeftBtn");
		Assert.NotNull(Play.Window<UIShop>(WindowID.WindowID_Shop));
		Assert.Equal(1, PlayerPrefs.GetInt("10010003level", 1));
		Assert.Equal(5, Pref("50000"));
		Play.Click("Shop/topLeft/Close");
		Play.Run(30);

		Play.Click("Center/goto");
		Assert.NotNull(Play.Window<UIActivity>(WindowID.WindowID_Activity));
		Play.Click("Activity/Center/Close");
		Play.Click("MilitaryUpgrade/Center/close");
		Assert.Null(Play.Window<UIMilitaryUpgrade>(WindowID.WindowID_MilitaryUpgrade));
		Assert.NotNull(Play.Window<UILevelWindow>(WindowID.WindowID_Level));
	}

	// The bear's level 2 wants 5 materials and 300 gold: with none of the first and 100 gold the
	// diamonds pay for both shares, 20 x (5/5 + 200/300), rounded.
	[Fact]
	public void MilitaryUpgradeShortOfMaterialAndGoldChargesForBoth()
	{
		Play.Boot("AC_Small_Level", 7, "50001", 100, "50000", 100);
		Play.Click("Start");
		Play.Click("BottomRight/MilitaryBtn");
		Play.Run(30);
		Play.Click("upgradeBtn");
		Assert.Equal("33", Play.Label(Play.Window<UIDiamondExchange>(WindowID.WindowID_DiamondExchange), "Center/Diamond/count"));
		Play.Click("Center/Btns/LeftBtn");
		Assert.Equal(2, Pref("10010001level"));
		Assert.Equal(67, Pref("50000"));
		Assert.Equal(0, Pref("50001"));
	}

	[Fact]
	public void StudyUpgradesWithMaterialsThenWithDiamondsForTheShortfall()
	{
		Play.Boot("50002", 20, "50003", 7, "50000", 50);
		Play.Click("Start");
		Play.Click("BtnStudy");
		Play.Run(30);
		UIStudy win = Play.Window<UIStudy>(WindowID.WindowID_Study);
		Assert.Equal(3, GameUtility.FindDeepChild(win.gameObject, "ItemGrid").childCount);
		Assert.Equal("Heal", Play.Label(win, "baseInfo/name"));
		Assert.Equal("1/3", Play.Label(Play.Child(win, "ItemGrid", 0).transform, "level"));
		Assert.True(Shown(Play.Child(win, "ItemGrid", 0).transform, "flag"));
		Play.Click("StudyItem(Clone)#2");
		Assert.Equal("Rage", Play.Label(win, "baseInfo/name"));
		Assert.Equal("icon_stuff3", GameUtility.FindDeepChild<UISprite>(win.gameObject, "upgradeInfo/Stuff2/icon").spriteName);

		// Heal 1 → 2 takes 5 and 5 materials.
		Play.Click("StudyItem(Clone)#1");
		Play.Click("upgradeInfo/upgradeBtn");
		Assert.Equal(2, Pref("30001"));
		Assert.Equal(15, Pref("50002"));
		Assert.Equal(2, Pref("50003"));
		Assert.Equal("2/3", Play.Label(Play.Child(win, "ItemGrid", 0).transform, "level"));
		Assert.Equal("10", Play.Label(win, "upgradeInfo/Stuff1/Label"));

		// 2 → 3 lacks 8 of the second material: 8 x 0.5 diamonds, rounded.
		Play.Click("upgradeInfo/upgradeBtn");
		Assert.Equal("4", Play.Label(Play.Window<UIDiamondExchange>(WindowID.WindowID_DiamondExchange), "Center/Diamond/count"));
		Play.Click("Center/Btns/LeftBtn");
		Assert.Equal(3, Pref("30001"));
		Assert.Equal(46, Pref("50000"));
		Assert.Equal(5, Pref("50002"));
		Assert.Equal(0, Pref("50003"));
		Assert.False(Shown(win, "upgradeInfo/upgradeBtn"));

		Play.Click("topleft/Return");
		Assert.Null(Play.Window<UIStudy>(WindowID.WindowID_Study));
		Assert.NotNull(Play.Window<UILevelWindow>(WindowID.WindowID_Level));
	}

	[Fact]
	public void AchievementsShowProgressByTabAndCreditAClaimOnce()
	{
		Play.Boot("20002", 12);
		Play.Click("Start");
		UILevelWindow map = Play.Window<UILevelWindow>(WindowID.WindowID_Level);
		Assert.True(Shown(map, "BottomRight/Achievements/flag"));
		Play.Click("BottomRight/Achievements");
		Play.Run(5);
		UIAchievements win = Play.Window<UIAchievements>(WindowID.WindowID_UIAchievements);
		Assert.True(Shown(win, "Scroll View1"));
		Assert.False(Shown(win, "Scroll View2"));
		Assert.True(Shown(win, "TabGrid/AchvTab1/flag"));
		Assert.False(Shown(win, "TabGrid/AchvTab2/flag"));
		// Of the two core-room achievements only the first is shown, met: 12 of 10.
		AchvItem core = Play.Child(win, "Scroll View1/ItemGrid1", 1).GetComponent<AchvItem>();
		Assert.Equal("12 / 10", core.lblCount.text);
		Assert.False(Play.Child(win, "Scroll View1/ItemGrid1", 2).activeSelf);
		Assert.Equal("0 / 5", Play.Label(Play.Child(win, "Scroll View1/ItemGrid1", 0).transform, "count"));

		Play.Click("btnGet");
		Assert.Equal(500, Pref("50001"));
		Assert.Equal(1, Pref("Ach2"));
		Assert.False(core.gameObject.activeSelf);
		Assert.Equal("12 / 30", Play.Label(Play.Child(win, "Scroll View1/ItemGrid1", 2).transform, "count"));
		Assert.False(Shown(win, "TabGrid/AchvTab1/flag"));
		Assert.False(Shown(map, "BottomRight/Achievements/flag"));

		Play.Click("TabGrid/AchvTab2");
		Assert.False(Shown(win, "Scroll View1"));
		Assert.Equal("1 / 2", Play.Label(Play.Child(win, "Scroll View2/ItemGrid2", 0).transform, "count"));
		Play.Click("btnEsc");
		Assert.Null(Play.Window<UIAchievements>(WindowID.WindowID_UIAchievements));
		// Shown again, the claimed reward stays claimed and offers nothing more.
		Play.Click("BottomRight/Achievements");
		Assert.False(core.gameObject.activeSelf);
		Assert.False(Shown(win, "TabGrid/AchvTab1/flag"));
		Assert.Equal(500, Pref("50001"));
	}

	// The intro plays over a battle: the boss starts talking once Preview has faded in, and PreviewEnd
	// tears the battle down and returns to the map.
	[Fact]
	public void PreviewFadesInToTheTalkAndPreviewEndLeavesTheBattleForTheMap()
	{
		Play.Boot();
		string talk = null;
		NotifyManager.AddEventHandler(EventTypes.UnitStartTalk, delegate(object[] objs) { talk = (string)objs[0]; });
		Play.Click("Start");
		Play.Click("Level1");
		Play.Run(30);
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_Preview);
		Play.Run(20);
		Assert.Null(talk);
		Assert.Null(Play.Window<UIGame>(WindowID.WindowID_Game));
		Play.Run(30);
		Assert.Equal("10000", talk);

		UIManager.GetInstance().ShowWindow(WindowID.WindowID_PreviewEnd);
		Play.Run(80);
		Assert.Null(ModelBattlefield.Instance.modelCastle);
		Assert.Null(Play.Window<UIPreviewEnd>(WindowID.WindowID_PreviewEnd));
		Assert.NotNull(Play.Window<UILevelWindow>(WindowID.WindowID_Level));
		Assert.NotNull(Play.Window<UITopbar>(WindowID.WindowID_TopBar));
	}

	[Fact]
	public void UnlockShowsTheNewTroopThenTheResultWhoseNextLevelMeetsTheLevelLock()
	{
		Play.Boot("AC_Small_Level", 3, "55001", 30);
		Attack(4);
		// The first core kill of level 4 unlocks the suslik.
		Assert.True(Play.RunUntil(WindowID.WindowID_Unlock, 2500));
		UIUnlock unlock = Play.Window<UIUnlock>(WindowID.WindowID_Unlock);
		Assert.Null(Play.Window<UIResult>(WindowID.WindowID_Result));
		Assert.Equal("icon_suslik2", GameUtility.FindDeepChild<UISprite>(unlock.gameObject, "Icon").spriteName);
		Assert.Equal("Suslik", Play.Label(unlock, "mingzi/Label"));
		Assert.Equal("70", Play.Label(unlock, "Left/life/num"));
		Assert.Equal("16", Play.Label(unlock, "Left/attack/num"));
		Assert.Equal("1", Play.Label(unlock, "Left/defense/num"));
		Play.Click("Unlock/Button");
		Play.Run(20);
		Assert.Null(Play.Window<UIUnlock>(WindowID.WindowID_Unlock));
		UIResult result = Play.Window<UIResult>(WindowID.WindowID_Result);
		Assert.False(Shown(result, "Battle/BtnStrategy"));

		// Level 5 (map 1004) wants 5 stars, more than this win's: NextLevel shows its lock.
		Play.Click("Result/Battle/NextLevel");
		UILevelLock levelLock = Play.Window<UILevelLock>(WindowID.WindowID_LevelLock);
		Assert.Equal("[ff0000] collect  5", Play.Label(levelLock, "item1/Label"));
		Assert.Equal("1003", ModelBattlefield.Instance.CurMapID);
		Play.Click("LevelLock/Close");
		Play.Run(20);
		Assert.Null(Play.Window<UILevelLock>(WindowID.WindowID_LevelLock));
		Assert.NotNull(Play.Window<UIResult>(WindowID.WindowID_Result));
	}

	// Level 4 (map 1003) with its second star's reward left empty: the other stars still pay.
	[Fact]
	public void AStarWithNoRewardPaysNothingAndTheOthersStillPay()
	{
		Play.Boot("AC_Small_Level", 3, "55001", 30);
		CsvManager.Instance.GetData<TemplateCastleMap>("1003").reward2 = "";
		Attack(4);
		Assert.True(Play.RunUntil(WindowID.WindowID_Unlock, 2500));
		Play.Click("Unlock/Button");
		Play.Run(20);
		UIResult result = Play.Window<UIResult>(WindowID.WindowID_Result);
		Assert.Equal("+5", Play.Label(result, "Battle/jiangli/diamondIcon/diamondText"));
		Assert.Equal(5, Pref("50000"));
		Assert.Equal(0, Pref("50002"));
		Assert.Equal(3, Pref("3"));
	}

	// Level 3 (map 1002) has strategy 1.
	[Fact]
	public void TheResultOfALevelWithAStrategyOpensIt()
	{
		Play.Boot("AC_Small_Level", 2, "55001", 30);
		Attack(3);
		Assert.True(Play.RunUntil(WindowID.WindowID_Unlock, 2500));
		Play.Click("Unlock/Button");
		Play.Run(20);
		Play.Click("Result/Battle/BtnStrategy");
		UIStrategy strategy = Play.Window<UIStrategy>(WindowID.WindowID_Strategy);
		Assert.Equal("strategy_01", GameUtility.FindDeepChild<UISprite>(strategy.gameObject, "text").spriteName);
		Assert.Equal("strategy01", GameUtility.FindDeepChild<UISprite>(strategy.gameObject, "view").spriteName);
		Play.Run(20);
		Play.Click("Strategy/close");
		Play.Run(20);
		Assert.False(strategy.gameObject.activeSelf);
		Assert.NotNull(Play.Window<UIResult>(WindowID.WindowID_Result));
	}
}
