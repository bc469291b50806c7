/// <summary>
/// Pointer state of the battle camera; sent boxed and read back through int.
/// </summary>
public enum MouseState : int
{
	None = 0,
	Click,
	Drag,
	LongPress,
	Guide,
}
