/// <summary>
/// Editor input events; CtrEdit handles five and raises CameraMove.
/// </summary>
public enum EditorEvents
{
	CameraMove,
	ClickBuildingIcon,
	EditDeleteBuiding,
	EditDragBuiding,
	EditDragEnd,
	EditSelectBuiding,
}
