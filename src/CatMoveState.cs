/*
 * Walks the unit along its facing direction and picks what to attack from three raycasts ahead:
 * one on a combined mask, one on layer 16 and one on layer 17, weighed against each other by
 * distance. Once the unit is within attack range of the chosen point, it stores the target in the
 * state machine and enters the attack state with that point. When it is not grounded, it enters
 * the fall state.
 */
using Core.MVC;
using UnityEngine;

public class CatMoveState : MoveState {
	
	public override void Enter(ViewUnit t, StateParam param)
	{
		base.Enter(t, param);
		SearchTarget();
	}
	
	/// <summary>
	/// 优先搜索前方有木箱的
	/// </summary>
	private void SearchTarget()
	{
		float wallDis = 0f;
		float unitDis = 0f;
		float gateDis = 0f;
		_target = null;
		_attackPos = Vector3.zero;
		if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out _hit, owner.MaxSearchDistance, (1 << 11) | (1 << 14) | (1 << 15))) {
			unitDis = Vector3.Distance(_hit.point, _findPoint.position);
		}
		// A hit object without a ViewUnit has its parent taken as the target.
		if (unitDis != 0) {
			if (_hit.transform.gameObject.GetComponent<ViewUnit>()) {
				_target = _hit.transform.gameObject;
			} else {
				_target = _hit.transform.parent.gameObject;
			}
			_attackPos = _hit.point;
		}
		if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out _hit, owner.MaxSearchDistance, 1 << 16)) {
			wallDis = Vector3.Distance(_hit.point, _findPoint.position);
		}
		if (wallDis != 0) {
			// The wall takes over when nothing was hit first, or when the first hit lies more than
			// the attack range beyond a point MinWallDistance short of the wall. With unitDis 10,
			// wallDis 6, MinWallDistance 1 and range 2, 10 − 5 = 5 exceeds 2, so the wall wins.
			if (unitDis - (wallDis - owner.MinWallDistance) > _distance || unitDis <= 0) {
				_target = _hit.transform.parent.gameObject;	
				_attackPos = _hit.point;
			}
		}
		
		// This cast reaches a fixed 200 units, not MaxSearchDistance.
		if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out _hit, 200, 1 << 17)) {
			gateDis = Vector3.Distance(_hit.point, _findPoint.position);
		}
		
		if (gateDis > 0) {
			// A target already chosen and nearer than the layer-17 hit is kept. Otherwise that hit
			// is taken, unless a layer-16 hit lies in front of it.
			if (_target != null && gateDis > Vector3.Distance(_attackPos, _findPoint.position)) {
				return;
			} else {
				_target = _hit.transform.parent.gameObject;
				_attackPos = _hit.point; 
				
				if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out _hit, gateDis, 1 << 16)) {
					_target = _hit.transform.parent.gameObject;
					_attackPos = _hit.point;	
				}
			}
		}
		
		// Distances stay zero when nothing was hit, and the target then stays cleared.
		if (unitDis < 0.00001f && wallDis < 0.00001f && gateDis < 0.00001f) {
			_target = null;
		}
	}

	public override void Excute(ViewUnit t, float deltaTime)
	{
		if (!t.GetController.isGrounded) {
			t.StateMgr.ChangeState(t.GetState(StateEnum.State_Fall));
			return;
		}
		// A missing target, or one that has been deactivated, triggers a fresh search.
		if (_target == null || !_target.activeSelf) {
			SearchTarget();
		}
		if (_target != null && Vector3.Distance(t.transform.position, _attackPos) <= _distance) {
			t.StateMgr.SetTargets(new [] {_target});
			StateParam param = new StateParam();
			param.vecParam = _attackPos;
			t.StateMgr.ChangeState(t.GetState(StateEnum.State_Attack), param);
			return;
		}
		
		_moveDistance = Vector3.zero;
		_moveDistance.x = (int)_direction * _moveSpeed * Time.deltaTime;
		t.GetController.Move(_moveDistance);
	}
}
