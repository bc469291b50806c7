/// <summary>
/// A normal room. Its kind comes from the room's TemplateEditRoom row (buildType 1 is the castle
/// core, whose fall wins the battle).
/// </summary>
public class ModelRoom : ModelBuilding
{
	public void Init(int groupId, string buildingId, int gridX, int gridY)
	{
		TemplateRoom room = CsvManager.Instance.GetData<TemplateRoom>(buildingId);
		InitBuilding(groupId, buildingId, gridX, gridY, room.prefabName, new ModelBlock());
		TemplateEditRoom editRoom = CsvManager.Instance.GetData<TemplateEditRoom>(buildingId);
		_buildType = editRoom != null ? (BuildingTypes)editRoom.buildType : BuildingTypes.RoomNormal;
	}
}
