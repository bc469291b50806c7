/*
 * Thrown projectile. Init shows the model and tail effect and launches it from the start position
 * toward the target at a fixed speed under gravity. The first collision hides and stops it and
 * shakes the screen through whichever manager exists. It also shows a pooled explosion and raises
 * MissileExplode with the hit position.
 */
using System;
using Core.Asset;
using Core.MVC;
using UnityEngine;
using Random = UnityEngine.Random;

public class ViewMissile : View {

	public GameObject theModel;
	public ParticleSystem tailEff;
	

	protected bool _isActive;

	public override void Init(Model model)
	{
		base.Init(model);
		_isActive = true;
		theModel.SetActive(true);
		tailEff.Play();
		ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/apple_drop");
		CalculateAngle((_myModel as ModelMissile).InitPos, (_myModel as ModelMissile).TargetPos);
	}

	/// <summary>
	/// 计算投掷角度
	/// </summary>
	protected void CalculateAngle(Vector3 from, Vector3 to)
	{
		// Only x and y of the distance enter the formula, and the launch velocity has no z part.
		Vector3 distance = to - from;
		float g = -Physics.gravity.y;
		//投掷速度
		float v = 30;
		//以下为计算抛物线的公式
		float tan = (2 * distance.y + g * ((v * v - distance.y * g - Mathf.Sqrt((distance.y * g - v * v) * (distance.y * g - v * v) - g * g * (distance.x * distance.x + distance.y * distance.y))) * 2 / (g * g))) / (2 * distance.x);
		// A negative square-root argument means speed 30 cannot reach the target. Tan is then NaN,
		// and the missile keeps its old position and velocity.
		if(tan.ToString() == float.NaN.ToString()){
			return;
		}
		float angle= Mathf.Atan(tan);
		// Atan returns an angle between -90 and 90 degrees, so the cosine and velocityX are never
		// negative; the velocity is turned round for a target to the left.
		float velocityX = Mathf.Cos(angle) * v;
		float velocityY = Mathf.Sin(angle) * v;
		Vector3 velocity = new Vector3(velocityX, velocityY);
		if(distance.x < 0){
			velocity *= -1;
		}
		transform.position = from;
		rigidbody.velocity = velocity;
		rigidbody.useGravity = true;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// _isActive lets only the first collision explode the missile.
		if (_isActive) {
			_isActive = false;
			MissileExplode();
		}
	}
	
	public virtual void MissileExplode()
	{
		theModel.SetActive(false);
		tailEff.Stop();
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;
		
		if (ManagerBattlefield.Instance) {
			ManagerBattlefield.Instance.EnableShake();
		} else if (ManagerActivity.Instance) {
			ManagerActivity.Instance.EnableShake();
		}
		
		string eff = (_myModel as ModelMissile).EffectPath;
		GameObject effObj = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(eff);
		effObj.transform.position = transform.position;
		// The effect returns to the pool after 1 s and the missile after 1.5 s.
		ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(eff, effObj, 1);
		ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset((_myModel as ModelMissile).PrefabPath, gameObject, 1.5f);
		
		NotifyManager.RaiseEvent(EventTypes.MissileExplode, new object[] {transform.position, _myModel});
		ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/apple_bomb");
	}
}
