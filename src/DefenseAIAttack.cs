/*
 * Base for a tower attack that is enabled with one target after a search succeeds. During play,
 * Update lets the subclass aim each frame. Once aim holds and the interval has passed, it checks
 * the target and either fires or calls JobFinished. JobFinished disables the component and runs
 * the finish callback so the owner can search again. Subclasses supply aiming, firing and the
 * availability check.
 */
using UnityEngine;

public abstract class DefenseAIAttack : DefenseAIBase
{
    protected ModelBullet _modelBullet;
    protected Transform _attackPoint;
    protected GameObject _objTarget;
    protected Transform _tsfTarget;
    /// <summary>
    /// Snapshot of the target position taken at activation and after each shot, so range checks use
    /// where the target was at the last shot, not its live position.
    /// </summary>
    protected Vector3 _targetPos;
    protected float _radius;

    float _lastTime;
    float _interval;

    #region 功能函数
    protected abstract bool AimTarget();

    protected abstract void AttackTarget();

    protected abstract bool CheckTargetAvailable();

    #endregion

    public void Init(Transform attackPoint, ModelBullet modelBullet, float radius, float interval)
    {
        _attackPoint = attackPoint;
        _modelBullet = modelBullet;
        _radius = radius;
        _interval = interval;
    }

    public void Active(GameObject crtTarget)
    {
        Active();
        _objTarget = crtTarget;
        _tsfTarget = crtTarget.transform;
        // A target lower than this tower is tracked 1.5 units above its pivot; e.g. a target at
        // y=0 under a tower at y=3 is tracked at y=1.5.
        if (_tsfTarget.position.y < transform.position.y)
        {
            _targetPos = _tsfTarget.position + new Vector3(0, 1.5f, 0);
        }
        else
        {
            _targetPos = _tsfTarget.position;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (ToolSingleton<ManagerGameState>.Instance.GetState == GameState.GS_Game_Play)
        {

            // A destroyed target ends the attack before its transform is read. AimTarget runs
            // first on every frame so turning carries on between shots; the interval is only
            // checked after aiming succeeds.
            if (_objTarget == null)
            {
                JobFinished();
            }
            else if (AimTarget() && Time.time - _lastTime > _interval)
            {
                if (CheckTargetAvailable())
                {
                    AttackTarget();
                    if (_tsfTarget.position.y < transform.position.y)
                    {
                        _targetPos = _tsfTarget.position + new Vector3(0, 1.5f, 0);
                    }
                    else
                    {
                        _targetPos = _tsfTarget.position;
                    }
                    _lastTime = Time.time;
                }
                else
                {
                    JobFinished();
                }

            }
        }
    }
}
