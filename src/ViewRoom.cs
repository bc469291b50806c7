/*
 * Room view. Init binds the core, ceiling and walls to the ModelRoom parts, copies BuildType, and
 * registers CoreDestoryAction. When the core is destroyed, each wall whose support point sits over
 * an empty grid cell collapses.
 */
using UnityEngine;

public class ViewRoom : ViewBuilding
{
    public ViewCoreRoom theCore;
    public ViewCeiling theCeiling;
    public ViewWall wallLeft;
    public ViewWall wallRight;

    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);
        theCore.Init((model as ModelRoom).theCore);
        theCore.SetDestoryAction(CoreDestoryAction);
        theCeiling.Init((model as ModelRoom).theCeiling);
        wallLeft.Init((model as ModelRoom).leftWall);
        wallRight.Init((model as ModelRoom).rightWall);
        BuildType = (model as ModelRoom).BuildType;
    }

    public void CoreDestoryAction()
    {
        // A null cell, such as a point off the grid, leaves that wall standing; each side is
        // checked on its own.
        SingleGridInfo checkPos = ModelBattlefield.Instance.modelGrid.GetGridInfoByPos(wallLeft.supportPoint.position);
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
