/*
 * Single-target defense block. InitAI configures a search and an attack from the core defense
 * model and starts searching. A found target goes to the attack, which sets the attack animation
 * flag. A finished attack restarts the search and sets idle.
 */
using UnityEngine;

public class ViewCoreDefense : ViewBlock {

	// Use this for initialization
	public override void  Init   (Core.MVC.Model model)
	{
		base.Init(model);

        RegistToGrid(GridItemType.Defense);
	}
	
    /// <summary>
    /// Must follow Init, which resets both AI fields to null; both components share the model's
    /// search radius and attack interval.
    /// </summary>
    public void InitAI(DefenseAISearch aiSearch, DefenseAIAttack aiAttack)
    {
        _aiSearch = aiSearch;
        _aiAttack = aiAttack;
        ModelCoreDefense mcd = _myModel as ModelCoreDefense;
        ((DefenseAISearch)_aiSearch).Init(firePos, mcd.searchRadius, mcd.attackInterval, 1024);
        ((DefenseAIAttack)_aiAttack).Init(firePos, mcd.modelBullet, mcd.searchRadius, mcd.attackInterval);
        _aiSearch.AddFinishAction(SearchFinish);
        _aiAttack.AddFinishAction(AttackFinish);


        _aiSearch.Active();
        _aiAttack.Disabled();

        if (_myAni)
        {
            _myAni.SetBool("idle", true);
        }
    }

    void SearchFinish()
    {
        ((DefenseAIAttack)_aiAttack).Active(((DefenseAISearch)_aiSearch).target);

        if (_myAni)
        {
            _myAni.SetBool("attack", true);
        }
    }

    void AttackFinish()
    {
        _aiSearch.Active();

        if (_myAni)
        {
            _myAni.SetBool("idle", true);
        }
    }

    public void SetDestoryAction(System.Action action)
    {
        _coreDestory = action;
    }

}
