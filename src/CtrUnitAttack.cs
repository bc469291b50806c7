/*
 * Routes unit combat events to the models and the battle UI. Block attacks and unit-on-unit
 * attacks apply the damage in the payload, and unit-on-unit attacks also refresh the game window's
 * HP bar. A military death passes its string ID to the game target's life count.
 */
using UnityEngine;
using Core.MVC;

public class CtrUnitAttack : Controller
{
    /// <summary>
    /// Units the attack handle.
    /// </summary>
    /// <param name="objs">Objects.</param>
    void UnitAttackHandle(object[] objs)
    {
        ModelBlock modelBlcok= objs[0] as ModelBlock;
        // A payload whose first element is not a ModelBlock is ignored.
        if(modelBlcok == null)
            return;
        
        int damage = (int)objs[1];

        modelBlcok.GetAttack(damage);
    }

    /// <summary>
    /// Units the die handle.
    /// </summary>
    /// <param name="objs">Objects.</param>
    void UnitDieHandle(object[] objs)
    {
        var game = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
        // With no game window open, the death is not recorded on screen.
        if (game == null)
        {
            return;
        }

        game.GameTarget.UpdateUnitLifeCount((string)(objs[0]));
    }


    /// <summary>
    /// Units the attack unit handle.
    /// </summary>
    /// <param name="objs">Objects.</param>
    void UnitAttackUnit(object[] objs)
    {
        ModelUnit modelUnit = objs[0] as ModelUnit;
        if (modelUnit == null)
            return;

        int damage = (int)objs[1];
        modelUnit.GetAttack(damage);

        // The HP bar shows the unit's life after the damage. Without a game window, only the model
        // changes.
        var game = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
        if (game != null)
            game.UpdateHPBar(modelUnit.CurLife, modelUnit.MaxLife);
    }

    void AttackBossHandle(object[] objs)
    {
    }

    public override void RegistEventHandle()
    {

        this.AddEventHandler(EventTypes.UnitAttack, UnitAttackHandle);
        this.AddEventHandler(EventTypes.MilitaryDie, UnitDieHandle);
        this.AddEventHandler(EventTypes.UnitAttackUnit, UnitAttackUnit);
        this.AddEventHandler(EventTypes.AttackBoss, AttackBossHandle);
    }
}
