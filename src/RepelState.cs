/*
 * Pushes a unit in a straight line at speed 10 for a set distance, then returns it to the move
 * state.
 */
using UnityEngine;

public class RepelState : StateBase<ViewUnit>
{
    private Vector3 _direction;
    private float _distance;
    private float _lastTime;
    private float _speed = 10;
    private Vector3 _moveDistance;

    public RepelState()
        : base()
    {
    }

    public override void Enter(ViewUnit t, StateParam param)
    {
        // A non-zero vecParam gives the push direction; otherwise the unit is pushed along x, away
        // from target 0.
        if (param.vecParam != Vector3.zero)
        {
            _direction = param.vecParam;
        }
        else
        {
            _direction = t.transform.position - t.StateMgr.GetTarget(0).transform.position;
            _direction.z = 0;
            _direction.y = 0;
            _direction.Normalize();
        }

        // param.param must hold a boxed float; a hit on the cast mask shortens the push to the hit
        // point.
        _distance = (float)param.param;

        RaycastHit hit;
        if (Physics.Raycast(t.transform.position, _direction, out hit, _distance, 196608))
        {
            _distance = Vector3.Distance(hit.point, t.transform.position);
        }

        // Duration is distance over speed, so a distance of 5 at speed 10 lasts 0.5 of accumulated
        // deltaTime.
        _lastTime = _distance / _speed;
    }

    public override void Excute(ViewUnit t, float deltaTime)
    {
        _lastTime -= deltaTime;
        if (_lastTime < 0)
        {
            t.StateMgr.ChangeState(t.GetState(StateEnum.State_Move));
            return;
        }

        _moveDistance = Vector3.zero;
        _moveDistance = _direction * _speed * deltaTime;

        t.GetController.Move(_moveDistance);
    }
}
