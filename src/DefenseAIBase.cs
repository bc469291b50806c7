/*
 * Base for tower AI components: enabling or disabling the component starts or stops its Update,
 * and JobFinished disables it, then runs the one stored finish callback.
 */
using UnityEngine;

public class DefenseAIBase : MonoBehaviour 
{
    protected System.Action _finishAction;

    public void AddFinishAction(System.Action action)
    {
        _finishAction = action;
    }

	public virtual void Active()
    {
        this.enabled = true; 
    }

    public virtual void Disabled()
    {
        this.enabled = false;
    }

    protected virtual void JobFinished()
    {
        Disabled();
        if (_finishAction != null)
        {
            _finishAction();
        }
    }
}
