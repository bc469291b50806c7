/*
 * Base attack state run by a building's state machine. Enter reads the fire point, bullet model,
 * radius and interval from the defense core, takes target 0 from the state manager and computes an
 * aim point. Excute acts only during play. After the interval, when aimed, it fires and refreshes
 * the aim point if the target checks out, or returns to the previous state if not.
 */
using UnityEngine;

public abstract class TowerAttack : StateBase<ViewBuilding>
{
    protected ModelBullet _modelBullet;
    protected Transform _attackPoint;
    protected GameObject _objTarget;
    protected Transform _tsfTarget;
    protected float _radius;
    /// <summary>
    /// Protected so subclasses can run their own timing, as MortarAttack does.
    /// </summary>
    protected float _lastTime;
    protected float _interval;
    protected Vector3 _aimPos;

    public override void Enter(ViewBuilding t, StateParam param)
    {
        _attackPoint = (t as ViewDefense).theCore.firePos;
        ModelCoreDefense core = ((t.MyModel as ModelBuilding).theCore as ModelCoreDefense);
        _modelBullet = core.modelBullet;
        _radius = core.searchRadius;
        _interval = core.attackInterval;
        _objTarget = t.StateMgr.GetTarget(0);
        // Requires the state manager to hold a target at index 0; a null target throws here.
        _tsfTarget = _objTarget.transform;

		// Targets lower than the building get their aim point raised 1.5 units: target y=2 with
		// building y=5 gives aim y=3.5.
		if(_tsfTarget.position.y < t.transform.position.y)
		{
			_aimPos = _tsfTarget.position + new Vector3(0, 1.5f, 0);
		}
		else
		{
	        _aimPos = _tsfTarget.position;
		}
		
    }

    public override void Excute(ViewBuilding t, float deltaTime)
    {
        if(ToolSingleton<ManagerGameState>.Instance.GetState != GameState.GS_Game_Play)
        	return;
        // AimTarget runs every frame before the interval test, so turning continues between shots.
        if (AimTarget() && Time.time - _lastTime > _interval)
        {
            if (CheckTargetAvailable())
            {
                AttackTarget();
				
				// _aimPos is refreshed only after a shot, so it reflects the target at the last
				// shot, not live.
				if(_tsfTarget.position.y < t.transform.position.y)
				{
					_aimPos = _tsfTarget.position + new Vector3(0, 1.5f, 0);
				}
				else
				{
			        _aimPos = _tsfTarget.position;
				}
				
                _lastTime = Time.time;
            }
            else
            {
                // Reached only once the interval has elapsed, so a failed check is noticed at most
                // once per interval.
                t.StateMgr.ChangePreviousState();
            }
        }
    }
    protected abstract bool AimTarget();

    protected abstract void AttackTarget();

    protected abstract bool CheckTargetAvailable();
}
