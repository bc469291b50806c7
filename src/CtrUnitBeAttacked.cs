/*
 * Forwards damage, knock-back, attack-speed slow, movement stop and splash events to the military
 * model. Each handler unboxes a fixed payload layout, so a sender must pass the exact types: an
 * int damage; a float distance with an int count; an int percent with a float time; or a float
 * duration. Splash damage hits every unit on layer 10 within the bullet's param1 radius.
 */
using UnityEngine;
using Core.MVC;
using Core.Managers;
using Core.Asset;

/// <summary>
/// 士兵被攻击控制器
/// </summary>
public class CtrUnitBeAttacked : Controller
{
    /// <summary>
    /// 被攻击
    /// </summary>
    /// <param name="objs">Objs.</param>
    void UnitBeAttackedHandle(object[] objs)
    {
        ModelUnit unit = objs[0] as ModelUnit;
		int damageVal = (int)objs[1];
        ModelBattlefield.Instance.modelMilitary.UnitGetAttack(unit, damageVal);
    }

    /// <summary>
    /// 击退事件
    /// </summary>
    /// <param name="objs">Objs.</param>
    void UnitBeRepelHandle(object[] objs)
    {
		ModelUnit unit = objs[0] as ModelUnit;
		// objs[1] must be a boxed float and objs[2] a boxed int; a boxed int distance would fail
		// to unbox as a float.
		float distence = (float)objs[1];
		int repelCount = (int)objs[2];
        ModelBattlefield.Instance.modelMilitary.UnitRepel(unit, distence, repelCount);
    }

    /// <summary>
    /// 减少攻速事件
    /// </summary>
    /// <param name="objs">Objs.</param>
    void UnitSubAttackSpeedHandle(object[] objs)
    {
        ModelUnit unit = objs[0] as ModelUnit;
        int attackSpeedPercent = (int)objs[1];
        float time = (float)objs[2];

        
        ModelBattlefield.Instance.modelMilitary.SubAttackSpeed(unit, attackSpeedPercent, time);
    }

    /// <summary>
    /// 减速事件
    /// </summary>
    /// <param name="objs">Objs.</param>
    void UnitStopMoveHandle(object[] objs)
    {
        ModelBattlefield.Instance.modelMilitary.StopMove(objs[0] as ModelUnit, (float)objs[1]);
    }
    
    /// <summary>
    /// 范围伤害时间的处理
    /// </summary>
    /// <param name="objs">Objs.</param>
    void UnitByRangeDamageHandle(object []objs)
    {
        Vector3 pos=(Vector3)(objs[0]);
        ModelBullet bullet=objs[1] as ModelBullet;
        
        // param1 serves as the splash radius, and each unit inside it takes the full bullet
        // damage, with no falloff by distance.
        Collider[] _colliders = Physics.OverlapSphere(pos,bullet.param1, 1 << 10);
       foreach (Collider col in _colliders)
       {
           ModelUnit modelTarget=col.gameObject.GetComponent<View>().MyModel as ModelUnit;
		   if(modelTarget==null)
               continue;
		   ModelBattlefield.Instance.modelMilitary.UnitGetAttack(modelTarget,bullet.damage);
       }
    }


    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.UnitBeAttacked, UnitBeAttackedHandle);
        AddEventHandler(EventTypes.UnitBeRepel, UnitBeRepelHandle);
        AddEventHandler(EventTypes.UnitSubAttackSpeed, UnitSubAttackSpeedHandle);
        AddEventHandler(EventTypes.UnitStopMove, UnitStopMoveHandle);
        AddEventHandler(EventTypes.UnitByRangeDamage,UnitByRangeDamageHandle);
    }
}
