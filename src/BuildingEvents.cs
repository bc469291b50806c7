/// <summary>
/// A single building event key, Collapse, valued 0.
/// </summary>
public enum BuildingEvents
{
	Collapse,
}
