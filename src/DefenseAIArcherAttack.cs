/*
 * Attack behaviour for an archer tower. Each frame it turns the ballista and the turret toward the
 * target, and reports ready once the ballista is within 10 degrees of its aim. When ready, it
 * fires a pooled bullet from the attack point at the target. The base loop decides when to aim and
 * fire, and ends the attack when the target is gone, dead or out of range.
 */
using UnityEngine;
using Core.Asset;

public class DefenseAIArcherAttack : DefenseAIAttack {

    public Transform turret;
    public Transform ballista;

    Vector3     ballistaAim;
    Vector3     turretAim;
    
    Quaternion ballistaQuaternion;
    Quaternion turretQuaternion;

    /// <summary>
    /// Turning rate of the ballista in degrees per second; the turret turns at twice this rate.
    /// </summary>
    float speed = 180f;

    protected override bool AimTarget()
    {
        //瞄准方向并调整
        ballistaAim = _tsfTarget.position - ballista.position;
        ballistaAim.z = ballista.position.z - 1;
        ballistaQuaternion = Quaternion.LookRotation(ballistaAim);

        turretAim = _tsfTarget.position - turret.position;
        // Zeroing y keeps the turret turning only about the vertical axis.
        turretAim.y = 0;
        turretQuaternion = Quaternion.LookRotation(turretAim);

        ballista.rotation = Quaternion.RotateTowards(ballista.rotation, ballistaQuaternion, speed * Time.deltaTime);
        turret.rotation = Quaternion.RotateTowards(turret.rotation, turretQuaternion, speed * 2 * Time.deltaTime);

        //判断是否可以发射
        if (Quaternion.Angle(ballista.rotation, ballistaQuaternion) < 10)
        {
            return true;
        }

        return false;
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
