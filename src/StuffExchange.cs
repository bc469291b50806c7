using System.Globalization;

/// <summary>
/// Gold and the three materials, one row each in item order (row = itemId - 50001): their "icon",
/// the troop-type sprite "attackIcon", and "ratio", the diamonds one missing unit costs.
/// </summary>
public class StuffExchange : ConfigTable<StuffExchange>
{
	public string get(int row, string key)
	{
		return _rows[row][key];
	}

	public float getFloat(int row, string key)
	{
		return float.Parse(_rows[row][key], CultureInfo.InvariantCulture);
	}
}
