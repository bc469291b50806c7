/*
 * Sets up the suslik on every Init: its own move state, a melee attack, sound paths for drop,
 * attack and death, and Fall as the first state under Gravity.
 */
using UnityEngine;
using Core.MVC;

public class ViewSuslik : ViewUnit
{
    public ViewSuslik():base()
    {
    }

    public override void Init(Model model)
    {
        // Precedes the Adds: it replaces both tables, so re-initing a pooled suslik starts empty
        // and raises no duplicate-key error.
        base.Init(model);

        _stateArray.Add(StateEnum.State_Gravity, new GravityState());
        _stateArray.Add(StateEnum.State_Fall, new FallState());
        // Digs into whatever it stands on.
        _stateArray.Add(StateEnum.State_Move, new SuslikMoveState());
        _stateArray.Add(StateEnum.State_Attack, new MeleeAttack());

        _stateArray.Add(StateEnum.State_GameOver, new GameOverState());
        _stateArray.Add(StateEnum.State_Die, new DieState());
        _stateArray.Add(StateEnum.State_Repel, new RepelState());
        _stateArray.Add(StateEnum.State_StopMove, new StopMoveState());

        _stateSound.Add(UnitAnimStates.drop, "Sound/military/suslik_drop");
        _stateSound.Add(UnitAnimStates.attack, "Sound/military/suslik_attack_01");
        _stateSound.Add(UnitAnimStates.die, "Sound/military/suslik_death");

        // After the Adds, since GetState gives null for a missing key.
        _stateMachine.SetCurrentState(GetState(StateEnum.State_Fall));
        _stateMachine.SetGlobalState(GetState(StateEnum.State_Gravity));
    }
}
