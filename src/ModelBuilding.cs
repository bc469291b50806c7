using UnityEngine;
using Core.MVC;

/// <summary>
/// A room or defense of the castle: its grid spot, prefab and four blocks, built from RoomsData.
/// </summary>
public class ModelBuilding : Model
{
	public string prefabPath;
	public float collapseTime;
	public int dropGold;
	public ModelBlock theCore;
	public ModelBlock theCeiling;
	public ModelBlock leftWall;
	public ModelBlock rightWall;
	protected string _buildingId;
	protected Vector3 _initPos;
	protected BuildingTypes _buildType;

	protected RoomDatas InitBuilding(int groupId, string buildingId, int gridX, int gridY, string prefabName, ModelBlock core)
	{
		RoomDatas data = CsvDoubleKeyManager.Instance.GetData<RoomDatas>(groupId, int.Parse(buildingId));
		_buildingId = buildingId;
		_initPos = ModelGrid.PointToPos(gridX, gridY);
		prefabPath = "Building/Prefab/" + prefabName;
		// Later than the blocks' own collapse time, so they leave before the building is pooled.
		collapseTime = 2.5f;
		dropGold = data.dropGold;
		theCore = core;
		theCore.Init(data.coreLife, data.coreMaterial, data.defense, this);
		theCeiling = new ModelBlock();
		theCeiling.Init(data.ceilingLife, data.ceilingMaterial, data.defense, null);
		leftWall = new ModelBlock();
		leftWall.Init(data.leftLife, data.wallMaterial, data.defense, null);
		rightWall = new ModelBlock();
		rightWall.Init(data.rightLift, data.wallMaterial, data.defense, null);
		return data;
	}

	public Vector3 InitPos
	{
		get { return _initPos; }
	}

	public string BuildingId
	{
		get { return _buildingId; }
	}

	public BuildingTypes BuildType
	{
		get { return _buildType; }
	}

	/// <summary>
	/// The grid monitor's callback: every cell the building stands on is gone, so it falls.
	/// </summary>
	public void SupportPointsRuined()
	{
		theCore.Collapse();
		theCeiling.Collapse();
		leftWall.Collapse();
		rightWall.Collapse();
		Refresh(BuildingEvents.Collapse);
	}
}
