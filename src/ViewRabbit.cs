/*
 * Sets up the rabbit on every Init with the same states as the penguin warrior, its own sounds,
 * and a start in Fall under Gravity.
 */
using UnityEngine;
using Core.MVC;

public class ViewRabbit : ViewUnit
{
    public ViewRabbit():base()
    {
    }

    public override void Init(Model model)
    {
        // Fresh tables come from here, so it precedes every Add; otherwise a re-inited pooled
        // rabbit would throw on keys already present.
        base.Init(model);

        _stateArray.Add(StateEnum.State_Gravity, new GravityState());
        _stateArray.Add(StateEnum.State_Fall, new FallState());
        // Its tag keeps it 3 units from a wall when it picks its way.
        _stateArray.Add(StateEnum.State_Move, new MoveState());
        _stateArray.Add(StateEnum.State_Attack, new MeleeAttack());

        _stateArray.Add(StateEnum.State_GameOver, new GameOverState());
        _stateArray.Add(StateEnum.State_Die, new DieState());
        _stateArray.Add(StateEnum.State_Repel, new RepelState());
        _stateArray.Add(StateEnum.State_StopMove, new StopMoveState());

        _stateSound.Add(UnitAnimStates.drop, "Sound/military/rabbit_drop");
        _stateSound.Add(UnitAnimStates.attack, "Sound/military/rabbit_attack_01");
        _stateSound.Add(UnitAnimStates.die, "Sound/military/rabbit_death");

        // Only valid once the states are added; GetState gives null otherwise.
        _stateMachine.SetCurrentState(GetState(StateEnum.State_Fall));
        _stateMachine.SetGlobalState(GetState(StateEnum.State_Gravity));
    }
}
