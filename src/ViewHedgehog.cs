/*
 * Gives the hedgehog its behaviour on every Init: the states it can enter, sound paths for drop,
 * attack and death, and a start in Fall under Gravity.
 */
using UnityEngine;
using Core.MVC;

public class ViewHedgehog : ViewUnit
{
    public ViewHedgehog():base()
    {
    }

    public override void Init(Model model)
    {
        // Must run first: it makes new, empty tables, so re-initing a pooled unit does not hit
        // duplicate keys in these Adds.
        base.Init(model);

        _stateArray.Add(StateEnum.State_Gravity, new GravityState());
        _stateArray.Add(StateEnum.State_Fall, new FallState());
        // Strikes what is ahead of it and what is above it at once.
        _stateArray.Add(StateEnum.State_Move, new HedgehogMove());
        _stateArray.Add(StateEnum.State_Attack, new HedgehogAttack());

        _stateArray.Add(StateEnum.State_GameOver, new GameOverState());
        _stateArray.Add(StateEnum.State_Die, new DieState());
        _stateArray.Add(StateEnum.State_Repel, new RepelState());
        _stateArray.Add(StateEnum.State_StopMove, new StopMoveState());

        _stateSound.Add(UnitAnimStates.drop, "Sound/military/hedgehog_drop");
        _stateSound.Add(UnitAnimStates.attack, "Sound/military/hedgehog_attack_01");
        _stateSound.Add(UnitAnimStates.die, "Sound/military/hedgehog_death");

        // Set after the tables are filled, because GetState gives null for a missing key.
        _stateMachine.SetCurrentState(GetState(StateEnum.State_Fall));
        _stateMachine.SetGlobalState(GetState(StateEnum.State_Gravity));
    }
}
