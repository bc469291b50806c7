/// <summary>
/// Layer names for troops, defenders, obstacles and UI, valued 0 to 3.
/// </summary>
public enum Layers
{
	Military,
	DefensMilitary,
	Obstacle,
	UI,
}
