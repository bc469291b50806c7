/*
 * Handles taps, long presses and guide taps on the battlefield. A normal tap is ignored over UI.
 * If the current attack ID is neither a prop nor a missile and the ray hits layer 14, the tap
 * selects a tower. Otherwise the tap checks placement, missile stock or prop stock before
 * CreateMilitary spawns the selected attack at the tapped scene position. A prop with no stock
 * leads into a gold-for-diamond exchange dialog instead. Guide taps skip all checks, and a
 * MouseState of None clears the tower selection.
 */
using UnityEngine;
using Core.Asset;
using Core.MVC;

/// <summary>
/// 屏幕上被点击
/// </summary>
public class CtrScreenBeClick : Controller
{
    /// <summary>
    /// 点击屏幕处理
    /// </summary>
    /// <param name="objs">Objects.</param>
	void ClickMouseHandle(object[] objs)
	{
        Vector3 pos = (Vector3)(objs[0]);
        // The attack ID is the battlefield's current selection, and it decides every branch below.
        int attackID = ModelBattlefield.Instance.AttackID;

        if (UIManager.GetInstance().IsMouseOverUI)
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(pos);
	    RaycastHit hit;
        // The tower ray runs 100 units on layer 14, and the hit object's parent is expected to
        // hold the ViewBlock.
        if (!ConstantFun.IsProp(attackID) && !ConstantFun.IsMissile(attackID) && Physics.Raycast(ray, out hit, 100, 1 << 14))
        {
            ViewBlock tv = hit.transform.parent.gameObject.GetComponent<ViewBlock>();
			IndicatorManager.SelectTower(tv);
            return;
        }

        

		Vector3 scenePos = pos.ToScenePos();

        #region 容错处理
        // The game-over and play-state checks apply only when a ManagerBattlefield instance
        // exists; without one, the tap goes on.
        if (ManagerBattlefield.Instance)
        {
            if (ManagerBattlefield.Instance.IsGameOver || ToolSingleton<ManagerGameState>.Instance.GetState!=GameState.GS_Game_Play)
            {
                return;
            }
        }
        #endregion 

        //路径选择--添加兵种
        if (ConstantFun.IsMilitary(attackID))
        {
            // Units cannot be placed when a nonempty grid cell lies within 2 of the tapped point.
            if (ModelBattlefield.Instance.modelGrid.IsNonemptyGridAround(scenePos, 2))
                {
                    return;
                }
        }
        else if (ConstantFun.IsMissile(attackID))
        {
            // A missile with no stock opens the shop and launches nothing.
            if (!ModelBattlefield.Instance.modelInventory.CanUseInventory(attackID))
            {
                ShowWindowData showData = new ShowWindowData();
                showData.data = attackID;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, showData);
                return;
            }
        }
        else if (ConstantFun.IsProp(attackID) && !ModelBattlefield.Instance.modelInventory.CanUseInventory(attackID))
        {
			int useTimes=ModelBattlefield.Instance.modelInventory.GetUseCount(attackID);
			// The second key is the int stored in PlayerPrefs under the prop ID's string, with a
			// default of 1.
			EffectProp modelProp=CsvDoubleKeyManager.Instance.GetData<EffectProp>(attackID, PlayerPrefs.GetInt(attackID.ToString(), 1));
			// An empty or "0" buyCount means the prop cannot be bought, so only a message box is
			// shown.
			if(modelProp.buyCount.Equals(string.Empty)||modelProp.buyCount.Equals("0"))
			{
				UIManager.GetInstance().ShowMessageBox(modelProp.name+" use the number of zero，can no longer buy！", "ok", a =>
		                                                                                   {
		                                                                                   	  UIManager.GetInstance().CloseMessageBox();
		                                                                                   });
					return;
			}
			
			string []buycountStr=modelProp.buyCount.Split(';');
			// The price list is indexed by how many times the prop has been used, clamped to the
			// last entry. For example, "10;20;40" with 5 uses costs 40.
			if(useTimes >=buycountStr.Length)
			   useTimes=buycountStr.Length-1;
			
			int ownGoldCount=PlayerPrefs.GetInt(50001.ToString(),0);
			int needGoldCount=int.Parse(buycountStr[useTimes]);
			
			// If the player already has enough gold, or a cooldown is still running, the handler
			// shows this message and buys nothing.
			if(ownGoldCount >= needGoldCount|| ModelBattlefield.Instance.modelInventory.GetCDTime(attackID)>0)
			{
               UIManager.GetInstance().ShowErrorMessage("The cooling time is not！");
               return;
			}
              needGoldCount=needGoldCount-ownGoldCount;
              // Diamonds are charged only for the missing gold, times the ratio. Adding 0.5 makes
              // the int cast round to nearest, and the price has a floor of 1. For example, 25
              // missing gold at ratio 0.1 gives 2.5 + 0.5 = 3 diamonds.
              float needDiamond=(needGoldCount)*StuffExchange.Instance().getFloat(0,"ratio");
              needDiamond+=0.5f;
              if(needDiamond<1)
                   needDiamond=1;
			  UIManager.GetInstance().ShowStaminaExchange(needGoldCount,(int)needDiamond,"icon_jinbi",
			  delegate 
              { 
              	             UIManager.GetInstance().HideWindow(WindowID.WindowID_StaminaExchange);
                             int diamondID=50000;
                             int ownDiamond=PlayerPrefs.GetInt(diamondID.ToString(), 0);
                             // With too few diamonds, the shop opens on the diamond ID. Otherwise
                             // the missing gold is added and the diamonds deducted in PlayerPrefs.
                             if((int)needDiamond >ownDiamond)
                             {
                                  ShowWindowData showData = new ShowWindowData();
                                  showData.data = 50000;
                                  UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, showData);
                                 return;
                             }
                             else
                             {
                                 int goldID=50001;
                                 PlayerPrefs.SetInt(goldID.ToString(),PlayerPrefs.GetInt(goldID.ToString(),0)+needGoldCount);
                                 PlayerPrefs.SetInt(diamondID.ToString(),ownDiamond-(int)needDiamond);
                             }
                          });
               // The dialog only buys the gold; the prop is used with the next tap.
               return;
        }
        // Every path that does not return ends here.
        ModelBattlefield.Instance.modelMilitary.CreateMilitary(attackID, scenePos);
        var gameWindow = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
        // The countdown is shown only when the game window exists and the state is still play.
        if (gameWindow != null&&ToolSingleton<ManagerGameState>.Instance.GetState==GameState.GS_Game_Play)
        {
            
            gameWindow.ShowCountdown();
        }
	}
    
    /// <summary>
    /// 新手引导屏幕上被点击
    /// </summary>
    /// <param name="objs">Objects.</param>
    void GuideMouseHandle(object []objs)
    {
        Vector3 pos = (Vector3)(objs[0]);
        Vector3 scenePos = pos.ToScenePos();
        int attackID = ModelBattlefield.Instance.AttackID;
        // Guide taps spawn directly, with none of the UI, state, placement or stock checks.
        ModelBattlefield.Instance.modelMilitary.CreateMilitary(attackID, scenePos);
    }

	void LongPresseHandle(object []objs)
	{
		// A long press is handled exactly like a tap.
		ClickMouseHandle(objs);
	}
    
    //清楚选中的塔
    void MouseStateChange(object[] objs)
    {
        // The payload is a boxed int, so it is unboxed first and then cast to MouseState.
        MouseState mouseState = (MouseState)(int)objs[0];
        if(mouseState == MouseState.None)
            IndicatorManager.ClearSelectedTower();
    }
	
	public override void RegistEventHandle() {
		
		this.AddEventHandler(EventTypes.ClickMouse, ClickMouseHandle);
		this.AddEventHandler(EventTypes.LongPress, LongPresseHandle);
        this.AddEventHandler(EventTypes.GuideMouse, GuideMouseHandle);
        this.AddEventHandler(EventTypes.MouseStateChange, MouseStateChange);
	}
}
