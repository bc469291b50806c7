
/// <summary>
/// Id categories shared with the data tables: troops 10010001..10010008, rooms 20001..20999,
/// defense rooms 21001..21999, effect props 30001..30999, missiles 40000..40001, items
/// 50000..55001, and defending units with the boss (10000) in what is left of 10000..10009999.
/// </summary>
public static class ConstantFun
{
	public static bool IsMilitary(int id)
	{
		return id >= 10010001 && id <= 10010008;
	}

	public static bool IsDefenseMilitary(int id)
	{
		if (id < 10000 || id > 10009999 || IsNormalRoom(id) || IsDefenseRoom(id) || IsProp(id) || IsMissile(id))
		{
			return false;
		}
		return id < 50000 || id > 55001;
	}

	public static bool IsNormalRoom(int id)
	{
		return id >= 20001 && id <= 20999;
	}

	public static bool IsDefenseRoom(int id)
	{
		return id >= 21001 && id <= 21999;
	}

	public static bool IsProp(int id)
	{
		return id >= 30001 && id <= 30999;
	}

	public static bool IsMissile(int id)
	{
		return id == 40000 || id == 40001;
	}

	// Troop upgrades open once the 7th chapter is passed.
	public static bool CanUpgradeMilitary()
	{
		return ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() >= 7;
	}

	public static string GetItemIcon(int itemId)
	{
		switch (itemId)
		{
			case 40000: return "icon_bomb";
			case 40001: return "icon_icebomb";
			case 50000: return "icon_diamond";
			case 50001: return "icon_gold";
			case 50002: return "icon_stuff1";
			case 50003: return "icon_stuff2";
			case 50004: return "icon_stuff3";
			case 55001: return "icon_stamina";
		}
		return "icon_" + itemId;
	}

	public static string GetItemName(int itemId)
	{
		switch (itemId)
		{
			case 40000: return "Bomb";
			case 40001: return "Ice bomb";
			case 50000: return "Diamond";
			case 50001: return "Gold";
			case 50002: return "Stuff 1";
			case 50003: return "Stuff 2";
			case 50004: return "Stuff 3";
			case 55001: return "Stamina";
		}
		return itemId.ToString();
	}

	// The tables mark a line break with the two characters \n.
	public static string SplitLine(string text)
	{
		return text.Replace("\\n", "\n");
	}
}
