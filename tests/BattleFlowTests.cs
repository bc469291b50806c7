using UnityEngine;
using Xunit;

// A battle from the level map to its result, played as the host plays it. Level 1
// is map 1000: a room and the core room side by side from grid x 5 (world x 27), an archer tower on the
// core room, the goblin boss at world x 34; six bears and four cats; targets: the core, 60% of the castle,
// a win within 60 s.
public class BattleFlowTests : GameTest
{
	static UIGame Game
	{
		get { return Play.Window<UIGame>(WindowID.WindowID_Game); }
	}

	[Fact]
	public void EnteringALevelBuildsTheCastleAndShowsTargetsCostsGoldAndThePicker()
	{
		Play.Boot("50001", 120, "VIP", 1);
		Play.EnterLevel(1);
		ModelCastle castle = ModelBattlefield.Instance.modelCastle;
		Assert.Equal("1000", ModelBattlefield.Instance.CurMapID);
		Assert.Equal(2, castle.modelRoomList.Count);
		Assert.Single(castle.modelDefenseList);
		Assert.Equal(10000, castle.GetBossId());
		// The buildings stand at their grid points, and their blocks fill the grid cells.
		Assert.Equal(new Vector3(27, 0, 0), ManagerBattlefield.Instance.GetCastlePos("20001"));
		Assert.Equal(new Vector3(30, 0, 0), ManagerBattlefield.Instance.GetCastlePos("20002"));
		Assert.Equal(new Vector3(30, 2, 0), ManagerBattlefield.Instance.GetCastlePos("21001"));
		ModelGrid grid = ModelBattlefield.Instance.modelGrid;
		Assert.False(grid.GetGridInfoByPos(new Vector3(27.5f, 0.5f, 0)).IsEmpty());
		Assert.False(grid.GetGridInfoByPos(new Vector3(32.5f, 3.5f, 0)).IsEmpty());
		Assert.True(grid.GetGridInfoByPos(new Vector3(26.5f, 0.5f, 0)).IsEmpty());
		GameObject boss = GameObject.Find("GeBulin(Clone)");
		Assert.Equal(11, boss.layer);
		Assert.InRange(boss.transform.position.x, 33.5f, 35f);

		UIGame game = Game;
		Assert.Equal("Destroy the core", Play.Label(game, "TopRight/GameTarget/Target1"));
		Assert.Equal("Destroy 60% of the castle", Play.Label(game, "TopRight/GameTarget/Target2"));
		Assert.Equal("Win within 60s", Play.Label(game, "TopRight/GameTarget/Target3"));
		Assert.Equal("3", Play.Label(game, "BottomRight/StartGame/Stamina/count"));
		Assert.Equal("1", Play.Label(game, "BottomRight/BuildLevel/Level"));
		Assert.Equal("120", Play.Label(game, "TopLeft/Gold/count"));
		// The countdown starts with the first troop, the boss bar with the battle.
		Assert.False(Play.Shown("Game/Top/Countdown"));
		Assert.False(Play.Shown("Game/Top/BossHp"));
		Transform picker = GameObject.Find("Select/MilitoryList").transform;
		Assert.Equal(2, picker.childCount);
		AttackSelect bear = picker.GetChild(0).GetComponent<AttackSelect>();
		Assert.Equal("icon_bear", bear.GetIcon());
		Assert.Equal("6", bear.lblCount.text);
		Assert.False(bear.objlock.activeSelf);
		Assert.Equal("4", picker.GetChild(1).GetComponent<AttackSelect>().lblCount.text);
		// VIP: a fourth slot in the attack bar, its note instead of the VIP button.
		Assert.NotNull(GameObject.Find("AttackItemTable").transform.Find("Item4"));
		Assert.True(Play.Shown("Select/VIP/Descript"));
		Assert.False(Play.Shown("Select/VIP/Button"));
	}

	[Fact]
	public void StartNeedsATroopAndStaminaThenChargesItAndSwitchesToPlay()
	{
		// Level 1 was won before, so the map's Start does not refill stamina.
		Play.Boot("AC_Small_Level", 1, "55001", 2, "50000", 20);
		Play.EnterLevel(1);
		Play.Click("StartGame");
		Assert.Equal("Please choose your soldiers first！", Play.Label(Play.Window<UIMessageBox>(WindowID.WindowID_MessageBox), "Center/Content"));
		Play.Click("MessageBox/Center/LeftBtn");
		Play.Click("AttackSelect(Clone)");
		// 2 stamina, the level asks 2 + 1: the exchange offers 10 for 15 diamonds.
		Play.Click("StartGame");
		Assert.NotNull(Play.Window<UIStaminaExchange>(WindowID.WindowID_StaminaExchange));
		Assert.Equal(GameState.GS_Select_AttackItem, ToolSingleton<ManagerGameState>.Instance.GetState);
		Play.Click("StaminaExchange/Center/Btns/LeftBtn");
		Assert.Equal(12, PlayerPrefs.GetInt("55001"));
		Assert.Equal(5, PlayerPrefs.GetInt("50000"));

		Play.Click("StartGame");
		Assert.Equal(10, PlayerPrefs.GetInt("55001"));
		Assert.Equal(GameState.GS_Game_Play, ToolSingleton<ManagerGameState>.Instance.GetState);
		Assert.False(Play.Shown("Game/Select"));
		Assert.False(Play.Shown("Game/BottomRight/StartGame"));
		Assert.True(Play.Shown("Game/BottomLeft/AttackItemTable/Item1/frame"));
		Assert.Equal(10010001, ModelBattlefield.Instance.AttackID);
		Assert.Equal("400/400", Play.Label(Game, "Top/BossHp/num"));
		Assert.True(Play.Shown("Game/TopLeft/SpeedUp"));
	}

	[Fact]
	public void TapsPlaceTheSelectedTroopAwayFromTheCastleAndADragScrolls()
	{
		Play.Boot();
		Play.EnterLevel(1);
		Play.Click("AttackSelect(Clone)");
		Play.Click("AttackSelect(Clone)#2");
		Play.Click("StartGame");
		// A missile with no stock: its button and a tap open the shop, and the tap does not start
		// the countdown.
		Play.Click("missile1");
		Play.Click("Shop/topLeft/Close");
		Play.Tap(Play.Field(10, 3));
		Assert.NotNull(Play.Window<UIShop>(WindowID.WindowID_Shop));
		Assert.False(Play.Shown("Game/Top/Countdown"));
		Play.Click("Shop/topLeft/Close");
		Play.Click("Item1");
		Play.Tap(Play.Field(10, 3));
		Assert.Equal(1, ModelBattlefield.Instance.modelMilitary.UnitCount());
		Assert.Equal("5", Play.Label(Game, "BottomLeft/AttackItemTable/Item1/count"));
		Assert.Equal("90", Play.Label(Game, "Top/Countdown/num"));
		// Within two cells of the castle nothing is placed.
		Play.Tap(Play.Field(26, 1));
		Assert.Equal(1, ModelBattlefield.Instance.modelMilitary.UnitCount());
		Assert.Equal("5", Play.Label(Game, "BottomLeft/AttackItemTable/Item1/count"));

		Play.Click("Item2");
		Assert.Equal(10010002, ModelBattlefield.Instance.AttackID);
		Assert.True(Play.Shown("Game/BottomLeft/AttackItemTable/Item2/frame"));
		Assert.False(Play.Shown("Game/BottomLeft/AttackItemTable/Item1/frame"));
		Play.Tap(Play.Field(8, 3));
		Assert.Equal("3", Play.Label(Game, "BottomLeft/AttackItemTable/Item2/count"));
		Assert.Equal(2, ModelBattlefield.Instance.modelMilitary.UnitCount());
		// The bear fell to the ground where it was placed.
		Play.Run(20);
		Transform bear = GameObject.Find("BearBoxer(Clone)").transform;
		Assert.InRange(bear.position.y, 0f, 1f);
		Assert.InRange(bear.position.x, 9.5f, 11f);

		// Dragging left moves the camera right and places nothing.
		float x = Camera.main.transform.position.x;
		Play.Drag(new Vector2(900, 400), new Vector2(500, 400));
		Assert.InRange(Camera.main.transform.position.x - x, 12f, 13.5f);
		Assert.Equal(2, ModelBattlefield.Instance.modelMilitary.UnitCount());
	}

	// Level 2 (map 1001): a cannon tower on the room at x 27, the archer tower on the core room at x 30;
	// Rage has no free use and costs 150 gold.
	[Fact]
	public void ATowerTapShowsOnlyItsRangeAndAPropShortOfGoldIsBoughtThenUsedWithTheNextTap()
	{
		Play.Boot("AC_Small_Level", 1, "55001", 30, "50000", 100);
		Play.EnterLevel(2);
		Play.Click("AttackSelect(Clone)");
		Play.Click("StartGame");
		// The archer tower's circle, then the cannon's cone in its place.
		Play.Tap(Play.Field(31.5f, 3));
		Assert.True(Play.Shown("RangeIndicator(Clone)"));
		Play.Tap(Play.Field(28.5f, 2.5f));
		Assert.True(Play.Shown("RangeIndicatorCone(Clone)"));
		Assert.False(Play.Shown("RangeIndicator(Clone)"));

		// The tap offers the 150 gold for 2 diamonds and uses nothing yet, so the countdown waits.
		Play.Click("effectProp2");
		Play.Tap(Play.Field(10, 3));
		UIStaminaExchange exchange = Play.Window<UIStaminaExchange>(WindowID.WindowID_StaminaExchange);
		Assert.Equal("150", Play.Label(exchange, "Center/Stuff/count"));
		Assert.Equal("2", Play.Label(exchange, "Center/Diamond/count"));
		Assert.False(Play.Shown("Game/Top/Countdown"));
		Play.Click("StaminaExchange/Center/Btns/LeftBtn");
		Assert.Equal(150, PlayerPrefs.GetInt("50001"));
		Assert.Equal(98, PlayerPrefs.GetInt("50000"));
		Play.Tap(Play.Field(10, 3));
		Assert.Equal(0, PlayerPrefs.GetInt("50001"));
		Assert.Equal("90", Play.Label(Game, "Top/Countdown/num"));
	}

	// Level 8 (map 1007): the hailstone tower slows a troop's attacks by 30% for 2 s. The penguin
	// strikes every 1.2 s, and 1.56 s apart while slowed, as long as it keeps attacking.
	[Fact]
	public void ASlowedTroopStrikesAtItsIntervalLengthenedByThePercent()
	{
		Play.Boot("AC_Small_Level", 7, "55001", 30);
		Play.EnterLevel(8);
		// Three kinds, the penguin first so that it is the one placed.
		Play.Click("AttackSelect(Clone)#2");
		Play.Click("AttackSelect(Clone)#1");
		Play.Click("AttackSelect(Clone)#3");
		Play.Click("StartGame");
		Play.Tap(Play.Field(20, 2));
		ViewUnit penguin = System.Array.Find(GameObject.Find("ViewBattlefield").GetComponentsInChildren<ViewUnit>(),
			delegate(ViewUnit u) { return u.gameObject.layer == 10; });
		// The longest time between two strikes with no other state in between, and the strikes
		// landed while slowed.
		float last = -1, longest = 0;
		int slowed = 0;
		Core.MVC.NotifyManager.AddEventHandler(EventTypes.UnitAttack, delegate(object[] objs)
		{
			if (last >= 0)
				longest = Mathf.Max(longest, Time.time - last);
			if (last >= 0 && penguin.isSubAttackSpeed())
				slowed++;
			last = Time.time;
		});
		for (int i = 0; i < 45 * 15 && penguin.isAlive; i++)
		{
			Play.Run(1);
			if (!(penguin.StateMgr.GetCurState() is MeleeAttack))
				last = -1;
		}
		Assert.True(slowed > 1);
		Assert.InRange(longest, 1.5f, 1.6f);
	}

	// Six bears at the double speed from x = 24 take the castle (the core room's core falls).
	static void WinWithBears()
	{
		Play.Click("AttackSelect(Clone)");
		Play.Click("StartGame");
		Play.Click("SpeedUp");
		for (int i = 0; i < 6; i++)
			Play.Tap(Play.Field(24, 3));
	}

	[Fact]
	public void AWinShowsUnlockThenTheResultPaysOnceAndAReplayOnlyWhatIsNew()
	{
		Play.Boot();
		Play.EnterLevel(1);
		WinWithBears();
		// The first core kill of the level unlocks the penguin: Unlock first, then the result.
		Assert.True(Play.RunUntil(WindowID.WindowID_Unlock, 1200));
		Assert.Null(Play.Window<UIResult>(WindowID.WindowID_Result));
		Play.Click("Unlock/Button");
		Play.Run(20);
		UIResult result = Play.Window<UIResult>(WindowID.WindowID_Result);
		Assert.True(Play.Shown("Result/Battle/Victory"));
		Assert.False(Play.Shown("Result/Battle/Fail"));
		Assert.True(Play.Shown("Result/Battle/StarWin/3"));
		Assert.True(Play.Shown("Result/Battle/GameTarget/GameTarget(Clone)/Target3/finish"));
		// Three stars: 100 gold, 2 of material 1, 5 diamonds; the first win: 10 diamonds and 200 gold;
		// the spoils; the win's stamina.
		int spoils = ModelBattlefield.Instance.modelRecord.SpoilsGoldGet;
		Assert.Equal(3, PlayerPrefs.GetInt("0"));
		Assert.Equal(1, PlayerPrefs.GetInt("AC_Small_Level"));
		Assert.Equal(15, PlayerPrefs.GetInt("50000"));
		Assert.Equal(2, PlayerPrefs.GetInt("50002"));
		Assert.Equal(300 + spoils, PlayerPrefs.GetInt("50001"));
		Assert.Equal(27, PlayerPrefs.GetInt("55001"));
		Assert.Equal("+15", Play.Label(result, "Battle/jiangli/diamondIcon/diamondText"));
		Assert.Equal((300 + spoils).ToString(), Play.Label(result, "Battle/jiangli/goldIcon/text"));
		Assert.Equal("2", Play.Label(result, "Battle/jiangli/stuff1Icon/text"));

		// The replay pays its spoils and no star again.
		Play.Click("Result/Battle/Restart");
		Play.Run(3);
		WinWithBears();
		Assert.True(Play.RunUntil(WindowID.WindowID_Result, 1200));
		Assert.Null(Play.Window<UIUnlock>(WindowID.WindowID_Unlock));
		Assert.True(Play.Shown("Result/Battle/Victory"));
		Assert.Equal(3, PlayerPrefs.GetInt("0"));
		Assert.Equal(15, PlayerPrefs.GetInt("50000"));
		Assert.Equal(2, PlayerPrefs.GetInt("50002"));
		Assert.Equal(300 + spoils + ModelBattlefield.Instance.modelRecord.SpoilsGoldGet, PlayerPrefs.GetInt("50001"));

		Play.Click("Result/Battle/NextLevel");
		Play.Run(3);
		Assert.Equal("1001", ModelBattlefield.Instance.CurMapID);
		Assert.Equal(3, GameObject.Find("Select/MilitoryList").transform.childCount);
		Assert.Null(Play.Window<UIResult>(WindowID.WindowID_Result));
	}

	[Fact]
	public void EveryTroopSpentAndDeadLosesPaysNothingAndReturnGoesToTheMap()
	{
		Play.Boot();
		Play.EnterLevel(1);
		Play.Click("AttackSelect(Clone)#2");
		Play.Click("StartGame");
		Play.Click("SpeedUp");
		// The four cats one at a time by the boss: each falls to it and the archer tower.
		for (int cat = 0; cat < 4; cat++)
		{
			Play.Tap(Play.Field(37, 3));
			for (int i = 0; i < 400 && ModelBattlefield.Instance.modelMilitary.UnitCount() > 0; i++)
				Play.Run(1);
		}
		Assert.True(Play.RunUntil(WindowID.WindowID_Result, 100));
		Assert.True(Play.Shown("Result/Battle/Fail"));
		Assert.False(Play.Shown("Result/Battle/Victory"));
		Assert.False(Play.Shown("Result/Battle/StarWin/1"));
		Assert.False(Play.Shown("Result/Battle/jiangli"));
		Assert.False(Play.Shown("Result/Battle/NextLevel"));
		Assert.False(PlayerPrefs.HasKey("0"));
		Assert.Equal(0, PlayerPrefs.GetInt("AC_Small_Level"));
		Assert.Equal(0, PlayerPrefs.GetInt("50001"));
		Assert.Equal(28, PlayerPrefs.GetInt("55001"));

		Play.Click("Result/Battle/BtnReturn");
		Play.Run(3);
		Assert.NotNull(Play.Window<UILevelWindow>(WindowID.WindowID_Level));
		Assert.Null(Play.Window<UIGame>(WindowID.WindowID_Game));
		Assert.Null(ModelBattlefield.Instance.modelCastle);
	}

	[Fact]
	public void PauseContinuesRestartsAndReturnsAndSpeedUpDoublesTime()
	{
		Play.Boot();
		Play.EnterLevel(1);
		Play.Click("AttackSelect(Clone)");
		Play.Click("StartGame");
		Play.Tap(Play.Field(10, 3));
		Play.Click("SpeedUp");
		Assert.Equal(2f, Time.timeScale);
		Assert.Equal("speed_02", GameObject.Find("TopLeft/SpeedUp").GetComponent<UISprite>().spriteName);
		Play.Click("SpeedUp");
		Assert.Equal(1f, Time.timeScale);

		Play.Click("PauseGame");
		Assert.NotNull(Play.Window<UIPause>(WindowID.WindowID_Pause));
		Assert.Equal(0f, Time.timeScale);
		Vector3 bear = GameObject.Find("BearBoxer(Clone)").transform.position;
		Play.Run(20);
		Assert.Equal(bear, GameObject.Find("BearBoxer(Clone)").transform.position);
		Play.Click("Pause/Center/Continue");
		Play.Run(20);
		Assert.Null(Play.Window<UIPause>(WindowID.WindowID_Pause));
		Assert.Equal(GameState.GS_Game_Play, ToolSingleton<ManagerGameState>.Instance.GetState);
		Assert.NotEqual(bear, GameObject.Find("BearBoxer(Clone)").transform.position);

		// Restart: the level anew, troops to pick, no stamina taken until the start.
		Play.Click("PauseGame");
		Play.Click("Pause/Center/Restart");
		Play.Run(3);
		Assert.Equal(GameState.GS_Select_AttackItem, ToolSingleton<ManagerGameState>.Instance.GetState);
		Assert.True(Play.Shown("Game/Select"));
		Assert.Null(GameObject.Find("BearBoxer(Clone)"));
		Assert.Equal(28, PlayerPrefs.GetInt("55001"));

		Play.Click("PauseGame");
		Play.Click("Pause/Center/Return");
		Play.Run(3);
		Assert.NotNull(Play.Window<UILevelWindow>(WindowID.WindowID_Level));
		Assert.Null(Play.Window<UIGame>(WindowID.WindowID_Game));
		Assert.Null(Play.Window<UIPause>(WindowID.WindowID_Pause));
		Assert.Equal(1f, Time.timeScale);
	}
}
