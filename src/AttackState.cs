/*
 * Base for unit attack states. Enter caches the unit's interval, range and damage. It also takes
 * target slot 0 from the state machine and the attack point from the parameter. Each time the
 * interval, lengthened by any slow-down, has passed, Excute asks the subclass whether the target
 * still counts. It then attacks, or switches to the move state. SubAttackSpeed starts a timed
 * slow-down, which Excute ends when its time runs out and Exit ends early.
 */
using Core.MVC;
using UnityEngine;

public abstract class AttackState : StateBase<ViewUnit>
{
	/// <summary>
	/// Enter does not reset this, so the next attack waits out the interval counted from the last
	/// attack made by this state object.
	/// </summary>
	protected float _lastAttackTime;
	protected float _interval;
	protected float _distance;
	protected int _minDemage;
	protected int _maxDemage;
	protected GameObject _targetObj;
	protected ViewBlock _targetBlock;
	protected ViewUnit _targetUnit;
	protected Vector3 _attackPos;

	private bool _subAttackSpeed;
	private float _subStartTime;
	private float _subContinueTime;
	private float _subValue;

	protected abstract bool CheckTargetAvailable();

	public override void Enter(ViewUnit t, StateParam param)
	{
		_interval = (t.MyModel as ModelUnit).AttackInterval;
		_distance = (t.MyModel as ModelUnit).AttackRange;
		_minDemage = (owner.MyModel as ModelUnit).MinAttack;
		_maxDemage = (owner.MyModel as ModelUnit).MaxAttack;
		_targetObj = t.StateMgr.GetTarget(0);
		// These two fields hold whichever of the components the target has, and null for the
		// other.
		_targetBlock = _targetObj.GetComponent<ViewBlock>();
		_targetUnit = _targetObj.GetComponent<ViewUnit>();
		_attackPos = param.vecParam;
	}

	public override void Exit(ViewUnit t)
	{
		if (t.AttackEff) {
			t.AttackEff.gameObject.SetActive(false);
		}
		// A slow-down ends with the attack, so it cannot outlast it in other states.
		if (_subAttackSpeed) {
			_subAttackSpeed = false;
			_subValue = 0f;
			t.myAnimation.timeScale = 1f;
		}
	}

	public override void Excute(ViewUnit t, float deltaTime)
	{
		if (Time.time - _lastAttackTime > _interval + _subValue) {
			if (CheckTargetAvailable()) {
				AttackTarget();
			} else {
				t.StateMgr.ChangeState(t.GetState(StateEnum.State_Move));
			}
		}
		if (_subAttackSpeed && Time.time - _subStartTime > _subContinueTime) {
			_subAttackSpeed = false;
			_subValue = 0f;
			t.myAnimation.timeScale = 1f;
		}
	}

	protected virtual void AttackTarget()
	{
		_lastAttackTime = Time.time;
		// Damage is read again from the model at each attack, so changes made after Enter apply to
		// the next hit.
		_minDemage = (owner.MyModel as ModelUnit).MinAttack;
		_maxDemage = (owner.MyModel as ModelUnit).MaxAttack;
		// Turning the effect off and on again restarts it even while it is still showing.
		if (owner.AttackEff) {
			owner.AttackEff.gameObject.SetActive(false);
			owner.AttackEff.gameObject.SetActive(true);
		}
		owner.PlayAnim(UnitAnimStates.attack, false);
		ToolSingleton<ManagerSound>.Instance.PlaySound(owner.GetSound(UnitAnimStates.attack));
	}

	public void SubAttackSpeed(float percent, float time)
	{
		// A second slow-down while one is running is ignored; it neither stacks nor extends the
		// time.
		if (_subAttackSpeed) {
			return;
		}
		_subStartTime = Time.time;
		_subAttackSpeed = true;
		_subContinueTime = time;
		// With interval 2 and percent 0.5, _subValue is 1, so attacks wait 3 s and the animation
		// plays at half speed.
		_subValue = _interval * percent;
		owner.myAnimation.timeScale = 1f - percent;
	}

	public bool IsSubAttackSpeed
	{
		get {
			return _subAttackSpeed;
		}
	}
}
