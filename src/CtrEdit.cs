using UnityEngine;
using Core.MVC;

/// <summary>
/// Castle editor input: turns the EditorEvents that BuildingMenu and BuildingDrag raise into
/// ModelEditCastle calls. A drag that did not start on a room moves the camera instead.
/// </summary>
public class CtrEdit : Controller
{
	public override void RegistEventHandle()
	{
		AddEventHandler(EditorEvents.ClickBuildingIcon, ClickBuildingIcon);
		AddEventHandler(EditorEvents.EditSelectBuiding, SelectBuilding);
		AddEventHandler(EditorEvents.EditDragBuiding, DragBuilding);
		AddEventHandler(EditorEvents.EditDragEnd, DragEnd);
		AddEventHandler(EditorEvents.EditDeleteBuiding, DeleteBuilding);
	}

	// A new room starts on the ground under the middle of the view (the camera looks along z).
	void ClickBuildingIcon(object[] objs)
	{
		Vector2i cell = ViewEditRoom.WorldPosToGridPos(Camera.main.transform.position);
		ModelEditCastle.Instance.CreateRoom(((int)objs[0]).ToString(), cell.x, 0);
	}

	void SelectBuilding(object[] objs)
	{
		ModelEditCastle.Instance.SelectRoom(ViewEditRoom.WorldPosToGridPos((Vector3)objs[0]));
	}

	// objs: the world offset since the drag began, and this frame's screen offset.
	void DragBuilding(object[] objs)
	{
		if (!ModelEditCastle.Instance.MoveSelected(ViewEditRoom.DeltaPosToGridDeltaPos((Vector3)objs[0])))
		{
			NotifyManager.RaiseEvent(EditorEvents.CameraMove, objs[1]);
		}
	}

	void DragEnd(object[] objs)
	{
		ModelEditCastle.Instance.EndDrag();
	}

	void DeleteBuilding(object[] objs)
	{
		ModelEditCastle.Instance.DeleteRoom(ViewEditRoom.WorldPosToGridPos((Vector3)objs[0]));
	}
}
