/*
 * Bomb room view. Init binds the core, ceiling and both walls to their models, wires bomb search
 * and attack AI, and registers BombCoreDestory as the bomb action. The handler deals 10000 damage
 * to the core and to each still-standing ceiling or wall, shows collapse smoke at the room, and
 * shakes the screen.
 */
using UnityEngine;
using Core.Asset;

public class ViewBombRoom : ViewBombDefense
{
    public ViewCeiling theCeiling;
    public ViewWall wallLeft;
    public ViewWall wallRight;

	public override void Init(Core.MVC.Model model)
    {
        base.Init(model);
        theCore.Init((model as ModelDefense).theCore);
        theCeiling.Init((model as ModelDefense).theCeiling);
        wallLeft.Init((model as ModelDefense).leftWall);
        wallRight.Init((model as ModelDefense).rightWall);

        //配置AI
        DefenseAIBombSearch search = ((theCore.gameObject).Get<DefenseAIBombSearch>());
        DefenseAIBombAttack attack = (theCore.gameObject.Get<DefenseAIBombAttack>());
        theCore.InitAI(search, attack);
        theCore.SetBombAction(BombCoreDestory);
    }

    /// <summary>
    /// Damage is applied through the models, while isAlive is read from the views.
    /// </summary>
    void BombCoreDestory()
    {
        (MyModel as ModelDefense).theCore.GetAttack(10000);
        if(theCeiling.isAlive)
           (MyModel as ModelDefense).theCeiling.GetAttack(10000);
        if(wallLeft.isAlive)
           (MyModel as ModelDefense).leftWall.GetAttack(10000);
        if(wallRight.isAlive)
           (MyModel as ModelDefense).rightWall.GetAttack(10000);
        GameObject obj = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset("Building/Prefab/CollapseSmoke");
        obj.transform.position = transform.position;
        // Switching off then on re-runs the object's enable logic even if the pooled instance came
        // back already active.
        obj.SetActive(false);
        obj.SetActive(true);
        // Handed back to the factory under the same path it was fetched with.
        ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset("Building/Prefab/CollapseSmoke", obj, 1.0f);

        // The battlefield manager wins when present, the activity manager is the fallback, and
        // with neither there is no shake.
        if(ManagerBattlefield.Instance)
            ManagerBattlefield.Instance.EnableShake();
        else if(ManagerActivity.Instance)
        {
            ManagerActivity.Instance.EnableShake();
            
        }
    }
}
