/*
 * Cannon tower view. Init binds the core, ceiling and walls to their models, wires cannon search
 * and attack AI, and registers CoreDestoryAction for when the core is destroyed. That action
 * collapses each wall whose support point sits over an empty grid cell.
 */
using UnityEngine;

public class ViewCannonTower : ViewDefense
{
	public ViewCeiling theCeiling;
    public ViewWall wallLeft;
    public ViewWall wallRight;
	
    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);
		theCore.Init((model as ModelDefense).theCore);
        // Registration before the walls are initialized is fine, since they are read only when the
        // action fires.
        theCore.SetDestoryAction(CoreDestoryAction);
        theCeiling.Init((model as ModelDefense).theCeiling);
		wallLeft.Init((model as ModelDefense).leftWall);
		wallRight.Init((model as ModelDefense).rightWall);
        DefenseAICannonSearch search = ((theCore.gameObject).Get<DefenseAICannonSearch>());
        DefenseAICannonAttack attack = (theCore.gameObject.Get<DefenseAICannonAttack>());
        theCore.InitAI(search, attack);
    }

    public void CoreDestoryAction()
    {
        SingleGridInfo checkPos = ModelBattlefield.Instance.modelGrid.GetGridInfoByPos(wallLeft.supportPoint.position);
        // A null cell, such as a point off the grid, leaves the wall standing.
        if (checkPos != null && checkPos.IsEmpty())
        {
            (wallLeft.MyModel as ModelBlock).Collapse();
        }
        checkPos = ModelBattlefield.Instance.modelGrid.GetGridInfoByPos(wallRight.supportPoint.position);
        if (checkPos != null && checkPos.IsEmpty())
        {
            (wallRight.MyModel as ModelBlock).Collapse();
        }
    }
}
