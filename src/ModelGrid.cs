using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The battlefield grid: which castle pieces occupy each cell, and the support monitors that make a
/// building fall once every cell it rests on has been emptied. Cells are GRID_SIZE wide; cell (0,0)
/// has its lower left corner at (OFFSET_X, 0), so ModelCastle's 5-cell offset puts a castle cell at
/// the x the editor uses (ViewEditRoom.OFFSET_X = 27). Points below y = 0 or outside the grid are
/// off-grid (ground or open field).
/// </summary>
public class ModelGrid
{
	public const float GRID_SIZE = 1f;
	public const float OFFSET_X = 22f;
	public const int WIDTH = 40;
	public const int HEIGHT = 20;

	class GridMonitor
	{
		public List<SingleGridInfo> cells;
		public Action onRuined;
	}

	SingleGridInfo[,] _grids;
	List<GridMonitor> _monitors;

	public ModelGrid()
	{
		_grids = new SingleGridInfo[WIDTH, HEIGHT];
		for (int x = 0; x < WIDTH; x++)
		{
			for (int y = 0; y < HEIGHT; y++)
			{
				_grids[x, y] = new SingleGridInfo();
				_grids[x, y].Pos = PointToPos(x, y) + new Vector3(GRID_SIZE * 0.5f, GRID_SIZE * 0.5f, 0);
			}
		}
		_monitors = new List<GridMonitor>();
	}

	/// <summary>
	/// The world position of a grid point (the lower left corner of its cell).
	/// </summary>
	public static Vector3 PointToPos(int gridX, int gridY)
	{
		return new Vector3(gridX * GRID_SIZE + OFFSET_X, gridY * GRID_SIZE, 0);
	}

	/// <summary>
	/// The cell under a world position, or null off the grid.
	/// </summary>
	public SingleGridInfo GetGridInfoByPos(Vector3 pos)
	{
		int x = (int)Math.Floor((pos.x - OFFSET_X) / GRID_SIZE);
		int y = (int)Math.Floor(pos.y / GRID_SIZE);
		if (x < 0 || x >= WIDTH || y < 0 || y >= HEIGHT)
		{
			return null;
		}
		return _grids[x, y];
	}

	public void AddItemAt(GridItemInfo item, Vector3 pos)
	{
		SingleGridInfo grid = GetGridInfoByPos(pos);
		if (grid != null && !grid.ItemList.Contains(item))
		{
			grid.ItemList.Add(item);
		}
	}

	/// <summary>
	/// When this empties the cell, every monitor watching it whose cells are now all empty fires once
	/// and is dropped.
	/// </summary>
	public void RemoveItemAt(GridItemInfo item, Vector3 pos)
	{
		SingleGridInfo grid = GetGridInfoByPos(pos);
		if (grid == null || !grid.ItemList.Remove(item) || !grid.IsEmpty())
		{
			return;
		}
		List<GridMonitor> ruined = _monitors.FindAll(m => m.cells.Contains(grid) && m.cells.TrueForAll(c => c.IsEmpty()));
		foreach (GridMonitor monitor in ruined)
		{
			_monitors.Remove(monitor);
			monitor.onRuined();
		}
	}

	/// <summary>
	/// Watches the cells under the given support points. It fires only when a removal empties the
	/// last of them, never on registration, since a building may register before the one it stands
	/// on. A point off the grid stands on the ground, so such a building never falls.
	/// </summary>
	public void AddGridMonitor(List<Vector3> supportPoints, Action onRuined)
	{
		GridMonitor monitor = new GridMonitor();
		monitor.cells = new List<SingleGridInfo>();
		monitor.onRuined = onRuined;
		foreach (Vector3 point in supportPoints)
		{
			SingleGridInfo grid = GetGridInfoByPos(point);
			if (grid == null)
			{
				return;
			}
			monitor.cells.Add(grid);
		}
		if (monitor.cells.Count > 0)
		{
			_monitors.Add(monitor);
		}
	}

	/// <summary>
	/// Occupied cells whose centre lies within range of pos.
	/// </summary>
	public List<SingleGridInfo> GetNonemptyGridAround(Vector3 pos, int range)
	{
		pos.z = 0;
		List<SingleGridInfo> result = new List<SingleGridInfo>();
		foreach (SingleGridInfo grid in _grids)
		{
			if (!grid.IsEmpty() && Vector3.Distance(grid.Pos, pos) <= range)
			{
				result.Add(grid);
			}
		}
		return result;
	}

	/// <summary>
	/// Occupied cells whose centre lies in the rectangle of half width and half height around pos.
	/// </summary>
	public List<SingleGridInfo> GetNonemptyGrid(Vector3 pos, int width, int height)
	{
		List<SingleGridInfo> result = new List<SingleGridInfo>();
		foreach (SingleGridInfo grid in _grids)
		{
			if (!grid.IsEmpty() && Mathf.Abs(grid.Pos.x - pos.x) <= width && Mathf.Abs(grid.Pos.y - pos.y) <= height)
			{
				result.Add(grid);
			}
		}
		return result;
	}

	public bool IsNonemptyGridAround(Vector3 pos, int range)
	{
		return GetNonemptyGridAround(pos, range).Count > 0;
	}
}
