/*
 * Initializes a hailstone tower: it binds the core to the model's core and pairs hailstone search
 * and attack components as its AI.
 */
using UnityEngine;

public class ViewHailstoneTower : ViewDefense
{
	public override void Init(Core.MVC.Model model)
    {
        base.Init(model);
		
        theCore.Init((model as ModelDefense).theCore);
        DefenseAIHailstoneSearch search = ((theCore.gameObject).Get<DefenseAIHailstoneSearch>());
        DefenseAIHailstoneAttack attack = (theCore.gameObject.Get<DefenseAIHailstoneAttack>());
        theCore.InitAI(search, attack);
    }
}
