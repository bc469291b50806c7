/*
 * Move state that walks toward the nearest target ahead. On reaching attack range it also looks
 * for a second target above before switching to attack. SearchTarget casts forward to fill slot 0
 * and the attack point. Excute then casts straight up for slot 1, or, if that misses, at an angle,
 * and hands both slots to the state manager.
 */
using UnityEngine;

public class HedgehogMove : MoveState
{
    private GameObject[] _targets = new GameObject[2];

    public HedgehogMove()
        : base()
    {
    }

    public override void Enter(ViewUnit t, StateParam param)
    {
        base.Enter(t, param);
        // Both slots are cleared on entry, so targets from an earlier pass are not reused.
        _targets[0] = null;
        _targets[1] = null;
        SearchTarget();
    }

    private void SearchTarget()
    {
        if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out _hit, owner.MaxSearchDistance, _layer))
        {
            if(_hit.transform.gameObject.GetComponent<ViewUnit>())
            {
                _targets[0] = _hit.transform.gameObject;
            }
            else
            {
                // A hit collider without a ViewUnit is treated as a child of the target object, so
                // its parent is stored.
                _targets[0] = _hit.transform.parent.gameObject;
            }
            _attackPos = _hit.point;
        }
    }


    public override void Excute(ViewUnit t, float deltaTime)
    {
        if (!t.GetController.isGrounded)
        {
            t.StateMgr.ChangeState(t.GetState(StateEnum.State_Fall));
            return;
        }

        // With no front target yet, the search runs again each frame.
        if (_targets[0] == null)
        {
            SearchTarget();
        }

        if (_targets[0] != null && Vector3.Distance(_findPoint.position, _attackPos) <= _distance)
        {
            // Slot 1 is reset on each attempt, so a stale upper target is never passed on.
            _targets[1] = null;

            if (Physics.Raycast(_findPoint.position, Vector3.up, out _hit, 5, _layer))
            {
                if (_hit.transform.gameObject.GetComponent<ViewUnit>())
                {
                    _targets[1] = _hit.transform.gameObject;
                }
                else
                {
                    _targets[1] = _hit.transform.parent.gameObject;
                }
            }
            else
            {
                // The axis sign follows _direction, so the fallback ray tilts 30 degrees off
                // vertical on a side that flips with the facing, and it reaches 8 instead of 5.
                Quaternion q = Quaternion.AngleAxis(30, Vector3.back * (int)_direction);
                Vector3 dir = q * Vector3.up;

                if (Physics.Raycast(_findPoint.position, dir, out _hit, 8, _layer))
                {
                    if (_hit.transform.gameObject.GetComponent<ViewUnit>())
                    {
                        _targets[1] = _hit.transform.gameObject;
                    }
                    else
                    {
                        _targets[1] = _hit.transform.parent.gameObject;
                    }
                }
            }

            // The targets and attack point are stored before the state change so the attack state
            // can read them on entry.
            t.StateMgr.SetTargets(_targets);
            StateParam newParam = new StateParam();
            newParam.vecParam = _attackPos;

            t.StateMgr.ChangeState(t.GetState(StateEnum.State_Attack), newParam);
        }
        else
        {
            _moveDistance = Vector3.zero;
            _moveDistance.x = (int)_direction * _moveSpeed * Time.deltaTime;
            t.GetController.Move(_moveDistance);
        }
    }
}
