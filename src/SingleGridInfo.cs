using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One grid cell: the pieces occupying it and the world position of its centre.
/// </summary>
public class SingleGridInfo
{
	public List<GridItemInfo> ItemList = new List<GridItemInfo>();
	public Vector3 Pos;

	public bool IsEmpty()
	{
		return ItemList.Count == 0;
	}
}
