/*
 * Collects targets for a bomb, scanning at most once per interval while enabled. Each scan gathers
 * every active, non-box collider on the given layer within the radius of the origin. SearchTarget
 * returns true every time, so the first scan ends the search through JobFinished, and the finish
 * callback reads the targets list, which may be empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DefenseAIBombSearch : DefenseAIBase{
    
    [HideInInspector]
    public List<GameObject> targets;
    public int              leftOrRight;

    protected Transform     _origin;
    protected float         _radius;
    protected int       _layer;

    float                   _lastTime;
    float                   _interval;

    Collider[] _colliders;

	public void Init(Transform origin, float radius, float interval,int layer)
    {
        _origin = origin;
        _radius = radius;
        _interval = interval;
        _layer = layer;
    }

    void Update()
    {
        //搜索敌人
        if (Time.time - _lastTime > _interval)
        {
            if (SearchTarget())
            {
                JobFinished();
            }
            _lastTime = Time.time;
        }
    }

    protected bool SearchTarget()
    {
        _colliders = Physics.OverlapSphere(_origin.position, _radius, _layer);
        targets.Clear();
        if (_colliders.Length != 0)
        {
            for (int i = 0; i < _colliders.Length; i ++)
            {
                if (!_colliders[i].gameObject.activeSelf)
                {
                    continue;
                }

                // Matching on the runtime type name skips exactly BoxCollider, so sphere, capsule
                // and mesh colliders still count as targets.
                if (_colliders[i].GetType().Name.Equals("BoxCollider"))
                {
                    continue;
                }
                targets.Add(_colliders[i].gameObject);
            }
        }
        return true;
    
    }
}
