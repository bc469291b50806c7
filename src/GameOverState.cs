/*
 * When RoomCoreDestory is set every unit plays the win animation; otherwise only units on the
 * DefensMilitary layer win and the rest idle.
 */
using UnityEngine;
using Core.MVC;

public class GameOverState : StateBase<ViewUnit> {
	public override void Enter (ViewUnit t, StateParam param)
	{
		if (!ModelBattlefield.Instance.modelCastle.RoomCoreDestory) {
			if (t.gameObject.layer == LayerMask.NameToLayer(Layers.DefensMilitary.ToString())) {
				t.PlayAnim(UnitAnimStates.win, true);
			} else {
				t.PlayAnim(UnitAnimStates.idle, true);
			}
		} else {
			t.PlayAnim(UnitAnimStates.win, true);
		}
	}
}
