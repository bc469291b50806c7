/// <summary>
/// The values are the sign of the x step: Vector3.right * (int)direction.
/// </summary>
public enum UnitDirection
{
	Left = -1,
	Right = 1,
}
