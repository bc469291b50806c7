using UnityEngine;
using Core.MVC;

/// <summary>
/// A room placed in the castle editor: its TemplateEditRoom id, the grid cell of its lower left
/// corner and its size in cells. Its ViewEditRoom follows it through the EditBuildingEvents.
/// </summary>
public class ModelEditRoom : Model
{
	public string roomId;
	public string prefabPath;
	public int gridX;
	public int gridY;
	public int width;
	public int height;

	public void Init(string id, int x, int y)
	{
		TemplateEditRoom data = CsvManager.Instance.GetData<TemplateEditRoom>(id);
		roomId = id;
		prefabPath = "Building/Prefab/" + data.prefabName;
		width = data.gridsWidth;
		height = data.gridsHeight;
		gridX = x;
		gridY = y;
	}

	public Vector3 PointToPos()
	{
		return ViewEditRoom.PointToPos(gridX, gridY);
	}

	public bool Contains(int x, int y)
	{
		return x >= gridX && x < gridX + width && y >= gridY && y < gridY + height;
	}

	public bool Overlaps(ModelEditRoom other)
	{
		return gridX < other.gridX + other.width && other.gridX < gridX + width
			&& gridY < other.gridY + other.height && other.gridY < gridY + height;
	}

	public void UpdateGridPos(bool isValid)
	{
		Refresh(EditBuildingEvents.UpdateGridPos, isValid);
	}

	public void Select()
	{
		Refresh(EditBuildingEvents.SelectBuiding);
	}

	public void DestroyBuilding()
	{
		Refresh(EditBuildingEvents.DestroyBuilding);
	}
}
