/*
 * Shows a building placed from its model. Init binds the collapse event, moves the building to the
 * model's start position, and registers its support points with the battlefield grid. It also
 * creates a state machine and an empty state table. When the model raises Collapse, the building
 * spawns smoke, plays a sound and returns itself to the pool after the model's collapse delay.
 */
using System.Collections.Generic;
using UnityEngine;
using Core.MVC;
using Core.Asset;

public class ViewBuilding:View
{
	public Transform supportingPoints;
	public BuildingTypes _buildType;
	public int _buildId;

	protected StateMachine<ViewBuilding> _stateMachine;
	protected Dictionary<StateEnum,StateBase<ViewBuilding>> _stateArray;

	private GameObject collapseSmoke;

	public override void Init (Model model)
	{
		base.Init (model);

		BindEventHandler();
		transform.position = ((ModelBuilding)model).InitPos;
		AddMonitor();
		// Init state machine
		_stateMachine = new StateMachine<ViewBuilding>(this);
		_stateArray = new Dictionary<StateEnum, StateBase<ViewBuilding>>();

	}

	protected void AddMonitor()
	{
		List<Vector3> tempList = new List<Vector3>();
		// Iterating a Transform visits its direct children, so each child of supportingPoints adds
		// one world position.
		foreach(Transform point in supportingPoints)
		{
			tempList.Add(point.position);
		}
		ModelBattlefield.Instance.modelGrid.AddGridMonitor(tempList, ((ModelBuilding)_myModel).SupportPointsRuined);
	}

	protected void CollapseHandle(params object[] obj)
	{
		collapseSmoke = AssetPrefabFactory.Instance.GetAsset("Building/Prefab/CollapseSmoke");
		collapseSmoke.transform.position = this.transform.position;
		// Turning the pooled smoke off and on again re-runs its enable logic even when the pool
		// hands back an active object.
		collapseSmoke.SetActive(false);
		collapseSmoke.SetActive(true);

		AssetPrefabFactory.Instance.ReclaimAsset(((ModelBuilding)_myModel).prefabPath, gameObject, ((ModelBuilding)_myModel).collapseTime);
		ManagerSound.Instance.PlaySound("Sound/battle/building_destroyed_01", null);
		// The building and the smoke are reclaimed on separate timers: the building after
		// collapseTime, the smoke after one second.
		AssetPrefabFactory.Instance.ReclaimAsset("Building/Prefab/CollapseSmoke", collapseSmoke, 1.0f);
	}

	protected virtual void BindEventHandler()
	{
		BindModel(BuildingEvents.Collapse,CollapseHandle);
	}

	public BuildingTypes BuildType{
		get{return _buildType;}
		set{_buildType = value;}
	}

	public StateMachine<ViewBuilding> StateMgr{
		get{return _stateMachine;}
	}

	public StateBase<ViewBuilding> GetState(StateEnum state)
	{
		// Returns null for any state not in the table, which Init leaves empty; calling this
		// before Init throws because the table is still null.
		if(!_stateArray.ContainsKey(state))
		{
			return null;
		}
		return _stateArray[state];
	}
}
