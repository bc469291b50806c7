/*
 * Bomb block that stays idle until hit: the first hit enables the bomb search, and its single scan
 * hands the targets to the bomb attack. When the attack finishes, the search is disabled and the
 * optional bomb callback runs. The hit handler is overridden, so this block shows no red flash or
 * lifebar.
 */
using UnityEngine;

public class ViewBombBlock : ViewBlock {

    System.Action _bombAction;

    DefenseAIBombSearch _bombSearch;
    DefenseAIBombAttack _bombAttack;

    public override void  Init   (Core.MVC.Model model)
	{
		base.Init(model);

        RegistToGrid(GridItemType.Defense);
	}
	
    public void InitAI(DefenseAIBombSearch aiSearch, DefenseAIBombAttack aiAttack)
    {
        _bombSearch = aiSearch;
        _bombAttack = aiAttack;
        ModelCoreDefense mcd = _myModel as ModelCoreDefense;
        _bombSearch.Init(firePos, mcd.searchRadius, mcd.attackInterval, 1024);
        _bombAttack.Init(firePos, mcd.modelBullet, mcd.searchRadius, mcd.attackInterval, mcd.attackHeight);
        _bombSearch.AddFinishAction(SearchFinish);
        _bombAttack.AddFinishAction(AttackFinish);


        _bombSearch.Disabled();
        _bombAttack.Disabled();
    }

    void SearchFinish()
    {
        _bombAttack.Active(_bombSearch.targets, 0);
    }

    public override void GetAttackHandle(object[] objs)
    {
        if (!_bombSearch.enabled)
        {
            _bombSearch.Active();
        }
    }


    void AttackFinish()
    {
        _bombSearch.Disabled();

        if (_bombAction != null)
        {
            _bombAction();
        }
    }


    public void SetBombAction(System.Action action)
    {
        _bombAction = action;
    }
}
