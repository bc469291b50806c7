/*
 * Move state that first looks in a sphere for the nearest reachable target within attack range.
 * Failing that, it picks a target along its facing line from three forward raycasts. SphereSearch
 * also turns the unit toward what it finds, while SearchTarget falls back to FindDirection and
 * then compares the hit distances. Excute retargets when the target is missing or inactive. It
 * attacks when the target is in range or when a sphere hit appears, and otherwise walks along
 * _direction.
 */
using UnityEngine;

public class IcePenguinMove : MoveState
{
    private Collider[] _colliders;
    private float _radius;

    public IcePenguinMove()
        : base()
    {
    }

    public override void Enter(ViewUnit t, StateParam param)
    {
        base.Enter(t, param);
        // _radius is the attack range; it serves both as the sphere radius and as the distance
        // that starts an attack.
        _radius = ((ModelUnit)t.MyModel).AttackRange;
        // Left is set before the first search, so the sphere search starts with its wider cutoff
        // of radius plus 3.
        _direction = UnitDirection.Left;
        SearchTarget();
    }

    private bool SphereSearch()
    {
        _target = null;
        _colliders = Physics.OverlapSphere(_findPoint.position, _radius, 16384);
        if (_colliders.Length > 0)
        {
            float minDistance = _direction == UnitDirection.Left ? _radius + 3 : _radius;
            for (int i = 0; i < _colliders.Length; ++i)
            {
                // Distances are measured to each collider's parent, and that parent is what
                // becomes the target.
                float newDistance = Vector3.Distance(_findPoint.position, _colliders[i].gameObject.transform.parent.gameObject.transform.position);
                bool hit = Physics.Raycast(_findPoint.position, _colliders[i].gameObject.transform.parent.gameObject.transform.position - _findPoint.position, out _hit, newDistance, 131072);
                // A candidate counts only if the ray toward it hits nothing on that mask and it is
                // closer than the best one so far.
                if (!hit && newDistance < minDistance)
                {
                    minDistance = newDistance;
                    _target = _colliders[i].gameObject.transform.parent.gameObject;
                    _attackPos = _target.transform.position;
                }
            }
            if (_target != null)
            {
                // The unit turns to face the chosen target: a target with a greater x gives Right.
                _direction = _findPoint.position.x - _target.transform.position.x < 0 ? UnitDirection.Right : UnitDirection.Left;
                owner.myAnimation.transform.eulerAngles = _direction == UnitDirection.Left ? owner.RotateLeft : owner.RotateRight;
                return true;
            }
        }
        return false;
    }

    private bool SearchTarget()
    {
        // A sphere hit wins outright and skips the directional casts.
        if (SphereSearch()) return true;

        FindDirection(owner);

        float wallDis = 0;
        float unitDis = 0;
        float gateDis = 0;

        _attackPos = Vector3.zero;

        // Each forward cast leaves its distance at 0 when it misses, and 0 is later read as no
        // hit.
        if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out _hit, owner.MaxSearchDistance, 51200))
        {
            unitDis = Vector3.Distance(_hit.point, _findPoint.position);
        }

        if (unitDis != 0.0f)
        {
            if (_hit.transform.gameObject.GetComponent<ViewUnit>())
            {
                _target = _hit.transform.gameObject;
            }
            else
            {
                _target = _hit.transform.parent.gameObject;
            }

            _attackPos = _hit.point;
        }

        if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out _hit, owner.MaxSearchDistance, 65536))
        {
            wallDis = Vector3.Distance(_hit.point, _findPoint.position);
        }

        if (wallDis != 0.0f)
        {
            // The wallDis hit replaces the unitDis hit when unitDis missed, or when the unitDis
            // hit lies more than _radius beyond wallDis minus MinWallDistance. Example: unitDis
            // 10, wallDis 6, MinWallDistance 1 and _radius 2 give 10 - 5 = 5 > 2, so the wallDis
            // hit is chosen.
            if (unitDis - (wallDis - owner.MinWallDistance) > _radius || unitDis <= 0)
            {
                _target = _hit.transform.parent.gameObject;
                _attackPos = _hit.point;
            }
        }

        if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out _hit, owner.MaxSearchDistance, 131072))
        {
            gateDis = Vector3.Distance(_hit.point, _findPoint.position);
        }

        if (gateDis > 0.0f)
        {
            // A gateDis hit farther away than the current choice leaves that choice in place and
            // returns early.
            if (_target != null && gateDis > Vector3.Distance(_attackPos, _findPoint.position))
            {
                return true;
            }

            _target = _hit.transform.parent.gameObject;
            _attackPos = _hit.point;

            // Otherwise the gateDis hit becomes the target, unless a cast with the wallDis mask
            // hits something nearer within gateDis.
            if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out _hit, gateDis, 65536))
            {
                _target = _hit.transform.parent.gameObject;
                _attackPos = _hit.point;
            }
        }

        // When all three casts miss, the target is cleared and the method reports failure.
        if (unitDis < 0.00001f && wallDis < 0.00001f && gateDis < 0.00001f)
        {
            _target = null;
        }

        return _target != null;
    }

    public override void Excute(ViewUnit t, float deltaTime)
    {
        if (!t.GetController.isGrounded)
        {
            t.StateMgr.ChangeState(t.GetState(StateEnum.State_Fall));
            return;
        }

        // A target object that has gone inactive triggers a new search, just as a missing one
        // does.
        if (_target == null || _target != null && !_target.activeSelf)
        {
            SearchTarget();
        }

        if (_target != null && Vector3.Distance(_findPoint.position, _attackPos) <= _radius)
        {
            t.StateMgr.SetTargets(new GameObject[] { _target });
            StateParam newParam = new StateParam();
            newParam.vecParam = _attackPos;

            t.StateMgr.ChangeState(t.GetState(StateEnum.State_Attack), newParam);
        }
        else
        {
            // When out of range, a fresh sphere search each frame can still start an attack before
            // the unit takes a step.
            if (SphereSearch())
            {
                t.StateMgr.SetTargets(new GameObject[] { _target });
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
}
