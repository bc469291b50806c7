/*
 * Turns a MagicAttack event into one of three area effects, chosen by the first ';'-separated
 * field of the skill's effectParam. Types 1 and 2 start StartEffect as a coroutine, which shows a
 * scaled range marker and a countdown bar for intervalTime × count seconds. They also register
 * BloodReturn or AddAttack with the timer, and those methods read the timer's argument array by
 * index. Type 3 runs AttackBuilding once, which damages the units in range and the single nearest
 * building.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core.Asset;
using Core.MVC;
using Core.Managers;

/// <summary>
/// 技能控制器
/// </summary>
public class CtrMagicAttack:Controller 
{
    /// <summary>
    /// 显示效果及技能效果
    /// </summary>
    /// <param name="objs">Objs.</param>
    private void MagicAttackHandle(object[] objs)
    {
        // The payload has a fixed layout: index 0 must be a boxed Vector3 and index 1 the
        // ModelMagic.
        Vector3 touchPos=(Vector3)objs[0];
        ModelMagic model=objs[1] as ModelMagic;
       
        string []paramlist=model.GetData.effectParam.Split(';');
        // For example, effectParam "1;50" gives type 1 and a second field of 50. A type other than
        // 1, 2 or 3 matches no branch and does nothing. int.Parse throws if the first field is not
        // a number.
        int type=int.Parse(paramlist[0]);
        
        //恢复血量——主堡
        if(type==1)
        {
            //游戏主堡回血
		    Core.Managers.CoroutineManager.StartCoroutine(StartEffect(touchPos,model.Range,model.GetData.intervalTime*model.GetData.count,"Indicator/Prefab/PropEffect"));
		    // The args layout must match what BloodReturn reads: index 1 is the position, index 2
		    // the range, and index 3 the heal amount parsed from the second effectParam field.
		    ToolSingleton<ManagerTimer>.Instance.addCountTimeCallBack(model.GetData.intervalTime,BloodReturn,new object[]{model.GetData.count,touchPos,model.Range,int.Parse(paramlist[1])});
	    }
    
        //敌方随机部队及固定值范围buff
	    if(type==2)
        {
          // The effect lasts intervalTime × count, so 0.5 s × 6 gives 3 s for the marker and the
          // countdown.
          Core.Managers.CoroutineManager.StartCoroutine(StartEffect(touchPos,model.Range,model.GetData.intervalTime*model.GetData.count,"Indicator/Prefab/PropEffect2"));
          // AddAttack rereads the bonus from the magic's own effectParam, so only the position
          // (index 1) and the ModelMagic (index 2) are needed.
          ToolSingleton<ManagerTimer>.Instance.addCountTimeCallBack(model.GetData.intervalTime,AddAttack,new object[]{model.GetData.count,touchPos,model});
		  
		}
	    
        //建筑物攻击――道具
        if(type==3)
        {
            // The radius comes from GetData.range and the damage from the second effectParam
            // field.
            Core.Managers.CoroutineManager.StartCoroutine(AttackBuilding(touchPos,model.GetData.range,int.Parse(paramlist[1])));
        }
    }
    
    
    /// <summary>
    /// Regists the event handle.
    /// </summary>
    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.MagicAttack, MagicAttackHandle);
    }


    /// <summary>
    /// 道具攻击
    /// </summary>
    /// <returns></returns>
    /// <param name="pos">Position.</param>
    /// <param name="range">Range.</param>
    /// <param name="damage">Damage.</param>
    private IEnumerator AttackBuilding(Vector3 pos, int range,int damage)
    {
        ModelGrid modelGrid = ModelBattlefield.Instance.modelGrid;
        List<SingleGridInfo> grids = new List<SingleGridInfo>();
        grids = modelGrid.GetNonemptyGridAround(pos, range);

        // Every unit on layer 11 inside the sphere takes the damage. Buildings on layers 14–18 are
        // searched separately below, and only the nearest of them is hit.
        Collider[] _colliders = Physics.OverlapSphere(pos, range, 1 << 11);
        foreach (Collider col in _colliders)
        {
            // Each collider on this layer is expected to carry a View. Colliders whose model is
            // not a ModelUnit are skipped.
            ModelUnit modelTarget=col.gameObject.GetComponent<View>().MyModel as ModelUnit;
            if(modelTarget==null)
                continue;

            ModelBattlefield.Instance.modelMilitary.UnitGetAttack(modelTarget, damage);

            // Only units that ConstantFun classifies as defense military refresh the game window's
            // HP bar, which then shows their life after the damage.
            if (ConstantFun.IsDefenseMilitary(int.Parse(modelTarget.UnitID)))
            {
                UIGame battle = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
                battle.UpdateHPBar(modelTarget.CurLife, modelTarget.MaxLife);
            }
        }

        Collider[] buildingColliders = Physics.OverlapSphere(pos, range, 1 << 14 | 1 << 15 | 1 << 16 | 1 << 17 | 1 << 18);
        // With no building in range, the coroutine ends here, before Aggregate, which would throw
        // on an empty array.
        if (buildingColliders.Length==0)
        {
            yield break;
        }
        // Aggregate keeps whichever collider is closer to pos; on a tie the earlier one stays.
        Collider nearestCollider = buildingColliders.Aggregate((crtMin, next) => 
            Vector3.Distance(next.transform.position, pos) < Vector3.Distance(crtMin.transform.position, pos) ? next : crtMin);
        
        // The hit collider sits on a child object, so the ViewBlock is looked up on its parent.
        GameObject target = nearestCollider.gameObject.transform.parent.gameObject;
        ViewBlock block = target.GetComponent<ViewBlock>();
        (block.MyModel as ModelBlock).GetAttack(damage);

        yield break;
    }


    /// <summary>
    /// 生成道具的范围效果及倒计时条
    /// </summary>
    /// <returns>The effect.</returns>
    /// <param name="pos">Position.</param>
    /// <param name="deltaSeconds">Delta seconds.</param>
    private IEnumerator StartEffect(Vector3 pos, int range, float deltaSeconds,string effectName)
    {
        GameObject lifebar = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset("UserInterface/Prefab/Countdown");
        ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset("UserInterface/Prefab/Countdown", lifebar, UIManager.GetInstance().uiroot);
        lifebar = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset("UserInterface/Prefab/Countdown");
        // The countdown bar is placed at pos, given the full duration, and then parented under the
        // UI root.
        lifebar.GetComponent<ToolCountdown>().Init(pos, deltaSeconds);  
        lifebar.transform.parent = UIManager.GetInstance().uiroot;

        GameObject propEffect = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(effectName);
        propEffect.transform.position=pos;
        // The effect is scaled to the diameter on x and y: range 3 gives 6 × 6, with z left at 1.
        propEffect.transform.localScale = new Vector3(2 * range, 2 * range, 1);
        yield return new WaitForSeconds(deltaSeconds);


        // Unity's object test is false for destroyed objects, so anything destroyed during the
        // wait is not reclaimed.
        if (propEffect)
            ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(effectName, propEffect);
        if (lifebar)
            ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset("UserInterface/Prefab/Countdown", lifebar, UIManager.GetInstance().uiroot);
    }
    
    
    /// <summary>
    /// 恢复血量——主堡
    /// </summary>
    /// <returns>The return.</returns>
    /// <param name="args">Arguments.</param>
    public IEnumerator BloodReturn(object[] args)
    {
        Vector3 pos=(Vector3)(args[1]);
        int range =(int)(args[2]);
        int addLife=(int)(args[3]);
        
        // Every unit on layer 10 inside the sphere is healed by the same fixed amount. The whole
        // body runs in one step before yield break.
        Collider[] _colliders = Physics.OverlapSphere(pos, range, 1 << 10);
        foreach (Collider col in _colliders)
       {
            ModelUnit modelTarget=col.gameObject.GetComponent<View>().MyModel as ModelUnit;
            if(modelTarget==null)
                continue;
            ModelBattlefield.Instance.modelMilitary.UnitBloodReturn(modelTarget, addLife);
           
       }
        yield break;
    }
    
    
    /// <summary>
    /// 敌方随机部队及固定值范围攻击加成
    /// </summary>
    /// <returns>The attack.</returns>
    /// <param name="args">Arguments.</param>
    public IEnumerator AddAttack(object[] args)
    {
        Vector3 pos=(Vector3)(args[1]);
        ModelMagic magic=(ModelMagic)(args[2]);
        // The bonus is the second effectParam field, and the skill data's continueTime is passed
        // along with it as a duration.
        string[] param=magic.GetData.effectParam.Split(';');
        Collider[] _colliders = Physics.OverlapSphere(pos, magic.Range, 1 << 10);
        foreach (Collider col in _colliders)
       {
            ModelUnit modelTarget=col.gameObject.GetComponent<View>().MyModel as ModelUnit;
            if(modelTarget==null)
                continue;
            ModelBattlefield.Instance.modelMilitary.UnitAddAttack(modelTarget, int.Parse(param[1]),magic.GetData.continueTime);
       }
        yield break;
    }
}
