using UnityEngine;
using Core.MVC;

public class CtrSpoilsChange:Controller
{
    void SpoilsChangeHandler(object[] objs)
    {
        int defaultMoney=(int)objs[0];
        // The sound plays only when the amount is nonzero, but RobGold is always called.
        if(defaultMoney !=0)
        ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/steal_coins_01");
        
        ModelBattlefield.Instance.modelRecord.RobGold(defaultMoney);
    }
    
    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.SpoilsChange,SpoilsChangeHandler);
    }

}
