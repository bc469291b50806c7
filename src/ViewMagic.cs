/*
 * Magic view driven by the first field of the model's effect parameter: type 3 flies like a
 * missile, and any other type lands at the target at once.
 */
using System;
using Core.Asset;
using Core.MVC;
using UnityEngine;
using Random = UnityEngine.Random;

public class ViewMagic : ViewMissile {

	public override void Init(Model model)
	{
		// _myModel is set directly, so the steps of ViewMissile.Init are repeated here only for
		// type 3.
		_myModel = model;
		string[] eff = (_myModel as ModelMagic).GetData.effectParam.Split(';');
		int type = int.Parse(eff[0]);
		if (type == 3) {
			_isActive = true;
			theModel.SetActive(true);
			tailEff.Play();
			ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/apple_drop");
			CalculateAngle((_myModel as ModelMagic).InitPos, (_myModel as ModelMagic).TargetPos);
		}
		else {
			theModel.SetActive(false);
			tailEff.Stop();
			transform.position = (_myModel as ModelMagic).TargetPos;
			// Non-flying magic is reclaimed after 0.5 s and raises MagicAttack at the target
			// position straight away.
			ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset((_myModel as ModelMagic).PrefabPath, gameObject, 0.5f);
			NotifyManager.RaiseEvent(EventTypes.MagicAttack, new object[] {(_myModel as ModelMagic).TargetPos, _myModel});
		}
	}

	/// <summary>
	/// Unlike the missile, this gives no shake or explosion sound, and it raises MagicAttack
	/// instead of MissileExplode.
	/// </summary>
	public override void MissileExplode()
	{
		
		theModel.SetActive(false);
		tailEff.Stop();
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;
		
		string eff = (_myModel as ModelMagic).EffectPath;
		GameObject effObj = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(eff);
		effObj.transform.position = transform.position;
		ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(eff, effObj, 1);
		ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset((_myModel as ModelMagic).PrefabPath, gameObject, 1.5f);
		
		NotifyManager.RaiseEvent(EventTypes.MagicAttack, new object[] {transform.position, _myModel});
		
	}
}
