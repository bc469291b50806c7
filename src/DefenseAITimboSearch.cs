/*
 * Gathers every non-box collider in the sphere that lies on the chosen side and within a 1.73
 * slope (about 60°) of this transform into targets. Both searches always return true, so
 * JobFinished fires every interval even when the list is empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class DefenseAITimboSearch : DefenseAITargetsSearch
{
	Collider[] _colliders;
	List<Collider> _areaColliders;
    /// <summary>
    /// Roughly tan 60°: dx=2 with dy=3 gives 1.5 and passes, while dy=4 gives 2 and fails.
    /// </summary>
    float tanAlpha = 1.73f;
	
    protected override bool SearchTargetR()
    {
		_colliders = Physics.OverlapSphere(_origin.position, _radius, _layer);
		_areaColliders = _colliders.ToList()
			.Where(item => 
			       	Mathf.Abs(item.transform.position.y - transform.position.y) / 
			       	Mathf.Abs(item.transform.position.x - transform.position.x) <= tanAlpha
			       	&& item.transform.position.x > transform.position.x
			      ).ToList();
		// The list is refilled in place, so any holder of this reference sees the new contents.
		targets.Clear();
		if (_areaColliders.Count != 0)
	    {
			for (int i = 0; i < _areaColliders.Count; i++) 
			{
				if(_areaColliders[i].GetType().Name.Equals("BoxCollider"))
				{
					continue;
				}
				targets.Add(_areaColliders[i].gameObject);		
			}
		}
		// Success is reported even with no targets.
		return true;
    }
	
	protected override bool SearchTargetL()
    {
		_colliders = Physics.OverlapSphere(_origin.position, _radius, _layer);
		// Mirror of the right-side search, keeping colliders with smaller x.
		_areaColliders = _colliders.ToList()
			.Where(item => 
			       	Mathf.Abs(item.transform.position.y - transform.position.y) / 
			       	Mathf.Abs(item.transform.position.x - transform.position.x) <= tanAlpha
			       	&& item.transform.position.x < transform.position.x
			      ).ToList();
		targets.Clear();
		if (_areaColliders.Count != 0)
	    {
			for (int i = 0; i < _areaColliders.Count; i++) 
			{
				if(_areaColliders[i].GetType().Name.Equals("BoxCollider"))
				{
					continue;
				}
				targets.Add(_areaColliders[i].gameObject);		
			}
		}
		return true;
    }
}
