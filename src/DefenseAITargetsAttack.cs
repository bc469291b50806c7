/*
 * Base for attackers that handle a list of targets and a side. Init stores the firing parameters,
 * and Active hands over the targets and the side. Update fires when aimed, when the interval has
 * elapsed and when the check passes, then calls JobFinished.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class DefenseAITargetsAttack : DefenseAIBase
{
    protected ModelBullet _modelBullet;
    protected Transform _attackPoint;
    protected List<GameObject> _objTargets;
    protected Transform _tsfTarget;
    protected float _radius;
    protected float _height;
	
	float _lastTime;
	float _interval;
	
	/// <summary>
	/// Positive means right; zero or negative means left, as the subclasses read it.
	/// </summary>
	public int _leftOrRight;

    public void Init(Transform attackPoint, ModelBullet modelBullet, float radius, float interval, float height) {
        _attackPoint = attackPoint;
        _modelBullet = modelBullet;
        _radius = radius;
        _interval = interval;
        _height = height;
    }
    public void Active(List<GameObject> targets, int left)
    {
        Active();
        _objTargets = targets;
        // With an empty list _tsfTarget keeps whatever it held before.
        if (targets.Count > 0)
        {
            _tsfTarget = targets[0].transform;
        }
        _leftOrRight = left;
    }

    void Update() {
        // AimTarget runs every frame so rotation keeps progressing. CheckTargetAvailable is
        // evaluated only after the interval passes, which matters for checks that change state.
        if (AimTarget() && Time.time - _lastTime > _interval && CheckTargetAvailable())
        {
            AttackTarget();
            _lastTime = Time.time;
            JobFinished();
        }
    }

    protected abstract bool AimTarget();

    protected abstract void AttackTarget();

    protected abstract bool CheckTargetAvailable();
}
