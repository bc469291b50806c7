/*
 * Keeps purchases and currency displays in step with the values kept in PlayerPrefs.
 * StaminaExchange prices stamina in diamonds and, on confirm, moves the values between the
 * staminaID and diamondID keys. It then raises DiamondChange, which DiamondChangeHandle answers by
 * redrawing the top bar's diamond count. UpdateGoldHandle pushes the stored gold to each open
 * window that shows it.
 */
using UnityEngine;
using Core.MVC;

/// <summary>
/// UI逻辑处理控制器
/// </summary>
public class CtrUILogic : Controller
{
    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.StaminaExchange, StaminaExchange);
        AddEventHandler(EventTypes.GoldUpdate, UpdateGoldHandle);
        AddEventHandler(EventTypes.DiamondChange, DiamondChangeHandle);
    }
    /// <summary>
    /// 体力兑换
    /// </summary>
    /// <param name="objs">Objects.</param>
    private void StaminaExchange(object[] objs)
    {
        int stamina=(int)objs[0];
        float diamondPerStamina=StaminaConfig.Instance().getFloat("buyCount");
        // The price truncates toward zero, so 15 stamina at 0.5 per stamina is 7.5 and costs 7
        // diamonds.
        int needDiamond=(int)(stamina * diamondPerStamina);
        UIManager.GetInstance().ShowStaminaExchange(stamina, needDiamond, "icon_tili",
                          delegate 
                          { 
                              UIManager.GetInstance().HideWindow(WindowID.WindowID_StaminaExchange);
                              int diamondID=50000;
                              int ownDiamond=PlayerPrefs.GetInt(diamondID.ToString(), 0);
                              // With too few diamonds, the shop opens for the diamond ID and
                              // nothing is changed.
                              if(needDiamond >ownDiamond)
                              {
                                   ShowWindowData showData = new ShowWindowData();
                                   showData.data = 50000;
                                   UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, showData);
                                  return;
                              }
                              else
                              {
                                  int staminaID=55001;
                                  PlayerPrefs.SetInt(staminaID.ToString(),PlayerPrefs.GetInt(staminaID.ToString(),0)+stamina);
                                  PlayerPrefs.SetInt(diamondID.ToString(),ownDiamond-needDiamond);
                                  
                                  var topbar=(UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
                                  // Unity's object test is false when the window is absent or
                                  // destroyed, so only live windows are updated.
                                  if(topbar)
                                  {
                                      topbar.SetDiamondCount(ownDiamond-needDiamond);
                                  }

                                  // The arguments follow DiamondChangeHandle's layout: the
                                  // diamonds spent, a false free flag, the stamina key and the
                                  // stamina added.
                                  NotifyManager.RaiseEvent(EventTypes.DiamondChange,needDiamond,false,staminaID,stamina);
                              }
                              
                          });
		
    }
    /// <summary>
    /// 金币数更新
    /// </summary>
    /// <param name="objs">Objects.</param>
    private void UpdateGoldHandle(object[] objs)
    {
        int goldID=50001;
        // Gold is reread from PlayerPrefs, so the event needs no payload. Each of the four windows
        // below is updated only if it is open.
        int gold = PlayerPrefs.GetInt(goldID.ToString(), 0);
        var topbar = (UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
        if(topbar)
        {
            topbar.GoldCount = gold.ToString();
        }
       
        var moneyEx = (UIMoneyExchange)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MoneyExchange);
        if(moneyEx)
        {
            moneyEx.GoldCount = gold.ToString();
        }
        
        var militaryUpgrade = (UIMilitaryUpgrade)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MilitaryUpgrade);
        if(militaryUpgrade)
        {
            militaryUpgrade.UpdateAllStuffCount();
        }
        
        var game = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
        if (game)
        {
            game.GoldCount = gold.ToString();
        }
      
        
    }

    /// <summary>
    /// 钻石数更新
    /// </summary>
    /// <param name="objs">Objects.</param>
    private void DiamondChangeHandle(object[] objs)
    {
        int diamondId = 50000;
        int oldReduceDia=(int)objs[0];
        bool isFree=(bool)objs[1];
        int propID=(int)objs[2];
        int propCount=(int)objs[3];
        var topbar = (UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
        if(topbar)
        {
             
             // The count is read from PlayerPrefs, not from the event, so it must already be saved
             // before the event is raised.
             topbar.SetDiamondCount(PlayerPrefs.GetInt(diamondId.ToString(),0));
        }
    }

    
}
