/*
 * Base searcher that scans one side. Each interval it calls SearchTargetR when leftOrRight > 0 and
 * SearchTargetL otherwise, and calls JobFinished when that search reports success.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class DefenseAITargetsSearch : DefenseAIBase
{
    [HideInInspector]
    public List<GameObject> targets;
    public int leftOrRight;
    protected Transform _origin;
    protected float _radius;
    protected int _layer;
    float _lastTime;
    float _interval;

    public void Init(Transform origin, float radius, float interval, int layer)
    {
        _origin = origin;
        _radius = radius;
        _interval = interval;
        _layer = layer;
    }

    void Update()
    {
        if (Time.time - _lastTime > _interval)
        {
            bool haveTarget = false;
            // Zero and negative values both select the left search.
            if(leftOrRight > 0)
                haveTarget = SearchTargetR();
            else
            	haveTarget = SearchTargetL();
            if(haveTarget)
            {
                JobFinished();
            }
            // The timer resets whether or not the search succeeded.
            _lastTime = Time.time;
        }
    }

    protected abstract bool SearchTargetR();
	
	protected abstract bool SearchTargetL();
}
