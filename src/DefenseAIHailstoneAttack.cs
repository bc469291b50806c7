/*
 * Swings a ballista toward the target and fires a hailstone bullet. The bullet is fetched inactive
 * and shown only after it is placed and given its target. The availability check flips on each
 * call, so only every other check allows a shot.
 */
using UnityEngine;
using Core.Asset;

public class DefenseAIHailstoneAttack : DefenseAIAttack
{
    Vector3 ballistaAim;
    Quaternion ballistaQuaternion;
    float speed = 180;
    public Transform ballista;
    bool _Attack;

    protected override bool AimTarget()
    {
        ballistaAim = _tsfTarget.position - ballista.position;
        // The z component becomes an absolute value, the ballista's own z minus 1, rather than an
        // offset to the target.
        ballistaAim.z = ballista.position.z - 1.0f;
        ballistaQuaternion = Quaternion.LookRotation(ballistaAim);

        ballista.rotation = Quaternion.RotateTowards(ballista.rotation, ballistaQuaternion, speed * Time.deltaTime);

        // Aiming tolerance here is 10 degrees.
        if (Quaternion.Angle(ballista.rotation, ballistaQuaternion) < 10)
        {
            return true;
        }
        return false;
    }
    
    protected override void AttackTarget()
    {
        // Position and target are set before SetActive(true), so the bullet first appears at the
        // attack point.
        GameObject obj =
                        ToolSingleton<AssetPrefabFactory>.Instance.GetInvisibleAsset(_modelBullet.PrefabPath);
        var bullet = obj.GetComponent<ViewHailstoneBullet>();
        bullet.Init(_modelBullet);
        bullet.transform.position = _attackPoint.position;
        bullet.SetTarget(_objTarget);
        obj.SetActive(true);
    }

    protected override bool CheckTargetAvailable()
    {
        // Toggles and returns the new value, giving true, false, true…, starting with true.
        return (_Attack = !_Attack);
    }
}
