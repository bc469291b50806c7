/*
 * Initializes an archer tower: it binds the core to the model's core, then pairs the archer search
 * and attack components on the core object as its AI.
 */
using UnityEngine;

public class ViewArcherTower : ViewDefense
{
    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);
        theCore.Init((model as ModelDefense).theCore);

        DefenseAIArcherSearch search = ((theCore.gameObject).Get<DefenseAIArcherSearch>());
        DefenseAIArcherAttack attack = (theCore.gameObject.Get<DefenseAIArcherAttack>());
        theCore.InitAI(search, attack);
    }
}
