/// <summary>
/// A row of TemplateMilitary, keyed by group (the unit id) and level. itemId, itemCount, goldCount
/// and needDiamond are the cost of reaching this level.
/// </summary>
public class TemplateMilitary
{
	public int id;
	public string name;
	public int group;
	public int level;
	public string prefab;
	public float attackRange;
	public string bulletID;
	public int minDamage;
	public int maxDamage;
	public int defense;
	public int life;
	public float attackInterval;
	public float moveSpeed;
	public string icon;
	public int unlock;
	public string description;
	public int itemId;
	public int itemCount;
	public int goldCount;
	public int needDiamond;
}
