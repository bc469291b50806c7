/*
 * Builds the state set for a ranged unit: CatMoveState to walk and RangeAttackState to fire
 * bullets, plus gravity, fall, repel, freeze, game-over and death states.
 */
using UnityEngine;
using Core.MVC;

public class ViewCatShooter : ViewUnit
{

    public ViewCatShooter():base()
    {
    }

    public override void Init(Model model)
    {
        base.Init(model);

        _stateArray.Add(StateEnum.State_Gravity, new GravityState());
        _stateArray.Add(StateEnum.State_Fall, new FallState());
        _stateArray.Add(StateEnum.State_Move, new CatMoveState());
        _stateArray.Add(StateEnum.State_Attack, new RangeAttackState());
      
        _stateArray.Add(StateEnum.State_GameOver, new GameOverState());
        _stateArray.Add(StateEnum.State_Die, new DieState());
        _stateArray.Add(StateEnum.State_Repel, new RepelState());
        _stateArray.Add(StateEnum.State_StopMove, new StopMoveState());

        // Drop, attack and die are the only animation states given a sound.
        _stateSound.Add(UnitAnimStates.drop, "Sound/military/cat_drop");
        _stateSound.Add(UnitAnimStates.attack, "Sound/military/cat_attack_01");
        _stateSound.Add(UnitAnimStates.die, "Sound/military/cat_death");
		
        // Starts in Fall with Gravity as the global state, the same setup as the other ground
        // units here.
        _stateMachine.SetCurrentState(GetState(StateEnum.State_Fall));
        _stateMachine.SetGlobalState(GetState(StateEnum.State_Gravity));
    }
}
