/*
 * Picks the first collider in the sphere that has a ViewUnit, is not flagged by isSubAttackSpeed,
 * and is not a BoxCollider.
 */
using System;
using UnityEngine;

public class DefenseAIHailstoneSearch : DefenseAISearch
{
    Collider[] _colliders;

    protected override bool SearchTarget()
    {
        _colliders = Physics.OverlapSphere(_origin.position, _radius, _layer);
        if (_colliders.Length > 0)
        {
            for (int i = 0; i < _colliders.Length; ++i)
            {
                var unit = _colliders[i].gameObject.transform.GetComponent<ViewUnit>();
                if (unit == null || unit.isSubAttackSpeed())
                    continue;

                // Matches the exact runtime type name, so only colliders of type BoxCollider
                // itself are skipped.
                if(_colliders[i].GetType().Name.Equals("BoxCollider"))
                {
                    continue;
                }
                target = _colliders[i].gameObject;
                return true;
            }
        }
        // Returns false when none qualifies; target keeps its old value.
        return false;
    }
}
