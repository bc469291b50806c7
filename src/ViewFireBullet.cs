/*
 * Sends a shot in a straight line along x and damages units along the path it has covered so far.
 * SetTarget fixes the direction, shortens the path at a layer 16 or 17 obstacle, and sets three
 * ray origins spread over the given height. Each frame, Update moves the shot and passes the
 * distance flown to OnHitTarget, which subclasses override. Once the shot is within one unit of
 * the end, DelayReclaimed returns it to the pool after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

public class ViewFireBullet : View
{
	public ParticleSystem eff;

	private Vector3 _targetPos;
	private Transform _myTransform;
	/// <summary>
	/// The three ray origins are fixed at SetTarget, at half the height above, at and below the
	/// firing point; they do not follow the shot.
	/// </summary>
	protected Vector3 _startPos;
	protected Vector3 _endPos;
	protected Vector3 _middlePos;
	protected int _direction;
	protected float _distance;
	protected float _height;

	private void Start()
	{
		_myTransform = transform;
	}

	private void Update()
	{
		_myTransform.LookAt(_targetPos);
		_myTransform.position = Vector3.MoveTowards(_myTransform.position,_targetPos,((ModelBullet)_myModel).speed * Time.deltaTime);

		// Distance flown so far: with _distance 10 and 7 still to go, the rays are 3 long; on the
		// first frame it is about 0, so nothing is hit.
		float distance = _distance - Vector3.Distance(_myTransform.position,_targetPos);
		// Runs on every frame of flight, so a unit that stays in the path is hit again each frame.
		OnHitTarget(distance);

		if(Vector3.Distance(_myTransform.position,_targetPos) <= 1f)
		{
			// DelayReclaimed disables the component before yielding, so Update, and with it the
			// damage, stops.
			StartCoroutine(DelayReclaimed(1));	
		}
	}

	public virtual void OnHitTarget(float distance)
	{
		if(distance <= 0)
		{
			return;
		}

		// Rays start at fixed points from SetTarget and grow with the distance flown, so they
		// cover the whole path so far. A collider crossed by more than one ray is hit once a frame.
		List<Collider> colliderHurted = new List<Collider>();
		// Only layer 10 is searched, and only hits whose object carries a View take damage.
		RaycastHit[] hits = Physics.RaycastAll(_endPos,Vector3.right * _direction, distance, 1 << 10);
		for( int n=0;n<hits.Length;n++)
		{
			View hitView = hits[n].transform.gameObject.transform.GetComponent<View>();
			if(hitView == null || colliderHurted.Contains(hits[n].collider))
			{
				continue;
			}
			colliderHurted.Add(hits[n].collider);
			Model hitTarget = hits[n].transform.gameObject.transform.GetComponent<View>().MyModel;
			Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked,hitTarget,((ModelBullet)_myModel).damage);
		}

		hits = Physics.RaycastAll(_startPos,Vector3.right * _direction, distance, 1 << 10);
		for( int n=0;n<hits.Length;n++)
		{
			View hitView = hits[n].transform.gameObject.transform.GetComponent<View>();
			if(hitView == null || colliderHurted.Contains(hits[n].collider))
			{
				continue;
			}
			colliderHurted.Add(hits[n].collider);
			Model hitTarget = hits[n].transform.gameObject.transform.GetComponent<View>().MyModel;
			Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked,hitTarget,((ModelBullet)_myModel).damage);
		}

		hits = Physics.RaycastAll(_middlePos,Vector3.right * _direction, distance, 1 << 10);
		for( int n=0;n<hits.Length;n++)
		{
			View hitView = hits[n].transform.gameObject.transform.GetComponent<View>();
			if(hitView == null || colliderHurted.Contains(hits[n].collider))
			{
				continue;
			}
			colliderHurted.Add(hits[n].collider);
			Model hitTarget = hits[n].transform.gameObject.transform.GetComponent<View>().MyModel;
			Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked,hitTarget,((ModelBullet)_myModel).damage);
		}


	}

	
	protected IEnumerator DelayReclaimed(float delayTime)
	{
		enabled = false;
		eff.Stop();
		yield return new WaitForSeconds(delayTime);
		
		AssetPrefabFactory.Instance.ReclaimAsset(((ModelBullet)_myModel).PrefabPath, gameObject);
		base.BeReclaimed();
	}

	/// <summary>
	/// direction is expected to be 1 or -1, since it scales Vector3.right for every ray.
	/// </summary>
	public void SetTarget(int direction, Vector3 targetPos,float distance, float height)
	{
		_distance = distance;
		_direction = direction;
		_targetPos = targetPos;
		_height = height;

		RaycastHit hit;
		if(Physics.Raycast(this.transform.position,Vector3.right * _direction,out hit,_distance,(1 << 16) | (1 << 17)))
		{
			// Uses the obstacle's transform x, not the hit point, then recomputes the path length
			// from the firing point.
			_targetPos.x = hit.transform.position.x;
			_distance = Vector3.Distance(this.transform.position,_targetPos);
		}

		transform.LookAt(targetPos);
		eff.Play ();
		
		enabled = true;

		_startPos = this.transform.position;
		_startPos.y += _height/2;
		_endPos = this.transform.position;
		_endPos.y -= _height/2;
		_middlePos = this.transform.position;

	}
}
