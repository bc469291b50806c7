/*
 * Attack state that fires a bullet from the unit's attack point. Enter stores the point and the
 * bullet model and starts the first attack at once. The timer later calls DelayFire, which spawns
 * and aims a bullet only if the target is still valid.
 */
using UnityEngine;
using System.Collections;
using Core.Asset;

public class RangeAttackState : AttackState
{
    private Transform _attackPoint;
    private ModelBullet _modelBullet;

    public RangeAttackState()
        : base()
    {
    }

    public override void Enter(ViewUnit t, StateParam param)
    {
        base.Enter(t, param);
        _attackPoint = t.attackPos;
        _modelBullet = ((ModelUnit)t.MyModel).modelBullet;

        AttackTarget();
    }

    protected override bool CheckTargetAvailable()
    {
        // Range is measured from the attack point and allows attack range plus 1.
        return _targetObj != null && ((_targetBlock && _targetBlock.isAlive) || (_targetUnit && _targetUnit.isAlive)) && Vector3.Distance(_attackPos, _attackPoint.position) <= _distance + 1f;
    }
 
    protected override void AttackTarget()
    {
        base.AttackTarget();
        // Units tagged IcePenguin wait 0.8 before firing; all others wait 0.4.
        if (owner.gameObject.tag.Equals("IcePenguin"))
        {
            ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(0.8f, DelayFire);
        }
        else ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(0.4f, DelayFire);
    }

    public IEnumerator DelayFire(object args)
    {
        // The target is checked again at fire time because it may have died during the delay.
        if (!CheckTargetAvailable())
            yield break;
        GameObject objBullet = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(_modelBullet.PrefabPath);
        // The bullet is set up while inactive and activated only after its init, position and
        // target are all set.
        objBullet.SetActive(false);
        ViewUnitBullet viewBullet = objBullet.GetComponent<ViewUnitBullet>();
        viewBullet.Init(_modelBullet);
        viewBullet.transform.position = _attackPoint.position;
        viewBullet.SetTarget(_targetObj.transform, _attackPos);
        objBullet.SetActive(true);
        yield break;
    }
}
