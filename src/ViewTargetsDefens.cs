/*
 * Multi-target defense block that sets up its search and attack from the core defense model,
 * including attack height, and starts searching. A finished search passes its targets and side to
 * the attack, and a finished attack calls the search's Active directly, so the two alternate.
 */
using UnityEngine;

public class ViewTargetsDefens : ViewBlock {

	// Use this for initialization
	public override void  Init   (Core.MVC.Model model)
	{
		base.Init(model);

        RegistToGrid(GridItemType.Defense);
	}
	
    public void InitAI(DefenseAITargetsSearch aiSearch, DefenseAITargetsAttack aiAttack)
    {
        _aiSearch = aiSearch;
        _aiAttack = aiAttack;
        ModelCoreDefense mcd = _myModel as ModelCoreDefense;
        ((DefenseAITargetsSearch)_aiSearch).Init(firePos, mcd.searchRadius, mcd.attackInterval, 1024);
        ((DefenseAITargetsAttack)_aiAttack).Init(firePos, mcd.modelBullet, mcd.searchRadius, mcd.attackInterval,mcd.attackHeight);
        _aiSearch.AddFinishAction(SearchFinish);
        _aiAttack.AddFinishAction(_aiSearch.Active);


        _aiSearch.Active();
    }

    void SearchFinish()
    {
        ((DefenseAITargetsAttack)_aiAttack).Active(((DefenseAITargetsSearch)_aiSearch).targets, ((DefenseAITargetsSearch)_aiSearch).leftOrRight);
    }
}
