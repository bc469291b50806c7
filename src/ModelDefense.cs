/// <summary>
/// A defense room; its core is a ModelCoreDefense with the tower's values.
/// </summary>
public class ModelDefense : ModelBuilding
{
	public void Init(int groupId, string buildingId, int gridX, int gridY)
	{
		TemplateDefense defense = CsvManager.Instance.GetData<TemplateDefense>(buildingId);
		ModelCoreDefense core = new ModelCoreDefense();
		RoomDatas data = InitBuilding(groupId, buildingId, gridX, gridY, defense.prefabName, core);
		core.Init(defense, data);
		_buildType = BuildingTypes.RoomNormal;
	}
}
