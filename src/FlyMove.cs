/*
 * Picks the nearest object found in a sphere around the unit and aims at a point one attack range
 * above it. The unit then flies straight along the direction fixed at search time. Within one unit
 * of that point it enters the attack state.
 */
using System;
using Core.MVC;
using UnityEngine;

public class FlyMove : MoveState {

	Collider[] _colliders;

	private float _range;
	
	public override void Enter(ViewUnit t, StateParam param)
	{
		base.Enter (t, param);
		_range = (t.MyModel as ModelUnit).AttackRange;
		SearchTarget();
	}

	/// <summary>
	/// With an empty body, any call to this does nothing for flying units.
	/// </summary>
	protected override void FindDirection(ViewUnit unit)
	{
		
	}
	
	/// <summary>
	/// 查找第一个可攻击的目标
	/// </summary>
	private void SearchTarget()
	{
		_colliders = Physics.OverlapSphere(_findPoint.position, owner.MaxSearchDistance, _layer);
		if (_colliders.Length != 0) {
			// Distances are measured from each collider's parent to the unit; on a tie the earlier
			// collider is kept.
			Collider minCollider = System.Linq.Enumerable.Aggregate(_colliders, (crtMin, next) => {
				return Vector3.Distance(next.transform.parent.gameObject.transform.position, owner.transform.position) < Vector3.Distance(crtMin.transform.parent.gameObject.transform.position, owner.transform.position) ? next : crtMin;
			});
			_target = minCollider.gameObject.transform.parent.gameObject;
			_attackPos = _target.transform.position;
			_attackPos.y += _range;
			_moveDistance = _attackPos - _findPoint.position;
			_moveDistance.Normalize();
		}
	}
	
	public override void Excute(ViewUnit t, float deltaTime)
	{
		// With no target yet, the search runs again each frame.
		if (_target == null) {
			SearchTarget();
		}
		t.GetController.Move(_moveDistance * _moveSpeed * deltaTime);

		if (Vector3.Distance(_findPoint.position, _attackPos) <= 1) {
			t.StateMgr.SetTargets(new[] {_target});
			StateParam param = new StateParam();
			param.vecParam = _attackPos;
			t.StateMgr.ChangeState(t.GetState(StateEnum.State_Attack), param);
		}
	}
}
