using System.Collections.Generic;

/// <summary>
/// Activity levels, one row per level type and difficulty: "mapId" ('&lt;'-separated castle maps
/// to draw from), "stamina" (taken at the start) and "staminaByWin" (taken on a win).
/// </summary>
public class ActivityConfig : ConfigTable<ActivityConfig>
{
	/// <summary>
	/// Returns null when no row has that level type and difficulty.
	/// </summary>
	public string get(int levelType, int difficultType, string key)
	{
		foreach (Dictionary<string, string> row in _rows)
		{
			if (row["levelType"] == levelType.ToString() && row["difficultType"] == difficultType.ToString())
			{
				return row[key];
			}
		}
		return null;
	}

	public int getInt(int levelType, int difficultType, string key)
	{
		return int.Parse(get(levelType, difficultType, key));
	}
}
