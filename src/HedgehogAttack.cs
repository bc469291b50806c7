/*
 * Attack state that can hit two targets at once: the front one in slot 0 and an optional second
 * one in slot 1, both read from the state manager on entry. CheckTargetAvailable decides whether
 * the attack may go on. AttackTarget schedules DelayAttack, which raises one damage event for each
 * non-null target, choosing a block event or a unit event.
 */
using UnityEngine;
using System.Collections;
using Core.MVC;

public class HedgehogAttack : AttackState
{
    private bool _upTarget;
    private GameObject[] _targetsObj = new GameObject[2];

    public HedgehogAttack()
        : base()
    {
    }

    public override void Enter(ViewUnit t, StateParam param)
    {
        base.Enter(t, param);
        _targetsObj[0] = t.StateMgr.GetTarget(0);
        _targetsObj[1] = t.StateMgr.GetTarget(1);
        _upTarget = _targetsObj[1] != null;
    }

    protected override bool CheckTargetAvailable()
    {
        // A dead block in slot 1 ends the attack outright, even if slot 0 is still alive.
        if (_upTarget && _targetsObj[1].GetComponent<ViewBlock>() && !_targetsObj[1].GetComponent<ViewBlock>().isAlive)
        {
            return false;
        }
        bool available = false;
        for (int i = 0; i < _targetsObj.Length; ++i)
        {
            // Once one target is found alive, the rest are skipped, so a single live target is
            // enough.
            if (_targetsObj[i] == null || available) continue;
            if (_targetsObj[i].GetComponent<ViewBlock>())
            {
                available = _targetsObj[i].GetComponent<ViewBlock>().isAlive;
            }
            else if(_targetsObj[i].GetComponent<ViewUnit>())
            {
                available = _targetsObj[i].GetComponent<ViewUnit>().isAlive;
                // A live unit farther away than attack range plus 1 stops the loop and makes the
                // whole check fail.
                if (available && Vector3.Distance(_targetsObj[i].transform.position, owner.transform.position) > _distance + 1)
                {
                    available = false;
                    break;
                }
            }
        }
        return available;
    }

    protected override void AttackTarget()
    {
        base.AttackTarget();
        // Damage lands through the timer callback after a 0.8 delay rather than at once.
        ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(0.8f, DelayAttack);
    }

    public IEnumerator DelayAttack(object args)
    {
        for (int i = 0; i < _targetsObj.Length; ++i)
        {
            if (_targetsObj[i] == null) continue;
            if (_targetsObj[i].GetComponent<ViewBlock>())
            {
                NotifyManager.RaiseEvent(EventTypes.UnitAttack, new object[] { _targetsObj[i].GetComponent<ViewBlock>().MyModel, Random.Range(_minDemage, _maxDemage) });
            }
            else if (_targetsObj[i].GetComponent<ViewUnit>())
            {
                NotifyManager.RaiseEvent(EventTypes.UnitAttackUnit, new object[] { _targetsObj[i].GetComponent<ViewUnit>().MyModel, Random.Range(_minDemage, _maxDemage) });
            }
        }
        yield break;
    }
}
