/// <summary>
/// What kind of castle piece a grid item is.
/// </summary>
public enum GridItemType
{
	Defense,
	CastleCore,
	CastleWall,
	CastleGround,
}
