/// <summary>
/// Unit animations; the names are the Spine animation names, and they key the unit's sounds.
/// </summary>
public enum UnitAnimStates
{
	drop,
	attack,
	die,
	move,
	idle,
	win,
}
