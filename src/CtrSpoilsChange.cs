/*
 * Plays the coin sound when the dropped amount is nonzero, then passes the amount, zero included,
 * to RobGold.
 */
using UnityEngine;
using Core.MVC;

public class CtrSpoilsChange:Controller
{
    void SpoilsChangeHandler(object[] objs)
    {
        int dropGold=(int)objs[0];
        if(dropGold !=0)
        ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/steal_coins_01");
        
        ModelBattlefield.Instance.modelRecord.RobGold(dropGold);
    }
    
    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.SpoilsChange,SpoilsChangeHandler);
    }

}
