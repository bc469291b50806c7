/*
 * Base for single-target searchers. Init stores the origin, radius, interval and layer mask.
 * Update then runs SearchTarget at most once per interval and calls JobFinished on success.
 */
using UnityEngine;

public abstract class DefenseAISearch : DefenseAIBase
{
    [HideInInspector]
    public GameObject target;
    protected Transform _origin;
    protected float _radius;
    protected int _layer;
    float _lastTime;
    float _interval;

    public void Init(Transform origin, float radius,  float interval, int layer) {
        _origin = origin;
        _radius = radius;
        _interval = interval;
        _layer = layer;
    }

    void Update() {
        if (Time.time - _lastTime > _interval)
        {
            if (SearchTarget())
            {
                JobFinished();
            }
            // Reset whether or not a target was found, so a failed search waits a full interval.
            // Since it starts at 0, the first search runs once Time.time exceeds the interval.
            _lastTime = Time.time;
        }
    }

    protected abstract bool SearchTarget();
}
