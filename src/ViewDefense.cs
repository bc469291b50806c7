/*
 * Drives the building's state machine each frame while the core model exists. It passes both the
 * scaled frame delta and the real elapsed time.
 */
using UnityEngine;

public class ViewDefense : ViewBuilding
{
    public ViewCoreDefense theCore;

    float _realTime;

	void Update () {
        if (this.theCore.MyModel == null || !(this.theCore.MyModel as ModelCoreDefense).IsExist)
            return;
        float DeltaTime = Time.deltaTime;
        float _currentTime = Time.realtimeSinceStartup;
        float realDeltaTime = _currentTime - _realTime;
        // _realTime starts at 0, so the first real delta equals the whole realtimeSinceStartup.
        _realTime = _currentTime;
        if (this._stateMachine != null)
            this._stateMachine.UpdateState(DeltaTime, realDeltaTime);
	}
}
