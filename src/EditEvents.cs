/// <summary>
/// Two castle edit event keys, for creating and saving.
/// </summary>
public enum EditEvents
{
	CreateBuilding,
	SaveResult,
}
