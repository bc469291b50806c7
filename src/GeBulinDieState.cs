/*
 * On death the unit clears the global state, plays its death sound and raises CoreDestory. A unit
 * killed by a bomb spins on a looping 0.2 s tween while Excute flies it off; others play the die
 * animation. The object is reclaimed 2.5 s after entry.
 */
using Core.MVC;
using UnityEngine;
using System.Collections;
using Core.Asset;

public class GeBulinDieState : StateBase<ViewUnit>
{
	
	private TweenRotation _rotation;
	public override void Enter(ViewUnit t, StateParam param)
	{
		t.StateMgr.SetGlobalState(null);
		_rotation = t.gameObject.Get<TweenRotation>(false);
		_rotation.from.Set(0, 0, 0);
		_rotation.to.Set(0, 0, 360);
		_rotation.duration = 0.2f;
		_rotation.style = UITweener.Style.Loop;

		ToolSingleton<ManagerSound>.Instance.PlaySound(t.GetSound(UnitAnimStates.die));
		
		NotifyManager.RaiseEvent(EventTypes.CoreDestory, new object[] {"10000", BuildingTypes.RoomCore});
		
		//被炸死旋转
		if (t.KillByBomb) {
			t.PlayAnim(UnitAnimStates.idle, false);
			_rotation.PlayForward();
		} else {
			t.PlayAnim(UnitAnimStates.die, false);
		}
		
		ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(2.5f, ReclaimedObject);
	}

	public IEnumerator ReclaimedObject(object args)
	{
		owner.Reclaimed();
		yield break;
	}
	
	public override void Excute(ViewUnit t, float deltaTime)
	{
		if (t.KillByBomb) {
			Vector3 vec = Vector3.zero;
			// Per second this moves 7 on x, 31 on y and 17 on z, each literal being doubled.
			vec.z = 8.5f * deltaTime * 2;
			vec.x = (3.5f * deltaTime * 2);
			vec.y = 15.5f* deltaTime * 2;
			t.GetController.Move(vec);
		}
	}
}
