/*
 * Builds the state set for a unit that walks with the base MoveState and punches with
 * PunchAttackState, plus shared gravity, fall, repel, freeze, game-over and death states.
 */
using UnityEngine;
using Core.MVC;

public class ViewBearBoxer : ViewUnit
{
    public ViewBearBoxer():base()
    {
    }

    public override void Init(Model model)
    {
        base.Init(model);

        _stateArray.Add(StateEnum.State_Gravity, new GravityState());
        _stateArray.Add(StateEnum.State_Fall, new FallState());
        _stateArray.Add(StateEnum.State_Move, new MoveState());
        _stateArray.Add(StateEnum.State_Attack, new PunchAttackState());
        
        _stateArray.Add(StateEnum.State_GameOver, new GameOverState());
        _stateArray.Add(StateEnum.State_Die, new DieState());
        _stateArray.Add(StateEnum.State_Repel, new RepelState());
        _stateArray.Add(StateEnum.State_StopMove, new StopMoveState());

        // Sounds are keyed by animation state; only drop, attack and die get one here.
        _stateSound.Add(UnitAnimStates.drop, "Sound/military/bear_drop");
        _stateSound.Add(UnitAnimStates.attack, "Sound/military/bear_attack_01");
        _stateSound.Add(UnitAnimStates.die, "Sound/military/bear_death");
		
		
        // The unit starts in Fall, with Gravity set as the global state beside it.
        _stateMachine.SetCurrentState(GetState(StateEnum.State_Fall));
        _stateMachine.SetGlobalState(GetState(StateEnum.State_Gravity));
    }
}
