using com.sdk;
using com.unity3d.player;
using UnityEngine;
using Xunit;

// The shop, material exchange, settings, pause toggles, VIP and first-recharge windows, and purchases
// through the SDK stand-in, played from the main menu as the host does.
public class ScreensBTests : GameTest
{
	// Clicks child n (0-based) of the window's grid, a shop tab, item or exchange button among
	// same-named clones, as Play.Click does: an OnClick message and three frames. (Play.Click's
	// "name#n" takes the nth shown match of a path; this takes the grid's child by its place.)
	static void ClickChild(Component window, string grid, int n)
	{
		Play.Child(window, grid, n).SendMessage("OnClick");
		Play.Run(3);
	}

	static int Pref(int id)
	{
		return PlayerPrefs.GetInt(id.ToString());
	}

	static string LastCall()
	{
		return API.Calls[API.Calls.Count - 1];
	}

	// The troop slots of the attack bar (its missiles and props are AttackItems too).
	static int Slots(UIGame game)
	{
		int n = 0;
		foreach (AttackItem item in game._attackItemTable.gameObject.GetComponentsInChildren<AttackItem>(true))
		{
			if (item.GetType() == typeof(AttackItem))
				n++;
		}
		return n;
	}

	const string Tabs = "Center/Scroll View/Grid";
	const string Items = "Center/ItemGrid";
	const string Gifts = "Center/GiftGrid";

	[Fact]
	public void ShopSellsBombsForDiamondsAndSendsMoneyItemsToTheSdk()
	{
		Play.Boot("50000", 15);
		Play.Click("Start");
		Play.Click("topRight/Diamond/button");
		Play.Run(15);
		UIShop shop = Play.Window<UIShop>(WindowID.WindowID_Shop);
		string[] prices = API.PriceList.Split('#');
		Assert.Equal("300", Play.Label(Play.Child(shop, Items, 1).transform, "Count"));
		Assert.Equal(prices[1], Play.Label(Play.Child(shop, Items, 1).transform, "Money"));
		Assert.Equal(CsvManager.Instance.GetCsv<TemplateShop>()["50000"].explain, Play.Label(shop, "Center/explain"));

		// Diamonds are bought with money: the SDK answers unpaid and nothing is credited.
		ClickChild(shop, Items, 0);
		Assert.Equal("PayMoney xh_001 60 60Diamond USD", LastCall());
		Assert.Equal(15, Pref(50000));
		Assert.Null(Play.Window<UIFirstRecharge>(WindowID.WindowID_FirstRecharge));

		// 5 bombs cost 45 diamonds: too few, and Yes goes to the diamond tab.
		ClickChild(shop, Tabs, 1);
		Assert.Equal("45", Play.Label(Play.Child(shop, Items, 1).transform, "Money"));
		ClickChild(shop, Items, 1);
		Play.Click("Center/LeftBtn");
		Assert.Equal("60", Play.Label(Play.Child(shop, Items, 0).transform, "Count"));
		Assert.Equal(0, Pref(40000));

		// 1 bomb for 10 diamonds, confirmed.
		ClickChild(shop, Tabs, 1);
		ClickChild(shop, Items, 0);
		Assert.Equal("Buy bomb", Play.Label(Play.Window<UIMessageBox>(WindowID.WindowID_MessageBox), "Center/Title"));
		Play.Click("Center/LeftBtn");
		Assert.Equal(1, Pref(40000));
		Assert.Equal(5, Pref(50000));
		Assert.Equal("1", Play.Label(Play.Child(shop, Tabs, 1).transform, "Count"));

		// A gift bag goes to the SDK too.
		ClickChild(shop, Tabs, 3);
		Assert.Equal(prices[6], Play.Label(Play.Child(shop, Gifts, 1).transform, "Money"));
		ClickChild(shop, Gifts, 1);
		Assert.Equal("PayMoney xh_007 3 Great game gift bag USD", LastCall());
		Assert.Equal(5, Pref(50000));
		Assert.Equal(1, Pref(40000));

		Play.Click("topLeft/Close");
		Play.Run(15);
		Assert.Null(Play.Window<UIShop>(WindowID.WindowID_Shop));
		Assert.False(shop.gameObject.activeSelf);
	}

	[Fact]
	public void MoneyExchangeTradesMaterialsForTheRowsGold()
	{
		Play.Boot("50002", 5);
		Play.Click("Start");
		Play.Click("topRight/Gold/add");
		Play.Run(30);
		UIMoneyExchange exchange = Play.Window<UIMoneyExchange>(WindowID.WindowID_MoneyExchange);
		Assert.Equal("500", Play.Label(exchange, "item2/Label"));

		// Row 2 pays 500 gold for 4 of material 50002.
		ClickChild(exchange, "ItemGrid", 3);
		Assert.Equal(1, Pref(50002));
		Assert.Equal(500, Pref(50001));
		Play.Run(30);
		Assert.Equal("500", Play.Label(exchange, "Self"));

		ClickChild(exchange, "ItemGrid", 3);
		Assert.Contains("Materials is no enough", Play.Label(Play.Window<UIMessageBox>(WindowID.WindowID_MessageBox), "Center/Content"));
		Assert.Equal(1, Pref(50002));
		Assert.Equal(500, Pref(50001));
	}

	[Fact]
	public void SetAndPauseToggleMusicAndSound()
	{
		Play.Boot();
		Play.Click("Start");
		Play.Click("BottomLeft/Set");
		Play.Run(15);
		UISet set = Play.Window<UISet>(WindowID.WindowID_Set);
		Assert.Equal("icon_17", GameUtility.FindDeepChild<UISprite>(set.gameObject, "Center/BtnMusic").spriteName);
		Play.Click("Center/BtnMusic");
		Assert.Equal(0, PlayerPrefs.GetInt("MusicSet"));
		Assert.Equal("icon_9", GameUtility.FindDeepChild<UISprite>(set.gameObject, "Center/BtnMusic").spriteName);
		Assert.Equal("icon_17", GameUtility.FindDeepChild<UISprite>(set.gameObject, "Center/BtnSound").spriteName);
		Play.Click("Set/Center/Close");
		Play.Run(15);
		Assert.False(set.gameObject.activeSelf);

		Play.Click("Level1");
		Play.Run(30);
		Play.Click("TopLeft/PauseGame");
		Play.Run(15);
		UIPause pause = Play.Window<UIPause>(WindowID.WindowID_Pause);
		Assert.Equal("icon_9", GameUtility.FindDeepChild<UISprite>(pause.gameObject, "Center/BtnMusic").spriteName);
		Play.Click("Pause/Center/BtnSound");
		Assert.Equal(0, PlayerPrefs.GetInt("SoundSet"));
		Assert.Equal("icon_9", GameUtility.FindDeepChild<UISprite>(pause.gameObject, "Center/BtnSound").spriteName);
	}

	[Fact]
	public void VipPanelShowsItsPriceAndStaysOffUnpaid()
	{
		Play.Boot();
		Play.Click("Start");
		Play.Click("TopRight/vip");
		Play.Run(15);
		UIVipPanel vip = Play.Window<UIVipPanel>(WindowID.WindowID_VipPanel);
		Assert.Equal(API.PriceList.Split('#')[4], Play.Label(vip, "price"));
		Play.Click("VipPanel/Center/recharge");
		Assert.Equal("PayMoney fxh_005 1 The VIP privilege USD", LastCall());
		Assert.Equal(0, PlayerPrefs.GetInt("VIP"));
		Assert.False(GameUtility.FindDeepChild(vip.gameObject, "BuySucceed").gameObject.activeSelf);
		Play.Click("VipPanel/Center/close");
		Play.Run(15);
		Assert.False(vip.gameObject.activeSelf);
	}

	[Fact]
	public void FirstRechargeShowsItsPackAndRechargesThroughTheShop()
	{
		Play.Boot();
		Play.Click("Start");
		Play.Click("TopRight/shouchong");
		UIFirstRecharge first = Play.Window<UIFirstRecharge>(WindowID.WindowID_FirstRecharge);
		Assert.Equal(" *100", Play.Label(Play.Child(first, "Center/ItemGrid", 0).transform, "Count"));
		Assert.Equal(3, GameUtility.FindDeepChild(first.gameObject, "Center/ItemGrid").childCount);
		Assert.Equal("Recharge", Play.Label(first, "Center/BtnGet/Label"));
		Play.Click("Center/BtnGet");
		Play.Run(15);
		UIShop shop = Play.Window<UIShop>(WindowID.WindowID_Shop);
		ClickChild(shop, Items, 0);
		Assert.StartsWith("PayMoney xh_001 60", LastCall());
		Assert.Equal(0, Pref(50000));
		Assert.Equal(0, PlayerPrefs.GetInt("FirstRecharge"));
		Assert.Null(Play.Window<UIFirstRecharge>(WindowID.WindowID_FirstRecharge));
	}

	// Paid: each purchase is credited once through the callback the paying window set, and the first
	// one opens FirstRecharge, whose pack is then taken once.
	[Fact]
	public void PaidPurchasesAreCreditedOnce()
	{
		Play.Boot();
		Play.Click("Start");
		API.Paid = true;
		try
		{
			Play.Click("topRight/Diamond/button");
			Play.Run(15);
			UIShop shop = Play.Window<UIShop>(WindowID.WindowID_Shop);
			ClickChild(shop, Items, 1);
			Assert.Equal(300, Pref(50000));
			Assert.Equal(1, PlayerPrefs.GetInt("FirstRecharge"));
			UIFirstRecharge first = Play.Window<UIFirstRecharge>(WindowID.WindowID_FirstRecharge);
			Assert.Equal("Get", Play.Label(first, "Center/BtnGet/Label"));
			Play.Click("Center/BtnGet");
			Assert.Equal(400, Pref(50000));
			Assert.Equal(2, Pref(40000));
			Assert.Equal(1000, Pref(50001));
			Assert.Equal(2, PlayerPrefs.GetInt("FirstRecharge"));
			Assert.Null(Play.Window<UIFirstRecharge>(WindowID.WindowID_FirstRecharge));

			// The little gift bag: FirstRechargeConfig group 2.
			ClickChild(shop, Tabs, 3);
			ClickChild(shop, Gifts, 0);
			Assert.Equal(460, Pref(50000));
			Assert.Equal(2, Pref(40001));
			Play.Run(30);
			Assert.Equal("460", Play.Label(Play.Window<UITopbar>(WindowID.WindowID_TopBar), "topRight/Diamond/count"));
			Play.Click("topLeft/Close");
			Play.Run(15);

			// VIP bought while picking troops adds the fourth troop slot, once.
			Play.Click("Level1");
			Play.Run(30);
			UIGame game = Play.Window<UIGame>(WindowID.WindowID_Game);
			Assert.Equal(3, Slots(game));
			Play.Click("VIP/Button");
			Play.Run(15);
			Play.Click("VipPanel/Center/recharge");
			Assert.Equal(1, PlayerPrefs.GetInt("VIP"));
			Assert.Equal(4, Slots(game));
			Assert.False(GameUtility.FindDeepChild(game.gameObject, "Select/VIP/Button").gameObject.activeSelf);
			UIVipPanel vip = Play.Window<UIVipPanel>(WindowID.WindowID_VipPanel);
			Assert.True(GameUtility.FindDeepChild(vip.gameObject, "BuySucceed").gameObject.activeSelf);
			Assert.False(GameUtility.FindDeepChild(vip.gameObject, "recharge").gameObject.activeSelf);
			Assert.Equal(460, Pref(50000));
		}
		finally
		{
			API.Paid = false;
		}
	}

	// The SDK's own order message to ManagerMain: a pack, VIP, or diamonds (the first opens FirstRecharge).
	[Fact]
	public void SdkOrdersAreCreditedByKind()
	{
		Play.Boot();
		Play.Click("Start");
		UnityPlayer.UnitySendMessage("ManagerMain", "OrderManagerCall", "1002|3");
		Assert.Equal(300, Pref(50000));
		Assert.Equal(5, Pref(40000));
		Assert.Equal(10, Pref(50002));
		UnityPlayer.UnitySendMessage("ManagerMain", "OrderManagerCall", "1007|1");
		Assert.Equal(1, PlayerPrefs.GetInt("VIP"));
		UnityPlayer.UnitySendMessage("ManagerMain", "OrderManagerCall", "1003|60");
		Assert.Equal(360, Pref(50000));
		Assert.Equal(1, PlayerPrefs.GetInt("FirstRecharge"));
		Play.Run(2);
		Assert.NotNull(Play.Window<UIFirstRecharge>(WindowID.WindowID_FirstRecharge));
	}
}
