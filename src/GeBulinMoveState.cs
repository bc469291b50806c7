/*
 * Patrol state. The unit walks between bounds measured at construction. It turns toward a layer-10
 * object seen behind it, unless a layer 14, 16 or 17 hit lies between. It enters the attack state
 * once a layer-10 object is within attack range ahead. A layer 14, 16 or 17 hit within 2 units
 * ahead turns it round, and it falls when not grounded.
 */
using System;
using Core.MVC;
using UnityEngine;
using Random = UnityEngine.Random;

public class GeBulinMoveState : MoveState {

	Vector3 _startPos;

	private bool _hasTarget;
	
	private float _rightDis = 5;
	private float _leftDis = 5;

	
	public GeBulinMoveState(ViewUnit unit)
	{
		RaycastHit hit;

		// Each bound is the distance from the attack point to the first layer-16 hit within 10
		// units, or 5 when the cast misses.
		if (Physics.Raycast(unit.attackPos.position, Vector3.right, out hit, 10f, 1 << 16)) {
			_rightDis = Vector3.Distance(unit.attackPos.position, hit.point);
		}

		if (Physics.Raycast(unit.attackPos.position, Vector3.left, out hit, 10f, 1 << 16)) {
			_leftDis = Vector3.Distance(unit.attackPos.position, hit.point);
		}

		_startPos = unit.attackPos.position;
	}
	
	public override void Enter (ViewUnit t, StateParam param)
	{
		// Enter sets every field itself instead of calling base.Enter, and always starts facing
		// right.
		_findPoint = t.attackPos;
		_layer = 1 << 10;
		
		_moveSpeed = (t.MyModel as ModelUnit).MoveSpeed;
		_distance = (t.MyModel as ModelUnit).AttackRange;

		_hasTarget = false;
		
		_direction = UnitDirection.Right;
		t.myAnimation.transform.eulerAngles = _direction == UnitDirection.Left ? t.RotateLeft : t.RotateRight;
		t.PlayAnim(UnitAnimStates.move, true);
	}
	
	private void SearchTarget()
	{
		// Only the side the unit is not facing is searched, and only while no target is being
		// followed.
		if (!_hasTarget && _direction != UnitDirection.Right && Physics.Raycast(_findPoint.position, Vector3.right, out _hit, owner.MaxSearchDistance, _layer)) {
			//减速带
			if(Physics.Raycast(_findPoint.position, Vector3.right, out _hit, Vector3.Distance(_hit.point, _findPoint.position), (1 << 14) | (1 << 16) | (1 << 17))){
				return;
			}
			_hasTarget = true;
			_direction = UnitDirection.Right;
			owner.myAnimation.transform.eulerAngles = _direction == UnitDirection.Left ? owner.RotateLeft : owner.RotateRight;
		}
		if (!_hasTarget && _direction != UnitDirection.Left && Physics.Raycast(_findPoint.position, Vector3.left, out _hit, owner.MaxSearchDistance, _layer)) {
			//减速带
			if(Physics.Raycast(_findPoint.position, Vector3.left, out _hit, Vector3.Distance(_hit.point, _findPoint.position), (1 << 14) | (1 << 16) | (1 << 17))){
				return;
			}
			_hasTarget = true;
			_direction = UnitDirection.Left;
			owner.myAnimation.transform.eulerAngles = _direction == UnitDirection.Left ? owner.RotateLeft : owner.RotateRight;
		}
	}

	public override void Excute(ViewUnit t, float deltaTime)
	{
		if (!t.GetController.isGrounded) {
			t.StateMgr.ChangeState(t.GetState(StateEnum.State_Fall));
			return;
		}
		if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction , out _hit, _distance, _layer)) {
			_target = _hit.transform.gameObject;
			_attackPos = _hit.point;
			_hasTarget = false;
			t.StateMgr.SetTargets(new [] {_target});
			StateParam param = new StateParam();
			param.vecParam = _attackPos;
			t.StateMgr.ChangeState(t.GetState(StateEnum.State_Attack), param);
			return;
		}
		SearchTarget();
		if(Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out _hit, 2, (1 << 14) | (1 << 16) | (1 << 17))){
			_direction = (UnitDirection) ((int) _direction * (-1)); 
			owner.myAnimation.transform.eulerAngles = _direction == UnitDirection.Left ? owner.RotateLeft : owner.RotateRight;
		} else if (!_hasTarget) {
			if (_direction == UnitDirection.Left) {
				if (_startPos.x - _findPoint.position.x > _leftDis) {
					_direction = UnitDirection.Right;
				}
			}
			else if (_direction == UnitDirection.Right) {
				if (_findPoint.position.x - _startPos.x > _rightDis) {
					_direction = UnitDirection.Left;
				}
			}
			owner.myAnimation.transform.eulerAngles = _direction == UnitDirection.Left ? owner.RotateLeft : owner.RotateRight;
		}
		
		_moveDistance = Vector3.zero;
		_moveDistance.x = (int)_direction * _moveSpeed * Time.deltaTime;
		t.GetController.Move(_moveDistance);
	}
}
