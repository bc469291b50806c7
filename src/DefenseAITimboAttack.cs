/*
 * Fires a timbo bullet toward a point one full radius to the left or right of the attack point,
 * independent of any target. Aiming and the availability check always pass, so only the interval
 * limits shots.
 */
using UnityEngine;
using Core.Asset;

public class DefenseAITimboAttack : DefenseAITargetsAttack
{
    protected override bool AimTarget()
    {
        return true;
    }

    protected override void AttackTarget()
    { 
		GameObject obj =
			ToolSingleton<AssetPrefabFactory>.Instance.GetInvisibleAsset(_modelBullet.PrefabPath);
		var bullet = obj.GetComponent<ViewTimboBullet>();
		bullet.Init(_modelBullet);
		bullet.transform.position = _attackPoint.position;
		Vector3 _targetPos = _attackPoint.position;
		// Example: attack x=4 and radius 6 give target x=10 to the right or −2 to the left; y and
		// z are unchanged.
		if (_leftOrRight > 0)
		{
			_targetPos.x += _radius;
		}
		else 
		{
			_targetPos.x -= _radius;
		}
		bullet.SetTarget(_leftOrRight, _targetPos, _radius, _height);
        obj.SetActive(true);
    }

    protected override bool CheckTargetAvailable()
    {
        return true;
    }

    /// <summary>
    /// Empty override, so the base class's JobFinished step does not run after each shot.
    /// </summary>
    protected override void JobFinished()
    {
    }
}
