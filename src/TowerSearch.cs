/*
 * Base search state. Enter loads the fire point, radius and interval from the defense core. Excute
 * searches once per interval and, on success, stores the found object with the state manager and
 * switches to the attack state.
 */
using UnityEngine;

public abstract class TowerSearch : StateBase<ViewBuilding>
{
    protected GameObject _target;
    protected Transform _origin;
    protected float _radius;
    protected int _layer;
    float _lastTime;
    float _interval;

    public override void Enter(ViewBuilding t, StateParam param)
    {
        // As an OverlapSphere mask, 1024 is 1<<10 and selects layer 10 only.
        _layer = 1024;
        _origin = (t as ViewDefense).theCore.firePos;
        ModelCoreDefense core = ((t.MyModel as ModelBuilding).theCore as ModelCoreDefense);
        _radius = core.searchRadius;
        _interval = core.attackInterval;
    }

    public override void Excute(ViewBuilding t, float deltaTime)
    {
        if (Time.time - _lastTime > _interval)
        {
            if (SearchTarget())
            {
                // Targets are stored before the state change so the attack state's Enter can read
                // index 0.
                t.StateMgr.SetTargets(new GameObject[] { _target });
                t.StateMgr.ChangeState(t.GetState(StateEnum.State_Attack));
            }
            // Reset whether or not anything was found, and not cleared on Enter, so timing carries
            // across re-entries.
            _lastTime = Time.time;
        }
    }

    protected abstract bool SearchTarget();
}
