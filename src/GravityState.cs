/*
 * Acts as a global gravity state: each frame it adds gravity to a drop speed and moves the unit's
 * controller by that speed.
 */
using UnityEngine;

public class GravityState : StateBase<ViewUnit>
{
    private Vector3 _gravity;
    private Vector3 _dropSpeed;

    public GravityState()
    {
    }
    public override void Enter(ViewUnit t, StateParam param)
    {
        _gravity = Physics.gravity;
        _dropSpeed = Physics.gravity;
    }

    public override void Excute(ViewUnit t, float deltaTime)
    {
        _dropSpeed += _gravity * deltaTime;
        t.GetController.Move(_dropSpeed * deltaTime);
        if (t.GetController.isGrounded)
        {
            // Once grounded, the speed falls back to one frame of gravity, so the next fall starts
            // slow again.
            _dropSpeed = _gravity;
        }
    }
}
