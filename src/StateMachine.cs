/*
 * Holds a current, previous and global state for one owner, plus a target array that one state
 * sets and the next reads. Each update runs the global state first, then the current one.
 */
using UnityEngine;

public class StateParam
{
	public Vector3 vecParam;
	public object param;
}

public class StateMachine<T>
{
	private T _owner;
	
	private StateBase<T> _currentState;
	private StateBase<T> _previousState;
	private StateBase<T> _globalState;

	private GameObject[] _targets;

	public StateMachine(T t)
	{
		_owner = t;
		_currentState = null;
		_previousState = null;
		_globalState = null;
	}

	public void SetTargets(GameObject[] gos)
	{
		_targets = gos;
	}
	
	public GameObject GetTarget(int index)
	{
		if (index >= _targets.Length) {
			return null;
		}
		return _targets[index];
	}

	public void SetCurrentState(StateBase<T> state)
	{
		if (state == null) {
			Debug.LogError("设置当前状态时，新状态是空");
			return;
		}
		_currentState = state;
		_currentState.owner = _owner;
		// Setting a state here enters it with no parameter and exits no earlier state.
		_currentState.Enter(_owner, null);
	}
	
	public void SetGlobalState(StateBase<T> state)
	{
		_globalState = state;

		if (state == null) {
			return;
		}
		_globalState.owner = _owner;
		_globalState.Enter(_owner, null);
	}

	public void ChangeState(StateBase<T> newstate, StateParam param = null)
	{
		// Changes are ignored until SetCurrentState has set a first state, and ChangePreviousState
		// does nothing before a first change.
		if (_currentState == null || newstate == null) {
			return;
		}
		_currentState.Exit(_owner);
		_previousState = _currentState;
		_currentState = newstate;
		// Owner is set before Enter because states read owner inside Enter.
		_currentState.owner = _owner;
		_currentState.Enter(_owner, param);
	}

	public void ChangePreviousState()
	{
		ChangeState(_previousState);
	}
	
	public void UpdateState(float deltaTime, float realDeltaTime)
	{
		if (_globalState != null) {
			_globalState.Excute(_owner, deltaTime);
		}
		if (_currentState != null) {
			_currentState.Excute(_owner, deltaTime);
		}
	}

	public StateBase<T> GetCurState()
	{
		return _currentState;
	}
}
