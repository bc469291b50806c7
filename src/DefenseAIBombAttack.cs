/*
 * Bomb attack that strikes every gathered target at once. Each unit gets this object as its target
 * and is switched to its repel state with the radius as parameter. It is then reported as attacked
 * with the bullet damage. Afterwards the list is emptied and the bomb sound plays.
 */
using Core.Asset;
using Core.MVC;
using UnityEngine;

public class DefenseAIBombAttack : DefenseAITargetsAttack
{
    protected override bool AimTarget()
    {
        return true;
    }

    protected override void AttackTarget()
    {
        for (int i = 0; i < _objTargets.Count; i ++)
        {
            ViewUnit unit = _objTargets[i].GetComponent<ViewUnit>();
            unit.StateMgr.SetTargets(new GameObject[] { this.gameObject } );
            StateParam param = new StateParam();
            param.param = _radius;
            unit.StateMgr.ChangeState(unit.GetState(StateEnum.State_Repel), param);
            NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked, unit.MyModel, _modelBullet.damage);
        }
        _objTargets.Clear();
        ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/apple_bomb", null);
    }

    protected override bool CheckTargetAvailable()
    {
        return true;
    }


    protected override void JobFinished()
    {
        base.JobFinished();
    }
}
