using Core.MVC;

/// <summary>
/// One castle piece in the grid. A piece covering several cells is the same instance in each, so it
/// can be hit once by keying on it.
/// </summary>
public class GridItemInfo
{
	public Model ItemModel;
	public GridItemType type;
}
