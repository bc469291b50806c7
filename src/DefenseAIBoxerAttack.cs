/*
 * Boxer tower attack that turns the ballista, the axis and the turret toward the target, and is
 * ready once the ballista is within 10 degrees. A shot is skipped when a horizontal ray toward the
 * target hits something on the masked layers within the target distance. Otherwise a pooled boxer
 * bullet is launched with the radius. CheckTargetAvailable flips its result on each call, so ready
 * checks alternate between firing and ending the attack.
 */
using UnityEngine;
using Core.Asset;

public class DefenseAIBoxerAttack : DefenseAIAttack {

    public Transform turret;
    public Transform axis;
    public Transform ballista;

    public Transform basePos;

    Vector3     ballistaAim;
    Vector3     axisAim;
    Vector3     turretAim;
    
    Quaternion ballistaQuaternion;
    Quaternion axisQuaternion;
    Quaternion turretQuaternion;

    /// <summary>
    /// Degrees per second for the ballista and the axis; the turret turns at double this rate.
    /// </summary>
    float speed = 180f;

    protected override bool AimTarget()
    {

        //瞄准方向并调整
        ballistaAim = _tsfTarget.position - ballista.position;
        ballistaAim.z = ballista.position.z - 1;
        ballistaQuaternion = Quaternion.LookRotation(ballistaAim);

        axisAim = _tsfTarget.position - axis.position;
        axisAim.z = axis.position.z - 1;
        axisQuaternion = Quaternion.LookRotation(axisAim);

        turretAim = _tsfTarget.position - turret.position;
        turretAim.y = 0;
        turretQuaternion = Quaternion.LookRotation(turretAim);

        ballista.rotation = Quaternion.RotateTowards(ballista.rotation, ballistaQuaternion, speed * Time.deltaTime);
        axis.rotation = Quaternion.RotateTowards(axis.rotation, axisQuaternion, speed * Time.deltaTime);
        turret.rotation = Quaternion.RotateTowards(turret.rotation, turretQuaternion, speed * 2 * Time.deltaTime);

        //判断是否可以发射
        if (Quaternion.Angle(ballista.rotation, ballistaQuaternion) < 10)
        {
            return true;
        }

        return false;
    }

bool _Attack;

    protected override void AttackTarget()
    {
        // Only the x offset survives, so the ray runs straight left or right; e.g. an offset of
        // (3, 2, 1) normalises to (1, 0, 0).
        Vector3 v = _objTarget.transform.position - _attackPoint.position;
        v.y = 0;
        v.z = 0;
        v.Normalize();

        RaycastHit hit;
        if (Physics.Raycast(_attackPoint.position, v, out hit, Vector3.Distance(_objTarget.transform.position, _attackPoint.position), 196608))
        {
            return;
        }

        GameObject go = AssetPrefabFactory.Instance.GetInvisibleAsset(_modelBullet.PrefabPath);
        ViewBoxerBullet bullet = go.GetComponent<ViewBoxerBullet>();
        bullet.Init(_modelBullet);
        bullet.transform.position = _attackPoint.position;
        bullet.SetTarget(_objTarget, _radius);
        go.SetActive(true);
    }

    protected override bool CheckTargetAvailable()
    {
        return _Attack = !_Attack;
    }
}
