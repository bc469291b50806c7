/*
 * Binds targetCore to the model's core and gives it a single artillery attack component, found
 * with GetComponent, as its AI.
 */
using UnityEngine;

public class ViewArtilleryTower : ViewBuilding
{
    public ViewArtilleryDefense targetCore;

    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);

        targetCore.Init((model as ModelDefense).theCore);
		DefenseAIArtilleryAttack attack = 
			(targetCore.gameObject.GetComponent<DefenseAIArtilleryAttack>());
        targetCore.InitAI(attack);
    }
}
