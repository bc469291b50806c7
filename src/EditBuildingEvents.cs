/// <summary>
/// Three per-building edit event keys, valued 0 to 2.
/// </summary>
public enum EditBuildingEvents
{
	DestroyBuilding,
	SelectBuiding,
	UpdateGridPos,
}
