/*
 * Melee attack that plays the animation without effect or sound and raises UnitBeAttacked 0.667 s
 * later.
 */
using System;
using Core.MVC;
using UnityEngine;
using System.Collections;
using Core.Asset;

public class GeBulinAttack : AttackState
{
	public override void Enter(ViewUnit t, StateParam param)
	{
		base.Enter(t, param);
	}
	
	protected override bool CheckTargetAvailable()
	{
		return _targetObj != null && _targetUnit.isAlive;
	}

	protected override void AttackTarget()
	{
		_lastAttackTime = Time.time;
		owner.PlayAnim(UnitAnimStates.attack, false);
		ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(0.667f,  DelayAttack);
	}

	public IEnumerator DelayAttack(object args)
	{
		// Random.Range with integers excludes the upper bound, so damage runs from _minDemage to
		// _maxDemage minus one.
		NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked, new object[] {_targetUnit.MyModel, UnityEngine.Random.Range(_minDemage, _maxDemage)});
		yield break;
	}
}
