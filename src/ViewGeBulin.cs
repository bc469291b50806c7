/*
 * Builds the state set for a unit with its own move, attack and death states, plus shared gravity,
 * fall, freeze and game-over states, and no repel state.
 */
using UnityEngine;
using Core.MVC;

public class ViewGeBulin : ViewUnit
{
    public ViewGeBulin():base()
    {
    }

    public override void Init(Model model)
    {
        base.Init(model); 

        _stateArray.Add(StateEnum.State_Gravity, new GravityState());
        _stateArray.Add(StateEnum.State_Fall, new FallState());
        // GeBulinMoveState is the only state in this set that receives the view itself at
        // construction.
        _stateArray.Add(StateEnum.State_Move, new GeBulinMoveState(this));
        _stateArray.Add(StateEnum.State_Attack, new GeBulinAttack());

        _stateArray.Add(StateEnum.State_GameOver, new GameOverState());
        _stateArray.Add(StateEnum.State_Die, new GeBulinDieState());        
        _stateArray.Add(StateEnum.State_StopMove, new StopMoveState());

        _stateSound.Add(UnitAnimStates.drop, "Sound/military/gebulin_drop");
        _stateSound.Add(UnitAnimStates.attack, "Sound/military/gebulin_attack_01");
        _stateSound.Add(UnitAnimStates.die, "Sound/military/gebulin_death");
		
		
        // Starts in Fall with Gravity set as the global state.
        _stateMachine.SetCurrentState(GetState(StateEnum.State_Fall));
        _stateMachine.SetGlobalState(GetState(StateEnum.State_Gravity));        
    }
}
