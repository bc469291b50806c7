/*
 * Binds targetCore to the model's core and gives it a Timbo attack component as its only AI.
 */
using UnityEngine;

public class ViewTimboTower : ViewBuilding
{
    public ViewArtilleryDefense targetCore;

    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);
		
        targetCore.Init((model as ModelDefense).theCore);
        DefenseAITimboAttack attack = targetCore.gameObject.Get<DefenseAITimboAttack>();
        targetCore.InitAI(attack);
    }
}
