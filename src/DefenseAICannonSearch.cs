/*
 * Finds the nearest collider inside a sphere whose vertical offset from the origin stays within a
 * 0.47 slope of its horizontal offset, and stores it in target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DefenseAICannonSearch : DefenseAISearch
{
    Collider[] _colliders;
    List<Collider> _areaColliders;
    float tanAlpha = 0.47f;

    protected override bool SearchTarget()
    {
        _colliders = Physics.OverlapSphere(_origin.position, _radius, _layer);
        // For colliders below the origin the top of their bounds is measured, not their pivot.
        // With origin y=10, collider y=7 and height 4, the result is |7+4−10| = 1.
        _areaColliders = _colliders.ToList()
            .Where(item =>
                Mathf.Abs(item.transform.position.y < _origin.position.y ? (item.transform.position.y + item.bounds.size.y - _origin.position.y) : (item.transform.position.y -_origin.position.y)) /
                Mathf.Abs(item.transform.position.x - _origin.position.x) <= tanAlpha
            ).ToList();
        if (_areaColliders.Count != 0)
        {
            // The minimum distance is measured from this component's transform, not _origin; on a
            // tie the earlier collider stays.
            var crtTarget = _areaColliders
                .Aggregate((crtMin, next)

                    => Vector3.Distance(next.transform.position, transform.position) <
                       Vector3.Distance(crtMin.transform.position, transform.position) ? next : crtMin);
            // Assigned only on success; a failed search leaves the previous target in place.
            target = crtTarget.gameObject;
            return true;
        }
        return false;
    }
}
