/*
 * Registers mortar search and attack states with the building's state machine and starts it in
 * search.
 */
using UnityEngine;

public class ViewMortarTower : ViewDefense 
{
    public Transform targetPos;

    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);

        theCore.Init((model as ModelDefense).theCore);

        _stateArray.Add(StateEnum.State_Search, new MortarSearch());
        // targetPos.position is captured once here, so later movement of that transform is not
        // seen.
        _stateArray.Add(StateEnum.State_Attack, new MortarAttack(targetPos.position));

        _stateMachine.SetCurrentState(GetState(StateEnum.State_Search));
    }
}
