/*
 * Attack state that waits 1.5 on the timer after the attack starts. It then raises a punch event
 * at the attack point for a block target, or a plain unit attack for a unit target.
 */
using UnityEngine;
using System.Collections;
using Core.MVC;

public class PunchAttackState : AttackState
{
    public PunchAttackState()
        : base()
    {
    }

    protected override void AttackTarget()
    {
        base.AttackTarget();
        ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(1.5f, DelayAttack);
    }

    protected override bool CheckTargetAvailable()
    {
        // Reach is attack range plus 0.5, measured from the stored attack point to the owner, as
        // in MeleeAttack.
        return _targetObj != null && ((_targetBlock && _targetBlock.isAlive) || (_targetUnit && _targetUnit.isAlive))
            && Vector3.Distance(_attackPos, owner.transform.position) <= _distance + 0.5f;
    }

    public IEnumerator DelayAttack(object args)
    {
        if (_targetBlock)
        {
            // Block targets receive the attack position instead of a model in the event data.
            NotifyManager.RaiseEvent(EventTypes.UnitPunchAttack, new object[] { _attackPos, Random.Range(_minDemage, _maxDemage) });
        }
		else if (_targetUnit)
		{
            NotifyManager.RaiseEvent(EventTypes.UnitAttackUnit, new object[] { _targetUnit.MyModel, Random.Range(_minDemage, _maxDemage) });
		}
	
        yield break;
    }
}
