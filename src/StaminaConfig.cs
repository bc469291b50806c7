using System.Globalization;

/// <summary>
/// Stamina settings, one row: "max" (the cap before bonuses), "staminaCount" (stamina one purchase
/// gives) and "buyCount" (diamonds per stamina point).
/// </summary>
public class StaminaConfig : ConfigTable<StaminaConfig>
{
	public int getInt(string key)
	{
		return int.Parse(_rows[0][key]);
	}

	public float getFloat(string key)
	{
		return float.Parse(_rows[0][key], CultureInfo.InvariantCulture);
	}
}
