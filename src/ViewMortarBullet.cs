/*
 * Throws a shell along an arc in the x-y plane from where it sits to a target point. On arrival it
 * spawns an explosion, goes back to the pool and raises area damage at the impact point. SetTarget
 * fixes the start, target and flight time. Update then computes the position directly from time
 * elapsed, not by stepping. The shell explodes within 1.5 units of the target or once it drops
 * below y 0.
 */
using UnityEngine;
using Core.MVC;
using Core.Asset;

public class ViewMortarBullet : View
{
	public GameObject theModel;
	public ParticleSystem tailEff;
	private Vector3 _firePos;
	private Vector3 _targetPos;
	private bool _isActive;
	
	private bool isSet;
	private float V1 = 25;
	private float A1;
	private float time_all;
	private float time_start;
	private float time_now;
	
	private float xAxis;
	private float yAxis;
	
	/// <summary>
	/// Peak height above the fire point; each shot raises it from 12 when the target is higher, so
	/// the arc can still reach it.
	/// </summary>
	private float hight = 12;
	
	public override void Init (Model model)
	{
		base.Init(model);
	}

	public void SetTarget(Vector3 to)
	{
		time_start = Time.time;
		
		_firePos = transform.position;
		_firePos.z = 0;
		_targetPos = to;
		_targetPos.z = 0;
		
		theModel.SetActive(true);
		tailEff.Play();
		
		hight = 12;
		if(_targetPos.y - _firePos.y > hight)
		{
			hight = _targetPos.y - _firePos.y;
		}

		transform.position = _firePos;

		//计算参数
		time_all = 2*hight/V1+Mathf.Sqrt(2*(_firePos.y - _targetPos.y+hight)/(V1*V1/(2*hight)));
		
		isSet = true;
	}

	void Update()
	{
		if(!isSet)
		{
			return;
		}

		if(Vector3.Distance(transform.position ,_targetPos) < 1.5f)
		{
			MissileExplode();
			return;
		}
		
		if(isSet)
		{
			time_now = Time.time - time_start;
			
			// x moves at a steady rate and reaches the target's x exactly at time_all.
			xAxis = (_firePos.x-_targetPos.x)/time_all*time_now;
			// Equals V1·t - g·t²/2; at t 0.96 with hight 12 it gives 24 - 12 = 12, the peak.
			yAxis = (2*V1-time_now*(V1*V1/(2*hight)))*time_now/2;
			
			transform.position = new Vector3(_firePos.x - xAxis,_firePos.y+yAxis,0);
		}
		
		if(transform.position.y<0)
		{
			MissileExplode();
		}
	}

	private void MissileExplode()
	{
		// Clearing isSet makes Update return early from now on, so the shell explodes only once.
		isSet = false;
		theModel.SetActive(false);
		tailEff.Stop();
		string tempName = "Missile/Prefab/MissileEffect";
		GameObject tempMissile = AssetPrefabFactory.Instance.GetAsset(tempName);
		tempMissile.transform.position = transform.position;
		AssetPrefabFactory.Instance.ReclaimAsset(tempName,tempMissile,1);
		AssetPrefabFactory.Instance.ReclaimAsset(((ModelBullet)_myModel).PrefabPath, gameObject);

		Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitByRangeDamage,transform.position,_myModel);

		ManagerSound.Instance.PlaySound("Sound/battle/apple_bomb", null);
	}
}
