/*
 * Picks the nearest collider on the search layer within the radius around the origin, measuring
 * distance from this object's transform, and stores its game object as the target; returns false
 * when none are found.
 */
using UnityEngine;
using System.Linq;

public class DefenseAIArcherSearch : DefenseAISearch {

    Collider[] _colliders;


    protected override bool SearchTarget()
    {
        _colliders = Physics.OverlapSphere(_origin.position, _radius,  _layer);
        if (_colliders.Length != 0)
        {
            Collider collider = _colliders.Aggregate((crtMin, next) => Vector3.Distance(next.transform.position, transform.position) < 
                                                                Vector3.Distance(crtMin.transform.position, transform.position) ? next : crtMin);
            target = collider.gameObject;
            return true;
        }
        return false;
    }
}
