/*
 * Binds targetCore to the model's core and gives it a tornado attack component, found with
 * GetComponent, as its only AI.
 */
using UnityEngine;

public class ViewTornadoTower : ViewBuilding
{
    public ViewArtilleryDefense targetCore;

    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);

        targetCore.Init((model as ModelDefense).theCore);
		DefenseAITornadoAttack attack = 
			(targetCore.gameObject.GetComponent<DefenseAITornadoAttack>());
        targetCore.InitAI(attack);
    }
}
