using UnityEngine;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

/// <summary>
/// Base of every unit view, the player's troops and the castle's defenders alike. A subclass fills
/// the state and sound tables after base.Init and picks the first state; Update then drives the
/// state machine. Pooled units are re-inited, so Init rebuilds everything.
/// </summary>
public class ViewUnit : View
{
	public Transform attackPos;
	public SkeletonAnimation myAnimation;
	public ParticleSystem AttackEff;
	public Vector3 RotateLeft;
	public Vector3 RotateRight;
	public float MaxSearchDistance;
	public float MinWallDistance;

	public bool isAlive;
	public bool KillByBomb;

	protected StateMachine<ViewUnit> _stateMachine;
	protected Dictionary<StateEnum, StateBase<ViewUnit>> _stateArray;
	protected Dictionary<UnitAnimStates, string> _stateSound;

	private CharacterController _controller;
	private float _realTime;

	public override void Init(Model model)
	{
		base.Init(model);
		transform.position = ((ModelUnit)model).initPosition;
		isAlive = true;
		KillByBomb = false;
		// Attack and freeze states change the animation speed and may leave it changed.
		myAnimation.timeScale = 1;
		_controller = GetComponent<CharacterController>();
		_stateMachine = new StateMachine<ViewUnit>(this);
		_stateArray = new Dictionary<StateEnum, StateBase<ViewUnit>>();
		_stateSound = new Dictionary<UnitAnimStates, string>();
		_realTime = Time.realtimeSinceStartup;

		BindModel(UnitEvents.Die, DieHandle);
		BindModel(UnitEvents.SubAttackSpeed, SubAttackSpeedHandle);
		BindModel(UnitEvents.StopMove, StopMoveHandle);
	}

	void Update()
	{
		if (_stateMachine == null)
			return;
		float currentTime = Time.realtimeSinceStartup;
		_stateMachine.UpdateState(Time.deltaTime, currentTime - _realTime);
		_realTime = currentTime;
	}

	void DieHandle(object[] objs)
	{
		isAlive = false;
		_stateMachine.ChangeState(GetState(StateEnum.State_Die));
	}

	/// <summary>
	/// objs: (int percent, float time). The attack state takes the percent as a fraction.
	/// </summary>
	void SubAttackSpeedHandle(object[] objs)
	{
		AttackState attack = GetState(StateEnum.State_Attack) as AttackState;
		if (attack == null)
			return;
		// The unit may not have attacked yet; the state reaches the animation through its owner.
		attack.owner = this;
		attack.SubAttackSpeed((int)objs[0] / 100f, (float)objs[1]);
	}

	/// <summary>
	/// objs: (float time). Timbo bullets send it every frame they touch the unit, so a unit already
	/// stopped keeps its first stop.
	/// </summary>
	void StopMoveHandle(object[] objs)
	{
		StateBase<ViewUnit> stopMove = GetState(StateEnum.State_StopMove);
		if (_stateMachine.GetCurState() == stopMove)
			return;
		StateParam param = new StateParam();
		param.param = objs[0];
		_stateMachine.ChangeState(stopMove, param);
	}

	public StateMachine<ViewUnit> StateMgr
	{
		get { return _stateMachine; }
	}

	/// <summary>
	/// Null for a state this kind of unit does not have; the state machine ignores a change to null.
	/// </summary>
	public StateBase<ViewUnit> GetState(StateEnum state)
	{
		if (!_stateArray.ContainsKey(state))
			return null;
		return _stateArray[state];
	}

	public CharacterController GetController
	{
		get { return _controller; }
	}

	public void PlayAnim(UnitAnimStates state, bool loop = true)
	{
		myAnimation.loop = loop;
		myAnimation.AnimationName = state.ToString();
	}

	/// <summary>
	/// The sound path for an animation, or an empty string when this unit has none.
	/// </summary>
	public string GetSound(UnitAnimStates state)
	{
		if (!_stateSound.ContainsKey(state))
			return string.Empty;
		return _stateSound[state];
	}

	public bool isSubAttackSpeed()
	{
		AttackState attack = GetState(StateEnum.State_Attack) as AttackState;
		return attack != null && attack.IsSubAttackSpeed;
	}

	/// <summary>
	/// Back to the pool; the battlefield no longer counts it once it is not alive.
	/// </summary>
	public void Reclaimed()
	{
		AssetPrefabFactory.Instance.ReclaimAsset(((ModelUnit)_myModel).PrefabPath, gameObject);
		BeReclaimed();
	}
}
