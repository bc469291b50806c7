/*
 * Sets up the ice penguin on every Init: its states with a ranged attack, sound paths for drop,
 * attack and death, and Fall as the first state under Gravity.
 */
using UnityEngine;
using Core.MVC;

public class ViewIcePenguin : ViewUnit
{
    public ViewIcePenguin():base()
    {
    }

    public override void Init(Model model)
    {
        // Called before any Add: it replaces the state and sound tables, so a pooled penguin
        // inited again starts from empty ones.
        base.Init(model);

        _stateArray.Add(StateEnum.State_Gravity, new GravityState());
        _stateArray.Add(StateEnum.State_Fall, new FallState());
        // Goes after the nearest tower and throws at it; its tag gives the slower throw.
        _stateArray.Add(StateEnum.State_Move, new IcePenguinMove());
        _stateArray.Add(StateEnum.State_Attack, new RangeAttackState());

        _stateArray.Add(StateEnum.State_GameOver, new GameOverState());
        _stateArray.Add(StateEnum.State_Die, new DieState());
        _stateArray.Add(StateEnum.State_Repel, new RepelState());
        _stateArray.Add(StateEnum.State_StopMove, new StopMoveState());

        _stateSound.Add(UnitAnimStates.drop, "Sound/military/icepenguin_drop");
        _stateSound.Add(UnitAnimStates.attack, "Sound/military/icepenguin_attack_01");
        _stateSound.Add(UnitAnimStates.die, "Sound/military/icepenguin_death");

        // GetState reads the tables just filled; a missing key would give null.
        _stateMachine.SetCurrentState(GetState(StateEnum.State_Fall));
        _stateMachine.SetGlobalState(GetState(StateEnum.State_Gravity));
    }
}
