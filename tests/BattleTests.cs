/*
 * Each test builds a small battle by writing rows straight into the shared CSV tables. It then
 * drives the models with direct calls and bus events. Outcomes are read from probes, from bus
 * handlers, or from the game state after a frame. The constructor boots, registers one room, a map
 * with empty lists and two unit rows, initialises the battlefield from that map, and subscribes to
 * core-destroyed events. Dispose undoes these so the next test starts from a reset engine.
 */
using System;
using System.Collections.Generic;
using Core.MVC;
using UnityEngine;
using Xunit;

// The battle rules under the views: grid occupancy and support, block damage, and the end of a battle.
public class BattleTests : IDisposable
{
	// Records what a block tells its views.
	class BlockProbe : View
	{
		/// <summary>
		/// One entry per event in the order raised, such as "GetAttack 7" for an event whose first
		/// argument is 7.
		/// </summary>
		public List<string> events = new List<string>();

		public override void Init(Model model)
		{
			base.Init(model);
			BindModel(BlockEvents.GetAttack, delegate(object[] objs) { events.Add("GetAttack " + objs[0]); });
			BindModel(BlockEvents.BeDestory, delegate(object[] objs) { events.Add("BeDestory"); });
			BindModel(BlockEvents.Collapse, delegate(object[] objs) { events.Add("Collapse"); });
			BindModel(BlockEvents.BeFrozen, delegate(object[] objs) { events.Add("BeFrozen " + objs[0]); });
		}
	}

	/// <summary>
	/// The test map names GROUP as its buildDataId, and ROOM parses to the room's buildId, so the
	/// room's data row sits at (990, 20990).
	/// </summary>
	const int GROUP = 990;
	const string ROOM = "20990";
	const string MAP = "9990";
	/// <summary>
	/// TROOP and DEFENDER parse to unit groups, and each gets one level-1 row built by Unit.
	/// </summary>
	const string TROOP = "10010001";
	const string DEFENDER = "10990";

	/// <summary>
	/// Gets "id type" for every CoreDestory raised while a test runs.
	/// </summary>
	List<string> _lost = new List<string>();
	Action<object[]> _onLost;
	/// <summary>
	/// A test must Init it before it reacts to anything; Dispose releases it.
	/// </summary>
	CtrGameOver _gameOver = new CtrGameOver();

	public BattleTests()
	{
		// The shipped tables first: the first registration of a table wins.
		Play.Boot();
		RoomDatas data = new RoomDatas();
		data.groupId = GROUP;
		data.buildId = int.Parse(ROOM);
		// dropGold 15 is the spoils amount the room-loss test expects to see once.
		data.coreLife = 50;
		data.ceilingLife = 30;
		data.leftLife = 20;
		data.rightLift = 20;
		data.defense = 2;
		data.dropGold = 15;
		data.coreMaterial = data.ceilingMaterial = data.wallMaterial = "";
		Row2<RoomDatas>(GROUP, data.buildId, data);
		TemplateRoom room = new TemplateRoom();
		room.id = ROOM;
		room.prefabName = "TestRoom";
		Play.Row<TemplateRoom>(ROOM, room);

		TemplateCastleMap map = new TemplateCastleMap();
		map.id = MAP;
		map.buildDataId = GROUP;
		// Every list field is set to empty rather than left null.
		map.buildingId = map.gridX = map.gridY = map.inventory = map.missileCount = map.propCount = "";
		map.reward1 = map.reward2 = map.reward3 = map.winReward = map.unlock = "";
		Play.Row<TemplateCastleMap>(MAP, map);
		Row2<TemplateMilitary>(int.Parse(TROOP), 1, Unit(TROOP));
		Row2<TemplateMilitary>(int.Parse(DEFENDER), 1, Unit(DEFENDER));

		// Must come after the rows above, since the map and its data group are looked up from the
		// tables.
		ModelBattlefield.Instance.Init(MAP);
		_onLost = delegate(object[] objs) { _lost.Add(objs[0] + " " + objs[1]); };
		NotifyManager.AddEventHandler(EventTypes.CoreDestory, _onLost);
	}

	public void Dispose()
	{
		NotifyManager.RemoveEventHandler(EventTypes.CoreDestory, _onLost);
		_gameOver.Release();
		ModelBattlefield.Instance.DestorySelf();
		Engine.Reset();
	}

	static TemplateMilitary Unit(string id)
	{
		TemplateMilitary t = new TemplateMilitary();
		t.group = int.Parse(id);
		t.level = 1;
		t.prefab = "TestUnit";
		t.bulletID = "0";
		t.life = 10;
		return t;
	}

	static void Row2<T>(int key1, int key2, T row) where T : new()
	{
		// Reuses the table loaded at boot if T has one, so added rows sit beside the shipped ones;
		// a table is created and registered only when none exists.
		Dictionary<int, Dictionary<int, T>> table = CsvDoubleKeyManager.Instance.GetCsv<T>();
		if (table == null)
		{
			table = new Dictionary<int, Dictionary<int, T>>();
			CsvDoubleKeyManager.Instance.Register<T>(table);
		}
		// key1 is the group (unit group or data group) and key2 the entry inside it (level or
		// buildId).
		if (!table.ContainsKey(key1))
			table[key1] = new Dictionary<int, T>();
		table[key1][key2] = row;
	}

	static Vector3 Cell(int x, int y)
	{
		// PointToPos gives the point that a room's InitPos equals; half a cell more lands
		// mid-cell, so offsets below half a cell stay in the same cell.
		return ModelGrid.PointToPos(x, y) + new Vector3(0.5f, 0.5f, 0f);
	}

	static BlockProbe Watch(Model block)
	{
		BlockProbe probe = new GameObject("probe").AddComponent<BlockProbe>();
		// Init binds the probe's handlers, so it must run before the actions it should record.
		probe.Init(block);
		return probe;
	}

	static GameState StateAfterFrame()
	{
		// A NextState request becomes the current state only after a frame, so each state check
		// steps once first.
		Engine.Step();
		return ManagerGameState.Instance.GetState;
	}

	[Fact]
	public void GridCellsHoldEachPieceOnceAndNothingOffTheGrid()
	{
		ModelGrid grid = new ModelGrid();
		GridItemInfo piece = new GridItemInfo();
		grid.AddItemAt(piece, Cell(3, 0));
		// A second add of the same piece anywhere in the same cell leaves it listed once.
		grid.AddItemAt(piece, Cell(3, 0) + new Vector3(0.3f, 0.3f, 0f));
		grid.AddItemAt(piece, Cell(4, 0));
		// Row -1 is off the grid: the add there is dropped and the lookup gives null.
		grid.AddItemAt(piece, Cell(3, 0) + Vector3.down);

		Assert.Single(grid.GetGridInfoByPos(Cell(3, 0)).ItemList);
		Assert.Null(grid.GetGridInfoByPos(Cell(3, 0) + Vector3.down));
		Assert.Null(grid.GetGridInfoByPos(Cell(-1, 2)));
		// Radius 1 around column 3 takes in columns 2 to 4, of which 3 and 4 hold the piece.
		Assert.Equal(2, grid.GetNonemptyGridAround(Cell(3, 0), 1).Count);
		// A range of 2 across and 0 up from column 5 reaches columns 3 to 7, again finding 3 and
		// 4.
		Assert.Equal(2, grid.GetNonemptyGrid(Cell(5, 0), 2, 0).Count);
		Assert.True(grid.IsNonemptyGridAround(Cell(6, 0), 2));
		// From column 7 the range covers only columns 5 to 9, all empty.
		Assert.False(grid.IsNonemptyGridAround(Cell(7, 0), 2));

		grid.RemoveItemAt(piece, Cell(3, 0));
		grid.RemoveItemAt(piece, Cell(4, 0));
		Assert.True(grid.GetGridInfoByPos(Cell(3, 0)).IsEmpty());
		Assert.False(grid.IsNonemptyGridAround(Cell(3, 0), 2));
	}

	[Fact]
	public void ASupportMonitorFiresOnceWhenItsLastOccupiedCellEmpties()
	{
		ModelGrid grid = new ModelGrid();
		GridItemInfo left = new GridItemInfo();
		GridItemInfo right = new GridItemInfo();
		int fallen = 0;
		int onGround = 0;
		// Registered before anything is under it, as an upper building may be.
		grid.AddGridMonitor(new List<Vector3> { Cell(1, 1), Cell(2, 1) }, delegate() { fallen++; });
		// A monitor listing a cell below the grid never fires, as that cell counts as ground that
		// never empties.
		grid.AddGridMonitor(new List<Vector3> { Cell(1, 1), Cell(1, -1) }, delegate() { onGround++; });
		Assert.Equal(0, fallen);

		grid.AddItemAt(left, Cell(1, 1));
		grid.AddItemAt(right, Cell(2, 1));
		// right was never at (1, 1), so this removal changes nothing.
		grid.RemoveItemAt(right, Cell(1, 1));
		grid.RemoveItemAt(left, Cell(1, 1));
		Assert.Equal(0, fallen);
		// The monitor fires when the last of its cells that held something empties, not when one
		// of several does.
		grid.RemoveItemAt(right, Cell(2, 1));
		Assert.Equal(1, fallen);

		grid.AddItemAt(left, Cell(2, 1));
		// Filling and emptying a cell again later does not fire it a second time.
		grid.RemoveItemAt(left, Cell(2, 1));
		Assert.Equal(1, fallen);
		Assert.Equal(0, onGround);
	}

	[Fact]
	public void ABlockLosesLifeLessItsDefenseAndIsDestroyedOnce()
	{
		ModelBlock block = new ModelBlock();
		block.Init(10, "", 2, null);
		BlockProbe probe = Watch(block);

		// Damage is the attack less defense but at least 1: an attack of 5 takes life from 10 to
		// 7, and an attack of 1 still takes it to 6.
		block.GetAttack(5);
		block.GetAttack(1);
		// A freeze deals 3 - 2 = 1 damage, raised before the frozen event, which carries the
		// duration 2.
		block.Frozen(3, 2f);
		Assert.Equal(5, block.crtLife);
		// Life stops at 0 and the block is destroyed; after that, attacks, freezes and Collapse
		// raise nothing.
		block.GetAttack(100);
		block.GetAttack(100);
		block.Frozen(100, 1f);
		block.Collapse();

		Assert.Equal(0, block.crtLife);
		Assert.False(block.IsExist);
		Assert.Equal(new[] { "GetAttack 7", "GetAttack 6", "GetAttack 5", "BeFrozen 2", "GetAttack 0", "BeDestory" }, probe.events);
	}

	[Fact]
	public void ABuildingIsLostOnceWhetherItsCoreBreaksOrItFalls()
	{
		ModelRoom room = new ModelRoom();
		room.Init(GROUP, ROOM, 3, 0);
		BlockProbe wall = Watch(room.leftWall);
		List<int> spoils = new List<int>();
		Action<object[]> onSpoils = delegate(object[] objs) { spoils.Add((int)objs[0]); };
		NotifyManager.AddEventHandler(EventTypes.SpoilsChange, onSpoils);

		Assert.Equal(ModelGrid.PointToPos(3, 0), room.InitPos);
		// Breaking the core loses the building; the support losses after it add no second loss and
		// no further spoils.
		room.theCore.GetAttack(100);
		room.SupportPointsRuined();
		room.SupportPointsRuined();
		NotifyManager.RemoveEventHandler(EventTypes.SpoilsChange, onSpoils);

		Assert.Equal(new[] { ROOM + " " + BuildingTypes.RoomNormal }, _lost);
		Assert.Equal(new[] { 15 }, spoils);
		// Across the core break and both support losses, the left wall hears Collapse once and no
		// damage.
		Assert.Equal(new[] { "Collapse" }, wall.events);

		ModelRoom fallen = new ModelRoom();
		fallen.Init(GROUP, ROOM, 6, 0);
		// A building whose supports fail with its core intact is lost too.
		fallen.SupportPointsRuined();
		Assert.Equal(2, _lost.Count);
	}

	[Fact]
	public void TheBattleEndsOnceOnTheCoreTimeOutOrTheLastTroop()
	{
		_gameOver.Init();
		// Play is requested through NextState and lands after a frame.
		ManagerGameState.Instance.NextState = GameState.GS_Game_Play;
		Assert.Equal(GameState.GS_Game_Play, StateAfterFrame());

		// Between drops the field is empty too; that alone ends nothing, nor does an ordinary room.
		NotifyManager.RaiseEvent(EventTypes.AttackItemClear);
		NotifyManager.RaiseEvent(EventTypes.CoreDestory, ROOM, BuildingTypes.RoomNormal);
		Assert.Equal(GameState.GS_Game_Play, StateAfterFrame());
		// The castle still counts the ordinary room's loss by its id.
		Assert.Equal(1, ModelBattlefield.Instance.modelCastle.GetCastleDestoryCount(ROOM));

		NotifyManager.RaiseEvent(EventTypes.CoreDestory, "10000", BuildingTypes.RoomCore);
		NotifyManager.RaiseEvent(EventTypes.TimeOut);
		// A RoomCore loss and a time-out together end the battle.
		Assert.Equal(GameState.GS_Game_Over, StateAfterFrame());

		// Later triggers of the same battle change nothing.
		ManagerGameState.Instance.NextState = GameState.GS_Game_Play;
		StateAfterFrame();
		NotifyManager.RaiseEvent(EventTypes.TimeOut);
		// Once a battle has ended, the controller ignores further triggers until it is released
		// and initialised again.
		Assert.Equal(GameState.GS_Game_Play, StateAfterFrame());

		// The next battle: the troops run out, then the last one on the field dies.
		_gameOver.Release();
		// The battlefield is re-initialised before the controller, so the new battle starts with
		// its triggers armed again.
		ModelBattlefield.Instance.Init(MAP);
		_gameOver.Init();
		ModelMilitary military = ModelBattlefield.Instance.modelMilitary;
		military.CreateUnit(int.Parse(TROOP), Vector3.zero);
		NotifyManager.RaiseEvent(EventTypes.InventoryExhausted);
		// The inventory is gone but a troop is still on the field, so the battle goes on.
		Assert.Equal(GameState.GS_Game_Play, StateAfterFrame());
		ModelUnit defender = new ModelUnit();
		defender.Init(DEFENDER, Vector3.zero);
		military.UnitGetAttack(defender, 100);
		// A defender's death does not count toward the last troop.
		Assert.Equal(GameState.GS_Game_Play, StateAfterFrame());

		ModelUnit troop = new ModelUnit();
		troop.Init(TROOP, Vector3.zero);
		military.UnitGetAttack(troop, 100);
		// A unit of the troop group dying after the inventory ran out ends the battle.
		Assert.Equal(GameState.GS_Game_Over, StateAfterFrame());
	}
}
