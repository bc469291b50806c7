/*
 * Base move state for ground units. Enter reads speed and range from the model, starts the move
 * animation and picks a walking side with FindDirection. Each frame, Excute switches to falling
 * when not grounded, and to attacking when a forward ray within attack range hits something.
 * Otherwise it moves the controller along x. Subclasses reuse the protected fields and
 * FindDirection with their own search rules.
 */
using UnityEngine;
using Core.MVC;

public class MoveState : StateBase<ViewUnit>
{
    /// <summary>
    /// _direction is cast to int and used as the factor on Vector3.right for every forward ray and
    /// step.
    /// </summary>
    protected UnitDirection _direction;
    protected Transform _findPoint;
    protected int _layer;
    protected Vector3 _moveDistance;
    protected RaycastHit _hit;
    protected GameObject _target;
    protected Vector3 _attackPos;
    protected float _moveSpeed;
    protected float _distance;

    public MoveState()
        : base()
    {
    }

    public override void Enter(ViewUnit t, StateParam param)
    {
        _findPoint = t.attackPos;
        _layer = 509952;
        _moveSpeed = ((ModelUnit)t.MyModel).MoveSpeed;
        _distance = ((ModelUnit)t.MyModel).AttackRange;
        
        t.PlayAnim(UnitAnimStates.move, true);
        FindDirection(t);
    }

    public override void Excute(ViewUnit t, float deltaTime)
    {
        if (!t.GetController.isGrounded)
        {
            t.StateMgr.ChangeState(t.GetState(StateEnum.State_Fall));
            return;
        }

        if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out _hit, _distance, _layer))
        {
            if (_hit.transform.gameObject.GetComponent<ViewUnit>())
            {
                _target = _hit.transform.gameObject;
            }
            else
            {
                // A collider without a ViewUnit is treated as part of its parent object, which
                // becomes the target.
                _target = _hit.transform.parent.gameObject;
            }
            _attackPos = _hit.point;

            // Targets and the hit point are handed over before the state change so the attack
            // state can read them on entry.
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

    /// <summary>
    /// Picks the side to walk toward by casting left and right up to MaxSearchDistance. It records
    /// how far each hit is and whether that side is blocked. It then applies overrides, pushes the
    /// unit back from a close hit ahead, and turns the model to match.
    /// </summary>
    protected virtual void FindDirection(ViewUnit unit)
    {
        RaycastHit hit;
        float maxLeftDistance = unit.MaxSearchDistance;
        float maxRightDistance = unit.MaxSearchDistance;

        bool leftBlocked = false;
        bool rightBlocked = false;

        if (Physics.Raycast(_findPoint.position, Vector3.left, out hit, unit.MaxSearchDistance, _layer))
        {
            maxLeftDistance = Vector3.Distance(_findPoint.position, hit.point);
            // A side counts as blocked if its first hit is on the Obstacle layer, or if a second
            // cast with another mask hits within the same distance.
            if (hit.transform.gameObject.layer == LayerMask.NameToLayer(Layers.Obstacle.ToString()))
            {
                leftBlocked = true;
            }
            else if (Physics.Raycast(_findPoint.position, Vector3.left, out hit, maxLeftDistance, 131072))
            {
                maxLeftDistance = Vector3.Distance(_findPoint.position, hit.point);
                leftBlocked = true;
            }
        }

        if (Physics.Raycast(_findPoint.position, Vector3.right, out hit, unit.MaxSearchDistance, _layer))
        {
            maxRightDistance = Vector3.Distance(_findPoint.position, hit.point);
            if (hit.transform.gameObject.layer == LayerMask.NameToLayer(Layers.Obstacle.ToString()))
            {
                rightBlocked = true;
            }
            else if (Physics.Raycast(_findPoint.position, Vector3.right, out hit, maxRightDistance, 131072))
            {
                maxRightDistance = Vector3.Distance(_findPoint.position, hit.point);
                rightBlocked = true;
            }
        }

        // When both sides or neither side is blocked, the shorter side wins, and equal distances
        // give Right.
        if (leftBlocked && rightBlocked || !leftBlocked && !rightBlocked)
        {
            _direction = maxLeftDistance < maxRightDistance ? UnitDirection.Left : UnitDirection.Right;
        }
        else if (leftBlocked && !rightBlocked && maxRightDistance != unit.MaxSearchDistance || !leftBlocked && rightBlocked && maxLeftDistance == unit.MaxSearchDistance)
        {
            _direction = UnitDirection.Right;
        }
        else if (!leftBlocked && rightBlocked && maxLeftDistance != unit.MaxSearchDistance || leftBlocked && !rightBlocked && maxRightDistance == unit.MaxSearchDistance)
        {
            _direction = UnitDirection.Left;
        }

        // A hit on this other mask within the measured distance on the opposite side overrides the
        // choice; the right side is checked first.
        if (_direction != UnitDirection.Right && Physics.Raycast(_findPoint.position, Vector3.right, out hit, maxRightDistance, 2048))
        {
            _direction = UnitDirection.Right;
        }
        else if (_direction != UnitDirection.Left && Physics.Raycast(_findPoint.position, Vector3.left, out hit, maxLeftDistance, 2048))
        {
            _direction = UnitDirection.Left;
        }

        // With equal left and right distances, for example when both casts missed, a hit from a
        // 45-degree upward ray forces Left.
        if (Mathf.Abs(maxLeftDistance - maxRightDistance) <= 0.0001f)
        {
            Quaternion q = Quaternion.AngleAxis(45, Vector3.back * -1);
            Vector3 dir = q * Vector3.up;

            if (Physics.Raycast(_findPoint.position, dir, out hit, 10f, _layer))
            {
                _direction = UnitDirection.Left;
            }
        }

        float dis = owner.MinWallDistance;
        if (owner.gameObject.tag.Equals("Rabbit")) dis = 3f;
        // If something within dis lies ahead, the unit is moved back along x to stand exactly dis
        // from the hit. Example: facing Right with a hit at x 10 and dis 2, the unit ends at x 8.
        if (Physics.Raycast(_findPoint.position, Vector3.right * (int)_direction, out hit, dis, 196608))
        {
            Vector3 posi = unit.gameObject.transform.position;

            posi.x = (hit.point - Vector3.right * (int)_direction * dis).x;

            unit.gameObject.transform.position = posi;
        }

        unit.myAnimation.transform.eulerAngles = _direction == UnitDirection.Left ? unit.RotateLeft : unit.RotateRight;

    }
}
