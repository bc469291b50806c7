/// <summary>
/// AGAIN_MISSILE equals the missile id 40000 in ConstantFun.
/// </summary>
public enum EntityType
{
	AGAIN_MISSILE = 40000,
}
