/*
 * Builds the state set for a flying unit: FlyMove and FlyAttack with game-over, death and freeze
 * states, and no gravity, fall or repel state.
 */
using UnityEngine;

public class ViewFly : ViewUnit
{
    public ViewFly()
        : base()
    {
    }

    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);

        _stateArray.Add(StateEnum.State_Move, new FlyMove());
        _stateArray.Add(StateEnum.State_Attack, new FlyAttack());
     
        _stateArray.Add(StateEnum.State_GameOver, new GameOverState());
        _stateArray.Add(StateEnum.State_Die, new DieState());
        _stateArray.Add(StateEnum.State_StopMove, new StopMoveState());

        _stateSound.Add(UnitAnimStates.attack, "Sound/military/fly_attack_01");
        _stateSound.Add(UnitAnimStates.die, "Sound/military/fly_death");

        // With no Gravity global state registered, the unit starts directly in Move.
        _stateMachine.SetCurrentState(GetState(StateEnum.State_Move));
    }
}
