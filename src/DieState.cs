/*
 * Entering death reclaims the unit, plays its death sound and places a pooled death effect at its
 * position, returned to the pool after 5 s.
 */
using Core.MVC;
using UnityEngine;
using Core.Asset;

public class DieState : StateBase<ViewUnit>
{
	public override void Enter(ViewUnit t, StateParam param)
	{
		t.Reclaimed();
		ToolSingleton<ManagerSound>.Instance.PlaySound(t.GetSound(UnitAnimStates.die));
		
		string perfab = "Military/Prefab/DeathEff";
		GameObject obj = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(perfab);
		obj.transform.position = t.transform.position;
		ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(perfab, obj, 5f);
	}

}
