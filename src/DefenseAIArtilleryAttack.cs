/*
 * Artillery attack that fires with no aiming or target check, launching a pooled fire bullet
 * toward a point one radius to the side. JobFinished is empty, so calling it neither disables this
 * component nor runs the finish callback.
 */
using UnityEngine;
using Core.Asset;

public class DefenseAIArtilleryAttack : DefenseAITargetsAttack 
{
    protected override bool AimTarget()
    {
        return true;
    }

    protected override void AttackTarget()
    {
        GameObject go = AssetPrefabFactory.Instance.GetInvisibleAsset(_modelBullet.PrefabPath);
        ViewFireBullet bullet = go.GetComponent<ViewFireBullet>();
        bullet.Init(_modelBullet);
        bullet.transform.position = _attackPoint.position;
        Vector3 tsf = _attackPoint.position;
        // A positive side value lands right, zero or negative lands left; e.g. attack point x=4
        // and radius 6 give x=10 or x=-2.
        if (_leftOrRight > 0)
        {
            tsf.x += _radius;
        }
        else
        {
            tsf.x -= _radius;
        }
        bullet.SetTarget(_leftOrRight, tsf, _radius, _height);
        go.SetActive(true);
    }

    protected override bool CheckTargetAvailable()
    {
        return true;
    }


    protected override void JobFinished()
    {

    }
}
