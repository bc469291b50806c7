/*
 * View for an artillery defense: Init registers it on the grid as a defense and sets it idle, and
 * InitAI gives the defense model's bullet and attack settings to the targeting AI, activates it
 * and starts the attack animation.
 */
using UnityEngine;
using Core.MVC;

public class ViewArtilleryDefense : ViewBlock
{
	public ViewArtilleryDefense()
	{

	}

	public override void Init (Model model)
	{
		base.Init (model);
		RegistToGrid(GridItemType.Defense);
		if (_myAni)
			_myAni.SetBool("idle", true);
	}

	public void InitAI(DefenseAITargetsAttack aiAttack)
	{
		_aiAttack = aiAttack;
		ModelCoreDefense model = _myModel as ModelCoreDefense;
		((DefenseAITargetsAttack)_aiAttack).Init(firePos, model.modelBullet, model.searchRadius, model.attackInterval, model.attackHeight);
		_aiAttack.Active();
		if (_myAni)
			_myAni.SetBool("attack", true);
	}
}
