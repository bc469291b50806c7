/*
 * Chooses the nearest collider in range, but only inside a cone on either side of the tower:
 * height difference over horizontal x distance must be at most 1.2. For example, 2 up and 3 across
 * gives 0.67 and is kept, while 4 up and 3 across gives 1.33 and is dropped.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DefenseAIBoxerSearch : DefenseAISearch {

    Collider[] _colliders;
    List<Collider> _areaColliders;

    float tanAlpha = 1.2f;

    protected override bool SearchTarget()
    {
        _colliders = Physics.OverlapSphere(_origin.position, _radius, _layer);

        _areaColliders = _colliders.Where((item) => Mathf.Abs((item.transform.position.y - transform.position.y))/Mathf.Abs(item.transform.position.x - transform.position.x) <= tanAlpha).ToList();

        if (_areaColliders.Count != 0)
        {
            Collider collider = _areaColliders.Aggregate((crtMin, next) => Vector3.Distance(next.transform.position, transform.position) <
                                                                Vector3.Distance(crtMin.transform.position, transform.position) ? next : crtMin);
            target = collider.gameObject;
            return true;
        }
        return false;
    }
}
