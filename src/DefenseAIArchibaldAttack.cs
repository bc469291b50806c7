/*
 * Archibald attack without turning: aiming always succeeds, so each interval fires a pooled bullet
 * from the attack point at the target until the target is null, dead or its tracked position
 * leaves the radius.
 */
using UnityEngine;
using Core.Asset;

public class DefenseAIArchibaldAttack : DefenseAIAttack {

    protected override bool AimTarget()
    {
        return true;
    }

    protected override void AttackTarget()
    {
        GameObject go = AssetPrefabFactory.Instance.GetInvisibleAsset(_modelBullet.PrefabPath);
        ViewDefenseBullet bullet = go.GetComponent<ViewDefenseBullet>();
        bullet.Init(_modelBullet);
        bullet.transform.position = _attackPoint.position;
        bullet.SetTarget(_objTarget);
        go.SetActive(true);
    }

    protected override bool CheckTargetAvailable()
    {
        return _objTarget != null && _objTarget.GetComponent<ViewUnit>().isAlive && Vector3.Distance(_targetPos, _attackPoint.position) < _radius;
    }
}
