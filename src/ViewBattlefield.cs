using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

/// <summary>
/// Puts the battle on the field: the castle's buildings and defenders when the battle scene starts,
/// then the player's troops, missiles and magic as the military model creates them. It keeps the
/// units and buildings for the battle-wide queries.
/// </summary>
public class ViewBattlefield : View
{
	// How far Flee pushes each unit.
	const float FLEE_DISTANCE = 3f;

	List<ViewUnit> _units = new List<ViewUnit>();
	List<ViewBuilding> _buildings = new List<ViewBuilding>();

	public override void Init(Model model)
	{
		ModelBattlefield battlefield = (ModelBattlefield)model;
		// The battlefield model itself raises nothing; the player's attack items come from its
		// military model, so that is the model this view binds to.
		base.Init(battlefield.modelMilitary);
		BindModel(MilitaryEvents.CreateUnit, CreateUnitHandle);
		BindModel(MilitaryEvents.CreateMissile, CreateMissileHandle);
		BindModel(MilitaryEvents.CreateMagic, CreateMagicHandle);

		ModelCastle castle = battlefield.modelCastle;
		foreach (ModelRoom room in castle.modelRoomList)
		{
			CreateBuilding(room);
		}
		foreach (ModelDefense defense in castle.modelDefenseList)
		{
			CreateBuilding(defense);
		}
		foreach (ModelUnit unit in castle.modelMilitoryList)
		{
			CreateUnit(unit, Layers.DefensMilitary);
		}
	}

	void CreateBuilding(ModelBuilding building)
	{
		ViewBuilding view = AssetPrefabFactory.Instance.GetAsset(building.prefabPath).GetComponent<ViewBuilding>();
		view.Init(building);
		_buildings.Add(view);
	}

	void CreateUnit(ModelUnit unit, Layers layer)
	{
		GameObject go = AssetPrefabFactory.Instance.GetAsset(unit.PrefabPath);
		// Set before Init, whose first state reads it; searches tell the two sides apart by it.
		go.layer = LayerMask.NameToLayer(layer.ToString());
		// Kept under the battlefield: searches that take a collider's parent as the target (FlyMove)
		// need one on every unit.
		go.transform.parent = transform;
		ViewUnit view = go.GetComponent<ViewUnit>();
		view.Init(unit);
		// A unit back from the pool is already listed.
		if (!_units.Contains(view))
		{
			_units.Add(view);
		}
	}

	void CreateUnitHandle(object[] objs)
	{
		CreateUnit((ModelUnit)objs[0], Layers.Military);
	}

	void CreateMissileHandle(object[] objs)
	{
		ModelMissile missile = (ModelMissile)objs[0];
		AssetPrefabFactory.Instance.GetAsset(missile.PrefabPath).GetComponent<ViewMissile>().Init(missile);
	}

	void CreateMagicHandle(object[] objs)
	{
		ModelMagic magic = (ModelMagic)objs[0];
		AssetPrefabFactory.Instance.GetAsset(magic.PrefabPath).GetComponent<ViewMagic>().Init(magic);
	}

	/// <summary>
	/// Every living unit stops and plays its end animation.
	/// </summary>
	public void GameOver()
	{
		foreach (ViewUnit unit in _units)
		{
			if (unit.isAlive)
			{
				unit.StateMgr.ChangeState(unit.GetState(StateEnum.State_GameOver));
			}
		}
	}

	public int GetMilitaryLifeCount(string unitId)
	{
		int count = 0;
		foreach (ViewUnit unit in _units)
		{
			if (unit.isAlive && ((ModelUnit)unit.MyModel).UnitID == unitId)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Every living unit is pushed away from pos, through its repel state where it has one.
	/// </summary>
	public void Flee(Vector3 pos)
	{
		foreach (ViewUnit unit in _units)
		{
			if (unit.isAlive)
			{
				StateParam param = new StateParam();
				param.vecParam = unit.transform.position.x < pos.x ? Vector3.left : Vector3.right;
				param.param = FLEE_DISTANCE;
				unit.StateMgr.ChangeState(unit.GetState(StateEnum.State_Repel), param);
			}
		}
	}

	/// <summary>
	/// Where the castle's building with that id stands, or zero when there is none.
	/// </summary>
	public Vector3 GetCastlePos(string id)
	{
		foreach (ViewBuilding building in _buildings)
		{
			if (((ModelBuilding)building.MyModel).BuildingId == id)
			{
				return building.transform.position;
			}
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Debug aid: marks every occupied grid cell with a diagonal, each frame for the given seconds.
	/// </summary>
	public void ShowNonemptyGridAround(float time)
	{
		StartCoroutine(DrawNonemptyGrid(time));
	}

	IEnumerator DrawNonemptyGrid(float time)
	{
		Vector3 half = new Vector3(ModelGrid.GRID_SIZE * 0.5f, ModelGrid.GRID_SIZE * 0.5f, 0);
		Vector3 centre = ModelGrid.PointToPos(ModelGrid.WIDTH / 2, ModelGrid.HEIGHT / 2);
		float endTime = Time.time + time;
		while (Time.time < endTime)
		{
			foreach (SingleGridInfo grid in ModelBattlefield.Instance.modelGrid.GetNonemptyGrid(centre, ModelGrid.WIDTH, ModelGrid.HEIGHT))
			{
				Debug.DrawLine(grid.Pos - half, grid.Pos + half);
			}
			yield return null;
		}
	}
}
