/*
 * Initializes the view and binds its core to the defense model's core, with no AI.
 */
using UnityEngine;

public class ViewAbstacle : ViewDefense
{
    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);

		theCore.Init((model as ModelDefense).theCore);
    }
}
