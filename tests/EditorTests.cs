using System;
using System.Collections.Generic;
using Core.MVC;
using UnityEngine;
using Xunit;

// The castle editor's placement rules, driven by the EditorEvents that BuildingMenu and BuildingDrag raise.
public class EditorTests : IDisposable
{
	// Records what the editor tells the castle's view and each room's view.
	class CastleProbe : View
	{
		public List<ModelEditRoom> rooms = new List<ModelEditRoom>();
		public List<bool> saves = new List<bool>();
		public Dictionary<ModelEditRoom, bool> valid = new Dictionary<ModelEditRoom, bool>();

		public override void Init(Model model)
		{
			base.Init(model);
			BindModel(EditEvents.CreateBuilding, delegate(object[] objs)
			{
				ModelEditRoom room = (ModelEditRoom)objs[0];
				rooms.Add(room);
				gameObject.AddComponent<RoomProbe>().Init(room, this);
			});
			BindModel(EditEvents.SaveResult, delegate(object[] objs) { saves.Add((bool)objs[0]); });
		}
	}

	class RoomProbe : View
	{
		public void Init(ModelEditRoom room, CastleProbe castle)
		{
			base.Init(room);
			BindModel(EditBuildingEvents.UpdateGridPos, delegate(object[] objs) { castle.valid[room] = (bool)objs[0]; });
		}
	}

	const string WIDE = "20901";   // 2 x 1 cells
	GameObject _camera;
	GameObject _probeObj;
	CastleProbe _probe;
	CtrEdit _ctr = new CtrEdit();

	public EditorTests()
	{
		Play.Boot();
		TemplateEditRoom row = new TemplateEditRoom();
		row.id = WIDE;
		row.name = "test room";
		row.prefabName = "TestRoom";
		row.gridsWidth = 2;
		row.gridsHeight = 1;
		Play.Row<TemplateEditRoom>(WIDE, row);

		// New rooms go under the middle of the view: grid column 10.
		_camera = new GameObject("EditCamera");
		_camera.AddComponent<Camera>();
		_camera.tag = "MainCamera";
		_camera.transform.position = new Vector3(ViewEditRoom.OFFSET_X + 10.5f, 5f, -30f);

		_probeObj = new GameObject("ViewEidtCastle");
		_probe = _probeObj.AddComponent<CastleProbe>();
		_probe.Init(ModelEditCastle.Instance);
		ModelEditCastle.Instance.Init();
		_ctr.Init();
	}

	public void Dispose()
	{
		ModelEditCastle.Instance.Destroy();
		_ctr.Release();
		UnityEngine.Object.DestroyImmediate(_probeObj);
		UnityEngine.Object.DestroyImmediate(_camera);
	}

	// The world point in the middle of a grid cell, as BuildingDrag reports a press there.
	static Vector3 Cell(int x, int y)
	{
		return ViewEditRoom.PointToPos(x, y) + new Vector3(0.5f, 0.5f, 0f);
	}

	// A press on a cell and a drag by (dx, dy) cells and a bit; a world offset truncates toward zero.
	static void Drag(int fromX, int fromY, int dx, int dy)
	{
		NotifyManager.RaiseEvent(EditorEvents.EditSelectBuiding, Cell(fromX, fromY));
		NotifyManager.RaiseEvent(EditorEvents.EditDragBuiding, new Vector3(dx + 0.3f * Math.Sign(dx), dy + 0.3f * Math.Sign(dy), 0f), new Vector2(dx * 20f, dy * 20f));
	}

	[Fact]
	public void OverlapIsRejectedAndOnlyAValidLayoutIsSaved()
	{
		NotifyManager.RaiseEvent(EditorEvents.ClickBuildingIcon, int.Parse(WIDE));
		NotifyManager.RaiseEvent(EditorEvents.ClickBuildingIcon, int.Parse(WIDE));
		ModelEditRoom a = _probe.rooms[0];
		ModelEditRoom b = _probe.rooms[1];
		Assert.Equal(10, b.gridX);
		Assert.False(_probe.valid[a]);
		Assert.False(_probe.valid[b]);

		// The later room is on top, so it is the one picked up; one cell over still overlaps.
		Drag(10, 0, 1, 0);
		Assert.Equal(11, b.gridX);
		Assert.False(_probe.valid[b]);
		NotifyManager.RaiseEvent(EditorEvents.EditDragEnd);
		Assert.Equal(new[] { false }, _probe.saves);
		Assert.Equal("", PlayerPrefs.GetString("EditCastle.gridX"));

		Drag(11, 0, 1, 0);
		Assert.True(_probe.valid[a]);
		Assert.True(_probe.valid[b]);
		NotifyManager.RaiseEvent(EditorEvents.EditDragEnd);
		Assert.Equal(new[] { false, true }, _probe.saves);
		Assert.Equal("10;12", PlayerPrefs.GetString("EditCastle.gridX"));

		// The saved layout comes back on the next Init.
		_probe.rooms.Clear();
		ModelEditCastle.Instance.Init();
		Assert.Equal(2, _probe.rooms.Count);
		Assert.Equal(12, _probe.rooms[1].gridX);
	}

	[Fact]
	public void ARoomMustStandOnTheGroundOrFullyOnRooms()
	{
		NotifyManager.RaiseEvent(EditorEvents.ClickBuildingIcon, int.Parse(WIDE));
		NotifyManager.RaiseEvent(EditorEvents.ClickBuildingIcon, int.Parse(WIDE));
		ModelEditRoom top = _probe.rooms[1];

		Drag(10, 0, 0, 1);
		Assert.True(_probe.valid[top]);
		NotifyManager.RaiseEvent(EditorEvents.EditDragEnd);

		// Half over the edge of the room below.
		Drag(10, 1, 1, 0);
		Assert.Equal(11, top.gridX);
		Assert.False(_probe.valid[top]);
		NotifyManager.RaiseEvent(EditorEvents.EditDragEnd);
		Assert.Equal(new[] { true, false }, _probe.saves);

		// Back on top, then the room below is deleted.
		Drag(11, 1, -1, 0);
		NotifyManager.RaiseEvent(EditorEvents.EditDragEnd);
		NotifyManager.RaiseEvent(EditorEvents.EditDeleteBuiding, Cell(10, 0));
		Assert.False(_probe.valid[top]);
		Assert.Equal(new[] { true, false, true, false }, _probe.saves);
	}

	[Fact]
	public void ADragOffTheRoomsMovesTheCameraAndSavesNothing()
	{
		NotifyManager.RaiseEvent(EditorEvents.ClickBuildingIcon, int.Parse(WIDE));
		List<Vector2> moves = new List<Vector2>();
		Action<object[]> onMove = delegate(object[] objs) { moves.Add((Vector2)objs[0]); };
		NotifyManager.AddEventHandler(EditorEvents.CameraMove, onMove);

		Drag(5, 0, 3, 0);
		NotifyManager.RaiseEvent(EditorEvents.EditDragEnd);
		NotifyManager.RemoveEventHandler(EditorEvents.CameraMove, onMove);

		Assert.Equal(new[] { new Vector2(60f, 0f) }, moves);
		Assert.Equal(10, _probe.rooms[0].gridX);
		Assert.Empty(_probe.saves);
	}
}
