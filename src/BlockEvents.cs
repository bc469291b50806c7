/// <summary>
/// Four block event keys, valued 0 to 3 in declared order.
/// </summary>
public enum BlockEvents
{
	BeDestory,
	BeFrozen,
	Collapse,
	GetAttack,
}
