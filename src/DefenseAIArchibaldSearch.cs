/*
 * Targets the closest collider inside the search sphere, measured from this object's transform; an
 * empty sphere returns false and leaves any earlier target in place.
 */
using UnityEngine;
using System.Linq;

public class DefenseAIArchibaldSearch : DefenseAISearch {

    Collider[] _colliders;


    protected override bool SearchTarget()
    {
        _colliders = Physics.OverlapSphere(_origin.position, _radius, _layer);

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
