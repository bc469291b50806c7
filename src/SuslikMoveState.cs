/*
 * Move state that never walks: it looks straight down under the unit for something to attack and
 * idles when there is nothing. SearchTarget tries a point 0.1 to the right first, then the unit's
 * own position. GetTarget switches to the attack state when the hit has a parent.
 */
using UnityEngine;

public class SuslikMoveState : StateBase<ViewUnit>
{
    private GameObject _target;
    private Vector3 _attackPos;
    private Transform _findPoint;

    public SuslikMoveState()
        : base()
    {
    }

    public override void Enter(ViewUnit t, StateParam param)
    {
        _findPoint = t.transform;
        SearchTarget();
    }

    private bool GetTarget(Vector3 findPoint)
    {
        RaycastHit hit;
        if (Physics.Raycast(findPoint, Vector3.down, out hit, 1f))
        {
            // A hit with no parent is not a target: the unit idles and the search counts as done,
            // so the second point is not tried.
            if(hit.transform.parent == null)
            {
                owner.PlayAnim(UnitAnimStates.idle);
                return true;
            }
            if (hit.transform.gameObject.GetComponent<ViewUnit>())
            {
                _target = hit.transform.gameObject;
            }
            else
            {
                _target = hit.transform.parent.gameObject;
            }
            _attackPos = hit.point;
            owner.StateMgr.SetTargets(new GameObject[] { _target });
            StateParam newParam = new StateParam();
            newParam.vecParam = _attackPos;

            // The attack starts from inside the search, so Enter can move the unit straight into
            // attack.
            owner.StateMgr.ChangeState(owner.GetState(StateEnum.State_Attack), newParam);
            return true;
        }
        return false;
    }

    private bool SearchTarget()
    {
        _target = null;
        Vector3 findPos = new Vector3(_findPoint.position.x + 0.1f, _findPoint.position.y, _findPoint.position.z);

        if (!GetTarget(findPos))
        {
            GetTarget(_findPoint.position);
        }

        if (_target == null)
        {
            owner.PlayAnim(UnitAnimStates.idle);
        }

        return true;
    }

    public override void Excute(ViewUnit t, float deltaTime)
    {
        if (!t.GetController.isGrounded)
        {
            t.StateMgr.ChangeState(t.GetState(StateEnum.State_Fall));
            return;
        }

        // The search repeats every grounded frame while no target has been found.
        if (_target == null)
        {
            SearchTarget();
        }
    }
}
