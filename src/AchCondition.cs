/// <summary>
/// The first field of an achievement's condition.
/// </summary>
public enum AchCondition
{
	ACondition_Building_Destory = 1,
	ACondition_Military_Upgrade = 2,
	ACondition_Bomb_UseCount = 3,
	ACondition_Normal_AllStarCount = 4,
	ACondition_Difficult_AllStarCount = 5,
	ACondition_Appoint_Normal_StarCount = 6,
	ACondition_Appoint_Difficult_StarCount = 7,
}
