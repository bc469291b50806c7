/*
 * Turns a cannon's gun and turret toward the current target and fires a bullet from the attack
 * point. It allows a shot only when the target is alive, in range and inside a shallow slope.
 * AimTarget rotates the barrel in full 3D and the turret only around the vertical axis, and
 * reports true once the barrel is close enough. AttackTarget spawns the bullet and plays the shot
 * sound. CheckTargetAvailable applies the range and slope limits.
 */
using UnityEngine;
using Core.Asset;

public class DefenseAICannonAttack : DefenseAIAttack
{
    Vector3 gunAim;
    Vector3 turretAim;
    Quaternion gunQuaternion;
    Quaternion turretQuaternion;
    /// <summary>
    /// Turn rate in degrees per second: the barrel turns at 180°/s and the turret at twice that,
    /// 360°/s.
    /// </summary>
    float speed = 180;

    public Transform mainGun;
    public Transform turret;

    protected override bool AimTarget()
    {
        gunAim = _tsfTarget.position - mainGun.position;
        gunQuaternion = Quaternion.LookRotation(gunAim);

        turretAim = _tsfTarget.position - turret.position;
        // Zeroing y keeps the turret level, so a target 3 units above still yields a purely
        // horizontal yaw.
        turretAim.y = 0f;
        turretQuaternion = Quaternion.LookRotation(turretAim);

        mainGun.rotation = Quaternion.RotateTowards(mainGun.rotation, gunQuaternion, speed * Time.deltaTime);
        turret.rotation = Quaternion.RotateTowards(turret.rotation, turretQuaternion, speed * 2 * Time.deltaTime);

        // Counts as aimed within 5 degrees of the barrel goal; otherwise the rotation carries on
        // next frame.
        if (Quaternion.Angle(mainGun.rotation, gunQuaternion) < 5)
        {
            return true;
        }
        return false;
    }

    protected override void AttackTarget()
    {
        GameObject obj = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(_modelBullet.PrefabPath);

        var bullet = obj.GetComponent<ViewDefenseBullet>();
        bullet.Init(_modelBullet);
        bullet.transform.position = _attackPoint.position;
        bullet.SetTarget(_objTarget);

        ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/military/cat_shooting_01", null);
    }

    protected override bool CheckTargetAvailable()
    {
        // Slope limit |dy|/|dx| ≤ 0.47 (about 25°): dy=2, dx=5 gives 0.4 and passes. With dx=0 the
        // ratio is infinite, or NaN if dy is also 0, and fails either way.
        var withinSlope = Mathf.Abs(_targetPos.y - _attackPoint.position.y) /
                       Mathf.Abs(_targetPos.x - _attackPoint.position.x) <= 0.47f;
        // The null test short-circuits before GetComponent is reached.
        return _objTarget != null && _objTarget.GetComponent<ViewUnit>().isAlive
        && Vector3.Distance(_targetPos, _attackPoint.position) < _radius && withinSlope;
    }
}
