/*
 * Flies a pooled shot at a unit and, on arrival, shoves that unit sideways and raises damage and
 * repel events. SetTarget arms the shot. Update follows the target until it dies, then flies to
 * the last position it read. OnHitTarget pushes the target, then DelayReclaimed returns the shot
 * to the pool after one second.
 */
using UnityEngine;
using System.Collections;
using Core.MVC;
using Core.Asset;

public class ViewBoxerBullet : View
{

	public GameObject ball;

	public ParticleSystem eff;

	private GameObject _target;
	private ViewUnit _targetView;
	private Vector3 _targetPos;
	private Transform _myTransform;

	private bool isTrack;

	private Vector3 _startPos;
	private float _distance;
	private void Start()
	{
		_myTransform = transform;
	}

	private void Update()
	{
		// Returns until SetTarget has set a target; Unity's object test also treats a destroyed
		// target as missing.
		if(!_target)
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
			_targetPos = _target.transform.position;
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
		// Only a target that is still being tracked is pushed; a shot that lost its target just
		// lands and is reclaimed.
		if(isTrack)
		{
			Model target = _target.transform.GetComponent<View>().MyModel;

			// Keeps only the x part of the vector from the firing point, so the push runs purely
			// along x.
			Vector3 dir = _target.transform.position - _startPos;
			dir.y = 0;
			dir.z = 0;
			dir.Normalize();
			float distance = _distance;

			Vector3 finalPos = _target.transform.position + dir * distance;
			RaycastHit hit;
			Vector3 startPos =  _target.transform.position;
			startPos.y += 1;
			// Casts from one unit above the target, along the push, against layers 16 and 17; e.g.
			// target x 10, push 5 right, hit at x 13: distance is sqrt(3²+1²)-1 ≈ 2.16, finalPos x
			// ≈ 12.16, and the clamp below sets it to 12.
			if(Physics.Raycast(startPos, dir, out hit, _distance, (1 << 16) | (1 << 17)))
			{
				distance = Vector3.Distance(hit.point,_target.transform.position) - 1f;
				finalPos = _target.transform.position + dir * distance;

				if(dir.x == -1)
				{
					if(finalPos.x < (hit.point.x + 1))
					{
						finalPos.x = hit.point.x + 1;
					}
				}
				else if(dir.x == 1)
				{
					if(finalPos.x > (hit.point.x - 1))
					{
						finalPos.x = hit.point.x - 1;
					}
				}
			}

			_target.transform.position = finalPos;

			if(((ModelBullet)_myModel).damage > 0)
			{
				Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked,target,((ModelBullet)_myModel).damage);
			}
			Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitBeRepel,target,distance, (int)dir.x);
		}

		// DelayReclaimed disables the component before its first yield, so Update stops and this
		// hit runs once.
		StartCoroutine(DelayReclaimed(1));
	}
	
	protected IEnumerator DelayReclaimed(float delayTime)
	{
		enabled = false;
		ball.SetActive(false);
		eff.Stop();
		yield return new WaitForSeconds(delayTime);
		
		AssetPrefabFactory.Instance.ReclaimAsset(((ModelBullet)_myModel).PrefabPath, gameObject);
		base.BeReclaimed();
	}
	
	public void SetTarget(GameObject target,float distance)
	{
		_target = target;
		_distance = distance;

		_targetView = target.GetComponent<ViewUnit>();
		// The push direction is measured from where this shot leaves, as a pooled bullet is fired
		// again from other towers.
		_startPos = transform.position;

		isTrack = true;
		transform.LookAt(_target.transform.position);

		ball.SetActive(true);
		eff.Play ();
		
		enabled = true;
	}
}
