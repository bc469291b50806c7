/// <summary>
/// Event keys for creating magic, missiles and units, valued 0 to 2.
/// </summary>
public enum MilitaryEvents
{
	CreateMagic,
	CreateMissile,
	CreateUnit,
}
