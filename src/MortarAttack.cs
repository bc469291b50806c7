/*
 * Mortar attack state that fires a mortar bullet at the current target's position. Unlike the base
 * state it skips both aiming and the play-state test. It leaves the state as soon as its interval
 * window elapses, so each entry fires at most once.
 */
using UnityEngine;
using Core.Asset;

public class MortarAttack : TowerAttack
{
    Vector3 _targetPos;

    /// <summary>
    /// Stores the point handed in when the tower builds its states.
    /// </summary>
    public MortarAttack(Vector3 targetPos)
    {
        _targetPos = targetPos;
    }

    protected override bool AimTarget()
    {
        return true;
    }
    protected override void AttackTarget()
    {
        GameObject obj =
            ToolSingleton<AssetPrefabFactory>.Instance.GetInvisibleAsset(_modelBullet.PrefabPath);
        var bullet = obj.GetComponent<ViewMortarBullet>();
        bullet.Init(_modelBullet);
        bullet.transform.position = _attackPoint.position;
        _targetPos.x = _tsfTarget.position.x;
        bullet.SetTarget(_tsfTarget.position);
        obj.SetActive(true);
    }

    protected override bool CheckTargetAvailable()
    {
        // The null test short-circuits before GetComponent is reached.
        return _objTarget != null && _objTarget.GetComponent<ViewUnit>().isAlive;
    }

    public override void Excute(ViewBuilding t, float deltaTime)
    {
        // Aiming is bypassed; the interval controls the shot, and a target that died or is gone
        // by then gets none.
        if (Time.time - _lastTime > _interval)
        {
            if (CheckTargetAvailable())
            {
                AttackTarget();
                _lastTime = Time.time;
            }
            // Returns to the previous state whether or not a shot was fired, so the search state
            // resumes.
            t.StateMgr.ChangePreviousState();
        }
    }
}
