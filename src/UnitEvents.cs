/// <summary>
/// Event keys for unit bindings; ViewUnit binds only Die, SubAttackSpeed and StopMove.
/// </summary>
public enum UnitEvents
{
	AddAttack,
	Die,
	GetAttack,
	Repel,
	StopMove,
	SubAttackSpeed,
}
