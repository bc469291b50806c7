/*
 * Ranged attack that fires a pooled bullet, built from the unit's bullet model, one second after
 * each attack animation starts.
 */
using Core.MVC;
using UnityEngine;
using System.Collections;
using Core.Asset;
using System.Collections.Generic;

public class FlyAttack : AttackState
{
	private ModelBullet _modelBullet;
	public override void Enter(ViewUnit t, StateParam param)
	{
		base.Enter(t, param);
		_modelBullet = (t.MyModel as ModelUnit).modelBullet;
		
	}
	
	protected override bool CheckTargetAvailable()
	{
		bool targetAlive = _targetObj != null && ((_targetBlock && _targetBlock.isAlive) || (_targetUnit && _targetUnit.isAlive));
		// The 0.5 margin means that with range 3 the attack point may be up to 3.5 away.
		bool inRange = Vector3.Distance(_attackPos, owner.transform.position) <= _distance + 0.5f;
		return targetAlive && inRange;
	}
	
	protected override void AttackTarget()
	{
		base.AttackTarget();
		// The bullet leaves 1 s after the animation starts, if the target is still there then.
		ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(1.0f, DelayFire);
	}
	
	public IEnumerator DelayFire(object args)
	{
		// The target is checked again because it may have died or left range during the delay.
		if (!CheckTargetAvailable())
			yield break;
		GameObject objBullet = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(_modelBullet.PrefabPath);
		// The bullet stays inactive while it is set up and placed at the unit's attack point, then
		// is switched on.
		objBullet.SetActive(false);
		ViewUnitBullet viewBullet = objBullet.GetComponent<ViewUnitBullet>();
		viewBullet.Init(_modelBullet);
		viewBullet.transform.position = owner.attackPos.position;
		viewBullet.SetTarget(_targetObj.transform, _targetObj.transform.position);
		objBullet.SetActive(true);
		yield break;
	}
}
