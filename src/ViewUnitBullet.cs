/*
 * Fires a shot at a fixed point. Every layer 16 collider it passes takes damage once and shows a
 * pass-through effect. Init caches the speed, damage and prefab path from the model. SetTarget
 * sets the destination and aims the shot, then Update moves it each frame and probes ahead. On
 * arrival, OnHitTarget damages a live block or unit at the target transform, and the shot returns
 * to the pool after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

public class ViewUnitBullet : View
{
	public GameObject ball;
	
	public ParticleSystem eff;
	
	private Transform _tsfTarget;
	private Transform _myTransform;
	private Vector3 _posTarget;

	private RaycastHit _hitWall;
	/// <summary>
	/// Colliders already damaged by this shot; SetTarget replaces the list, so each shot starts
	/// empty.
	/// </summary>
	private List<Collider> _colliderHurted;

	private float _speed;
	private int _demage;
	private string _prefabPath;
	private string _effName;
	
	private void Start()
	{
		_myTransform = transform;
	}
	
	private void Update()
	{
		if(!_tsfTarget)
		{
			return;
		}
		// Moves toward the point given to SetTarget; the target transform is not followed.
		_myTransform.position = Vector3.MoveTowards(_myTransform.position,_posTarget,_speed * Time.deltaTime);
		
		if(Vector3.Distance(_myTransform.position,_posTarget) <= 1f)
		{
			OnHitTarget();
			return;
		}

		// The probe uses the forward direction set by the LookAt in SetTarget, reaching two units
		// ahead.
		if(Physics.Raycast(_myTransform.position, _myTransform.forward, out _hitWall, 2.0f, 1 << 16))
		{
			if(!_colliderHurted.Contains(_hitWall.collider))
			{
				_colliderHurted.Add(_hitWall.collider);
				// The damaged model comes from the View on the collider's parent, so that parent
				// must carry a View.
				Model hitTarget = _hitWall.collider.transform.parent.GetComponent<View>().MyModel;
				Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitAttack,hitTarget,_demage);

				GameObject crossWallEff = AssetPrefabFactory.Instance.GetAsset (_effName);
				crossWallEff.transform.position = _hitWall.point;
				crossWallEff.transform.eulerAngles = _myTransform.eulerAngles;
				// The pass-through effect is pooled and returned after one second.
				AssetPrefabFactory.Instance.ReclaimAsset(_effName, crossWallEff, 1.0f);
			}
		}
	}

	public override void Init (Model model)
	{
		base.Init (model);
		_demage = ((ModelBullet)_myModel).damage;
		_prefabPath = ((ModelBullet)_myModel).PrefabPath;
		_speed = ((ModelBullet)_myModel).speed;
		_effName = "Bullet/Prefab/BulletCrossWall";
	}

	private void OnHitTarget()
	{
		ViewBlock block = _tsfTarget.GetComponent<ViewBlock>();
		ViewUnit unit = _tsfTarget.GetComponent<ViewUnit>();
		// A live block is checked first; a live unit is damaged only when no live block is at the
		// target, and if neither is live no event is raised.
		if(block && block.isAlive)
		{
			Model target = block.MyModel;
			Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitAttack,target,_demage);
		}
		else if(unit && unit.isAlive)
		{
			Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitAttackUnit,unit.MyModel,_demage);
		}
		
		StartCoroutine(DelayReclaimed(1));
	}
	
	protected IEnumerator DelayReclaimed(float delayTime)
	{
		// Disabling before the first yield stops Update, so arrival is handled only once.
		enabled = false;
		ball.SetActive(false);
		eff.Stop();
		yield return new WaitForSeconds(delayTime);
		
		AssetPrefabFactory.Instance.ReclaimAsset(_prefabPath, gameObject);
		base.BeReclaimed();
	}
	
	public void SetTarget(Transform tsf, Vector3 targetPos)
	{
		_tsfTarget = tsf;
		_posTarget = targetPos;

		transform.LookAt(_tsfTarget.position);
		_colliderHurted = new List<Collider>();
		
		ball.SetActive(true);
		eff.Play ();
		
		enabled = true;
	}
}
