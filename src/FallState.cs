/*
 * While airborne the unit loops its drop animation and sound, except on the DefensMilitary layer,
 * and returns to the move state once grounded.
 */
using Core.MVC;
using UnityEngine;

public class FallState : StateBase<ViewUnit> {


	public override void Enter (ViewUnit t, StateParam param)
	{
		if (t.gameObject.layer != LayerMask.NameToLayer(Layers.DefensMilitary.ToString())) {
			t.PlayAnim(UnitAnimStates.drop, true);
			ToolSingleton<ManagerSound>.Instance.PlaySound(t.GetSound(UnitAnimStates.drop));
		}
	}
	
	public override void Excute (ViewUnit t, float deltaTime)
	{
		if (t.GetController.isGrounded) {
			t.StateMgr.ChangeState(t.GetState(StateEnum.State_Move));
		}
	}
}
