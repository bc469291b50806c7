/*
 * Picks a ground target: the last collider in the sphere that is not tagged "Fly" and lies farther
 * than the core's attackHeight from the origin.
 */
using UnityEngine;

public class MortarSearch : TowerSearch
{
    Collider[] _colliders;

    protected override bool SearchTarget()
    {
        _colliders = Physics.OverlapSphere(_origin.position, _radius, _layer);
        if (_colliders.Length != 0)
        {
            _target = null;
            // Used as a minimum distance: with a value of 3, colliders within 3 units are ignored.
            int notAttackRange = ((owner as ViewDefense).theCore.MyModel as ModelCoreDefense).attackHeight;
            // Each match overwrites _target, so the last qualifying collider in the array wins.
            _colliders.ApplyAllItem(item =>
            {
                if (item.gameObject.tag != "Fly" && Vector3.Distance(item.transform.position, _origin.position) > notAttackRange)
                    _target = item.gameObject;
            });
            return _target != null;
        }
        return false;
    }
}
