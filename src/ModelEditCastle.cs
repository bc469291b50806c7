using System.Collections.Generic;
using UnityEngine;
using Core.MVC;

/// <summary>
/// The castle being edited: the rooms on the editor grid, the room being dragged and the saved
/// layout. A room is validly placed when it overlaps no other room and stands on the ground (grid
/// row 0) or on rooms that fill every cell under its bottom row. Only a layout whose rooms are all
/// valid is saved.
/// </summary>
public class ModelEditCastle : Model
{
	// The saved layout, as TemplateCastleMap's buildingId, gridX and gridY columns (';' lists).
	const string SAVE_BUILDING_ID = "EditCastle.buildingId";
	const string SAVE_GRID_X = "EditCastle.gridX";
	const string SAVE_GRID_Y = "EditCastle.gridY";

	private static ModelEditCastle _instance;
	public static ModelEditCastle Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ModelEditCastle();
			}
			return _instance;
		}
	}

	private List<ModelEditRoom> _rooms = new List<ModelEditRoom>();
	private ModelEditRoom _selected;
	private int _startX;
	private int _startY;

	/// <summary>
	/// Places the saved layout. ViewEditCastle has bound CreateBuilding by now.
	/// </summary>
	public void Init()
	{
		_rooms.Clear();
		_selected = null;
		string[] ids = PlayerPrefs.GetString(SAVE_BUILDING_ID).ToStringArray();
		int[] xs = PlayerPrefs.GetString(SAVE_GRID_X).ToIntArray();
		int[] ys = PlayerPrefs.GetString(SAVE_GRID_Y).ToIntArray();
		for (int i = 0; i < ids.Length; i++)
		{
			AddRoom(ids[i], xs[i], ys[i]);
		}
		UpdateAll();
	}

	public void Destroy()
	{
		_rooms.Clear();
		_selected = null;
	}

	public void CreateRoom(string id, int gridX, int gridY)
	{
		AddRoom(id, gridX, gridY);
		UpdateAll();
	}

	/// <summary>
	/// Selects the room covering the cell, or none. A later room is drawn over an earlier one, so it
	/// is picked first.
	/// </summary>
	public void SelectRoom(Vector2i cell)
	{
		_selected = RoomAt(cell);
		if (_selected == null)
		{
			return;
		}
		_startX = _selected.gridX;
		_startY = _selected.gridY;
		_selected.Select();
	}

	/// <summary>
	/// Moves the selected room by an offset from where the drag began, and tells every room whether
	/// it is now validly placed. Returns false when no room is selected.
	/// </summary>
	public bool MoveSelected(Vector2i delta)
	{
		if (_selected == null)
		{
			return false;
		}
		_selected.gridX = _startX + delta.x;
		_selected.gridY = _startY + delta.y;
		UpdateAll();
		return true;
	}

	public void EndDrag()
	{
		if (_selected == null)
		{
			return;
		}
		_selected = null;
		Save();
	}

	public void DeleteRoom(Vector2i cell)
	{
		ModelEditRoom room = RoomAt(cell);
		if (room == null)
		{
			return;
		}
		_rooms.Remove(room);
		if (room == _selected)
		{
			_selected = null;
		}
		room.DestroyBuilding();
		UpdateAll();
		Save();
	}

	void AddRoom(string id, int gridX, int gridY)
	{
		ModelEditRoom room = new ModelEditRoom();
		room.Init(id, gridX, gridY);
		_rooms.Add(room);
		Refresh(EditEvents.CreateBuilding, room);
	}

	ModelEditRoom RoomAt(Vector2i cell)
	{
		for (int i = _rooms.Count - 1; i >= 0; i--)
		{
			if (_rooms[i].Contains(cell.x, cell.y))
			{
				return _rooms[i];
			}
		}
		return null;
	}

	bool IsValid(ModelEditRoom room)
	{
		if (room.gridY < 0)
		{
			return false;
		}
		for (int i = 0; i < _rooms.Count; i++)
		{
			if (_rooms[i] != room && room.Overlaps(_rooms[i]))
			{
				return false;
			}
		}
		if (room.gridY == 0)
		{
			return true;
		}
		for (int x = room.gridX; x < room.gridX + room.width; x++)
		{
			if (RoomAt(new Vector2i(x, room.gridY - 1)) == null)
			{
				return false;
			}
		}
		return true;
	}

	// Moving or removing one room can leave another overlapping or unsupported, so all are told.
	void UpdateAll()
	{
		for (int i = 0; i < _rooms.Count; i++)
		{
			_rooms[i].UpdateGridPos(IsValid(_rooms[i]));
		}
	}

	/// <summary>
	/// Saves the layout when every room is validly placed, and reports whether it did.
	/// </summary>
	void Save()
	{
		bool ok = true;
		List<string> ids = new List<string>();
		List<string> xs = new List<string>();
		List<string> ys = new List<string>();
		for (int i = 0; i < _rooms.Count; i++)
		{
			if (!IsValid(_rooms[i]))
			{
				ok = false;
			}
			ids.Add(_rooms[i].roomId);
			xs.Add(_rooms[i].gridX.ToString());
			ys.Add(_rooms[i].gridY.ToString());
		}
		if (ok)
		{
			PlayerPrefs.SetString(SAVE_BUILDING_ID, string.Join(";", ids.ToArray()));
			PlayerPrefs.SetString(SAVE_GRID_X, string.Join(";", xs.ToArray()));
			PlayerPrefs.SetString(SAVE_GRID_Y, string.Join(";", ys.ToArray()));
		}
		Refresh(EditEvents.SaveResult, ok);
	}
}
