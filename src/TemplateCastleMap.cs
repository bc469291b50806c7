/// <summary>
/// A row of TemplateCastleMap: one level's castle, troops, targets, rewards and costs. Map ids are
/// 1000 + level index (normal) and 2000 + level index (hard). Lists are ';'-separated.
/// </summary>
public class TemplateCastleMap
{
	public string id;
	public int buildDataId;
	public string buildingId;
	public string gridX;
	public string gridY;
	public string inventory;
	public string missileCount;
	public int countdown;
	public string target1;
	public string target2;
	public string target3;
	public string reward1;
	public string reward2;
	public string reward3;
	public string unlock;
	public string winReward;
	public string condition1;
	public string condition2;
	public int deductStamina;
	public int deductStaminaByWin;
	public string propCount;
	public int strategy;
}
