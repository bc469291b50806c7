/*
 * Drives the main menu, the level map and the top bar through the Play helper. Each test seeds
 * saved values with Play.Boot as key and integer pairs, then clicks scene paths and runs frames.
 * It checks which windows are open, what their labels and markers show, and what ends up in
 * PlayerPrefs.
 */
using UnityEngine;
using Xunit;

// The main menu, the level map and the top bar, driven as the host drives them.
public class ScreensATests : GameTest
{
	/// <summary>
	/// Play.Shown is given a path from the scene root, while Play.Label takes a path inside a
	/// window, so map checks prefix the level window's place under NormalRoot.
	/// </summary>
	static string Map(string path)
	{
		return "UIManager/NormalRoot/Level/" + path;
	}

	[Fact]
	public void MainMenuStartRefillsStaminaServiceClosesAndBackQuits()
	{
		// Stamina is seeded at 3, below the maximum, so the refill on Start shows up as a change
		// from 3 to 30.
		Play.Boot("55001", 3);
		Play.Click("Start");
		Assert.NotNull(Play.Window<UILevelWindow>(WindowID.WindowID_Level));
		Assert.NotNull(Play.Window<UITopbar>(WindowID.WindowID_TopBar));
		Assert.Null(Play.Window<UIMainMenu>(WindowID.WindowID_MainMenu));
		// No level is cleared yet: stamina is refilled to StaminaConfig "max".
		Assert.Equal(30, PlayerPrefs.GetInt("55001"));

		// Return on the map brings back the main menu and removes the top bar along with the level
		// window.
		Play.Click("topleft/Return");
		UIMainMenu menu = Play.Window<UIMainMenu>(WindowID.WindowID_MainMenu);
		Assert.True(menu.gameObject.activeSelf);
		Assert.Null(Play.Window<UITopbar>(WindowID.WindowID_TopBar));
		Play.Click("bottomRight/kefu");
		UIService service = Play.Window<UIService>(WindowID.WindowID_Service);
		Play.Click("Service/Center/Close");
		// Ten frames let the close finish. Afterwards the window lookup gives null, and the saved
		// service object is inactive.
		Play.Run(10);
		Assert.Null(Play.Window<UIService>(WindowID.WindowID_Service));
		Assert.False(service.gameObject.activeSelf);

		// The platform's back key on the main menu quits.
		Input.SetKey(KeyCode.Escape, true);
		// Escape is held for exactly one frame and then released, so later frames do not see it
		// again.
		Play.Run(1);
		Input.SetKey(KeyCode.Escape, false);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void MapShowsProgressStarsCloudsModesAndRedDots()
	{
		// Normal level 10 reached with 9 stars (an achievement met), hard level 1; gold and
		// materials for the bear's level 2 and the heal research.
		Play.Boot("AC_Small_Level", 10, "Difficult_Level", 1, "0", 3, "1", 3, "2", 3, "2000", 2,
			"50001", 300, "50002", 5, "50003", 5);
		// Start first shows the level-10 guidance over the map, and it has to be closed before the
		// map is read.
		Play.Click("Start");
		// Level 10 reached: the activity guidance shows once.
		Assert.NotNull(Play.Window<UIGuidance10>(WindowID.WindowID_Guidance10));
		Play.Click("Guidance10/Close");
		UILevelWindow map = Play.Window<UILevelWindow>(WindowID.WindowID_Level);
		// Stars seeded under keys "0", "1" and "2" at 3 each give 3 + 3 + 3 = 9 on the counter.
		// Level 4, whose key "3" is unseeded, shows no star. Level 11 is open because 10 levels
		// are reached.
		Assert.Equal("1", Play.Label(map, "DragBackground/Level1/Num"));
		Assert.True(Play.Shown(Map("DragBackground/Level1/Stars/3")));
		Assert.False(Play.Shown(Map("DragBackground/Level4/Stars/1")));
		Assert.Equal("11", Play.Label(map, "DragBackground/Level11/Num"));
		Assert.False(Play.Shown(Map("DragBackground/Level11/Lock")));
		Assert.Equal("9", Play.Label(map, "TopLeft/AllStar/Count"));
		Assert.False(Play.Shown(Map("DragBackground/Cloud1")));
		Assert.True(Play.Shown(Map("DragBackground/Cloud2")));
		Assert.True(Play.Shown(Map("BottomRight/MilitaryBtn/flag")));
		Assert.True(Play.Shown(Map("BottomRight/Achievements/flag")));
		Assert.True(Play.Shown(Map("BottomRight/BtnStudy/flag")));

		// The mode button switches the map to hard mode. Its counter reads the hard star key
		// "2000" (2), and only hard level 1 is reached, so level 3 is locked.
		Play.Click("SelModeBtn");
		Assert.True(Play.Shown(Map("TopLeft/difficultIcon")));
		Assert.Equal("difficult", GameObject.Find(Map("BottomLeft/SelModeBtn/Mode")).GetComponent<UISprite>().spriteName);
		Assert.Equal("2", Play.Label(map, "TopLeft/AllStar/Count"));
		Assert.True(Play.Shown(Map("DragBackground/Level2/Num")));
		Assert.True(Play.Shown(Map("DragBackground/Level3/Lock")));
		Assert.True(Play.Shown(Map("DragBackground/Cloud1")));

		Play.Click("topleft/Return");
		Assert.NotNull(Play.Window<UIMainMenu>(WindowID.WindowID_MainMenu));
		Assert.Null(Play.Window<UILevelWindow>(WindowID.WindowID_Level));
	}

	[Fact]
	public void LockedLevelsShowTheirMessageOrLevelLockWhoseGoToOpensTheUpgrade()
	{
		// Level 10 (map 1009) is reached but needs the bear at level 2.
		Play.Boot("AC_Small_Level", 9);
		Play.Click("Start");
		// With 9 levels reached, level 11 lies past progress and gets the plain message box
		// instead of the lock window.
		Play.Click("Level11");
		UIMessageBox box = Play.Window<UIMessageBox>(WindowID.WindowID_MessageBox);
		Assert.Equal("This chapter has not been unlocked,please choose another chapter.", Play.Label(box, "Center/Content"));
		Play.Click("MessageBox/Center/LeftBtn");
		Assert.Null(Play.Window<UIMessageBox>(WindowID.WindowID_MessageBox));

		// Level 10 is within reach but held by a condition. Item 1 is marked done and item 2, the
		// bear's level, is not.
		Play.Click("Level10");
		UILevelLock lockWindow = Play.Window<UILevelLock>(WindowID.WindowID_LevelLock);
		Assert.Equal("2.Bear boxer[ff0000] up to2level", Play.Label(lockWindow, "item2/Label"));
		Assert.True(Play.Shown("UIManager/PopUpRoot/LevelLock/item1/finish"));
		Assert.False(Play.Shown("UIManager/PopUpRoot/LevelLock/item2/finish"));
		Play.Click("LevelLock/Close");
		Play.Run(10);
		Assert.False(lockWindow.gameObject.activeSelf);

		Play.Click("Level10");
		// The item's button closes both the lock and the map and opens the troop upgrade.
		Play.Click("LevelLock/item2/Button");
		Assert.Null(Play.Window<UILevelLock>(WindowID.WindowID_LevelLock));
		Assert.NotNull(Play.Window<UIMilitaryUpgrade>(WindowID.WindowID_MilitaryUpgrade));
		Assert.Null(Play.Window<UILevelWindow>(WindowID.WindowID_Level));
	}

	// Hard level 2 (map 2001) set to want 3 stars: the normal mode's stars don't count, the hard ones do.
	[Fact]
	public void AHardLevelsStarConditionCountsTheHardStars()
	{
		Play.Boot("AC_Small_Level", 5, "Difficult_Level", 1, "0", 3, "1", 3);
		// The CSV row is changed before Start, so the map reads the raised star condition when it
		// builds.
		CsvManager.Instance.GetData<TemplateCastleMap>("2001").condition2 = "3";
		Play.Click("Start");
		Play.Click("SelModeBtn");
		Play.Click("Level2");
		UILevelLock lockWindow = Play.Window<UILevelLock>(WindowID.WindowID_LevelLock);
		Assert.Equal("[ff0000] collect  3", Play.Label(lockWindow, "item1/Label"));
		Play.Click("LevelLock/Close");
		Play.Run(10);

		// Seeding 3 hard stars meets the condition, so the same click now enters the level and
		// sets its map id.
		PlayerPrefs.SetInt("2000", 3);
		Play.Click("Level2");
		Assert.Equal("2001", ModelBattlefield.Instance.CurMapID);
	}

	[Fact]
	public void APlayableLevelEntersTheBattle()
	{
		Play.Boot();
		Play.Click("Start");
		Play.Click("Level1");
		Assert.Equal("1000", ModelBattlefield.Instance.CurMapID);
		// Twenty frames give the battle scene time to load and its game window time to open.
		Play.Run(20);
		Assert.Equal("SceneBattlefield", Application.loadedLevelName);
		Assert.NotNull(Play.Window<UIGame>(WindowID.WindowID_Game));
	}

	[Fact]
	public void TopBarCountsShopExchangeAndStamina()
	{
		// Seeds 20 diamonds and 300 gold so both counters can be checked against the stored
		// values.
		Play.Boot("50000", 20, "50001", 300);
		Play.Click("Start");
		UITopbar bar = Play.Window<UITopbar>(WindowID.WindowID_TopBar);
		Assert.Equal("20", Play.Label(bar, "topRight/Diamond/count"));
		Assert.Equal("300", Play.Label(bar, "topRight/Gold/count"));

		Play.Click("topRight/Diamond/button");
		Play.Run(20);
		UIShop shop = Play.Window<UIShop>(WindowID.WindowID_Shop);
		Assert.Equal(CsvManager.Instance.GetData<TemplateShop>("50000").explain, Play.Label(shop, "Center/explain"));
		Play.Click("Shop/topLeft/Close");
		Play.Run(20);
		Play.Click("topRight/Gold/add");
		Assert.NotNull(Play.Window<UIMoneyExchange>(WindowID.WindowID_MoneyExchange));
		Play.Click("MoneyExchange/Close");
		Play.Run(20);

		// Stamina is full after Start: nothing to buy.
		Play.Click("topRight/Stamina/add");
		UIMessageBox box = Play.Window<UIMessageBox>(WindowID.WindowID_MessageBox);
		Assert.Equal("Now don't need to buy", Play.Label(box, "Center/Content"));
		Play.Click("MessageBox/Center/LeftBtn");

		// 10 stamina for 15 diamonds (StaminaConfig staminaCount 10, buyCount 1.5).
		PlayerPrefs.SetInt("55001", 5);
		// With 5 stamina the offer appears: 10 stamina for 10 × 1.5 = 15 diamonds. Buying gives 5
		// + 10 = 15 stamina and 20 − 15 = 5 diamonds.
		Play.Click("topRight/Stamina/add");
		UIStaminaExchange exchange = Play.Window<UIStaminaExchange>(WindowID.WindowID_StaminaExchange);
		Assert.Equal("10", Play.Label(exchange, "Center/Stuff/count"));
		Assert.Equal("15", Play.Label(exchange, "Center/Diamond/count"));
		Play.Click("StaminaExchange/Center/Btns/LeftBtn");
		Play.Run(30);
		Assert.Null(Play.Window<UIStaminaExchange>(WindowID.WindowID_StaminaExchange));
		Assert.Equal(15, PlayerPrefs.GetInt("55001"));
		Assert.Equal(5, PlayerPrefs.GetInt("50000"));
		Assert.Equal("5", Play.Label(bar, "topRight/Diamond/count"));

		// 5 diamonds are too few: the shop opens on its diamond tab and nothing is traded.
		Play.Click("topRight/Stamina/add");
		// The remaining 5 diamonds are fewer than the 15 needed, so confirming opens the shop and
		// neither value changes.
		Play.Click("StaminaExchange/Center/Btns/LeftBtn");
		Assert.NotNull(Play.Window<UIShop>(WindowID.WindowID_Shop));
		Assert.Equal(15, PlayerPrefs.GetInt("55001"));
		Assert.Equal(5, PlayerPrefs.GetInt("50000"));
	}
}
