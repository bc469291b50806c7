/// <summary>
/// A row of EffectProp, keyed by groupId (the prop id) and level. effectParam is "type;amount",
/// upgradeNeed pairs "itemId;count", buyCount the gold price of each extra use.
/// </summary>
public class EffectProp
{
	public int groupId;
	public string name;
	public int level;
	public string icon;
	public string prefab;
	public string description;
	public string nextDesc;
	public int range;
	public float cdTime;
	public float intervalTime;
	public int count;
	public string effectParam;
	public float continueTime;
	public string upgradeNeed;
	public string buyCount;
}
