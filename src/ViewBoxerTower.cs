/*
 * Initializes a boxer tower: it binds the core to the model's core and pairs boxer search and
 * attack components as its AI.
 */
using UnityEngine;

public class ViewBoxerTower : ViewDefense
{
    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);
        theCore.Init((model as ModelDefense).theCore);
        DefenseAIBoxerSearch search = ((theCore.gameObject).Get<DefenseAIBoxerSearch>());
        DefenseAIBoxerAttack attack = (theCore.gameObject.Get<DefenseAIBoxerAttack>());
        theCore.InitAI(search, attack);
    }
}
