/*
 * Attack state that deals damage once per attack after a 0.5 timer delay. The damage goes to the
 * target block if one is set, otherwise to the target unit, as long as it is alive and within
 * reach.
 */
using UnityEngine;
using System.Collections;
using Core.MVC;

public class MeleeAttack : AttackState
{
    public MeleeAttack()
        : base()
    {
    }

    protected override void AttackTarget()
    {
        base.AttackTarget();
        ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(0.5f, DelayAttack);
    }

    protected override bool CheckTargetAvailable()
    {
        // Reach is attack range plus 0.5, measured between the stored attack point and the owner's
        // position.
        return _targetObj != null && ((_targetBlock && _targetBlock.isAlive) || (_targetUnit && _targetUnit.isAlive)) && Vector3.Distance(_attackPos, owner.transform.position) <= _distance + 0.5f;
    }

    public IEnumerator DelayAttack(object args)
    {
        if (_targetBlock)
        {
            NotifyManager.RaiseEvent(EventTypes.UnitAttack, new object[] { _targetBlock.MyModel , Random.Range(_minDemage, _maxDemage)});
        }
        else if (_targetUnit)
        {
            NotifyManager.RaiseEvent(EventTypes.UnitAttackUnit, new object[] { _targetUnit.MyModel, Random.Range(_minDemage, _maxDemage) });
        }
        yield break;
    }
}
