/// <summary>
/// A row of FirstRechargeConfig, keyed by group (a pack) and itemId: count of that item the pack
/// pays.
/// </summary>
public class FirstRechargeConfig
{
	public int id;
	public int group;
	public string itemId;
	public string icon;
	public int count;
}
