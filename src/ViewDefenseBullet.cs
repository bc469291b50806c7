/*
 * Fires a homing shot at a unit and damages it on arrival. SetTarget arms the shot. Update follows
 * the target until it dies, then flies to the last position it read. OnHitTarget shows the hit
 * effect, and DelayReclaimed hides it and returns the shot to the pool one second later.
 */
using UnityEngine;
using System.Collections;
using Core.MVC;
using Core.Asset;

public class ViewDefenseBullet : View
{
	public GameObject ball;
	
	public ParticleSystem eff;

	public GameObject HitEff;

	private Transform _targetTsf;
	private ViewUnit _targetView;
	private Vector3 _targetPos;

	private Transform _myTransform;
	private bool isTrack;
	
	private void Start()
	{
		_myTransform = transform;
	}
	
	private void Update()
	{
		// Waits for SetTarget; Unity's test also treats a destroyed target transform as missing.
		if(!_targetTsf)
		{
			return;
		}
		
		// Stop tracking if dead
		if(!_targetView.isAlive)
		{
			isTrack = false;
		}
		
		if(isTrack)
		{
			_targetPos = _targetTsf.position;
		}
		
		_myTransform.LookAt(_targetPos);
		_myTransform.position = Vector3.MoveTowards(_myTransform.position,_targetPos,((ModelBullet)_myModel).speed * Time.deltaTime);
		
		if(Vector3.Distance(_myTransform.position,_targetPos) <= 1f)
		{
			OnHitTarget();	
		}
	}
	
	private void OnHitTarget()
	{
		HitEff.SetActive(true);

		// A target that died in flight takes no damage, though the hit effect still plays.
		if(isTrack)
		{
			Model target = _targetTsf.transform.GetComponent<View>().MyModel;

			Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked,target,((ModelBullet)_myModel).damage);
		}

		StartCoroutine(DelayReclaimed(1));
	}
	
	protected IEnumerator DelayReclaimed(float delayTime)
	{
		// Disabling before the first yield stops Update, so a hit is handled only once.
		enabled = false;
		ball.SetActive(false);
		eff.Stop();
		yield return new WaitForSeconds(delayTime);
		HitEff.SetActive(false);
		
		AssetPrefabFactory.Instance.ReclaimAsset(((ModelBullet)_myModel).PrefabPath, gameObject);
		base.BeReclaimed();
	}
	
	public void SetTarget(GameObject target)
	{
		_targetTsf = target.transform;
		_targetView = target.GetComponent<ViewUnit>();

		isTrack = true;
		transform.LookAt(_targetTsf.position);

		ball.SetActive(true);
		eff.Play ();
		
		enabled = true;
	}
}
