// Only RoomCore is tested; RoomNormal (0) is what a building gets unless set otherwise.
public enum BuildingTypes
{
	RoomNormal,
	RoomCore,
}
