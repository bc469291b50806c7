/*
 * Two views. ViewTargetsDefense wires Timbo search together with artillery attack onto its core.
 * ViewBombDefense only exposes a bomb block core for subclasses.
 */
using UnityEngine;

public class ViewTargetsDefense : ViewBuilding
{
    public ViewTargetsDefens theCore;

    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);
        theCore.Init((model as ModelDefense).theCore);
        theCore.InitAI(theCore.gameObject.Get<DefenseAITimboSearch>(), theCore.gameObject.Get<DefenseAIArtilleryAttack>(false));
    }
}

public class ViewBombDefense : ViewBuilding
{
    public ViewBombBlock theCore;
}
