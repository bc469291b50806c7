/*
 * Resolves a missile explosion into damage or freezing for units and for grid blocks. A circular
 * missile (radius > 0) checks every unit on layer 11 inside the sphere and collects the nonempty
 * grid cells around the point. Any other missile probes a width × height cross with at most two
 * raycasts and collects the grid cells of that rectangle. The blocks on the collected cells are
 * then hit once each, with attack or freeze chosen by the missile type.
 */
using UnityEngine;
using Core.MVC;
using System.Collections.Generic;

//爆炸伤害
//受爆炸伤害的部队:和爆炸点的直线距离小于爆炸半径的敌方部队
//可以被爆炸受伤的模块:爆炸范围内的模块
public class CtrMissileExplode : Controller
{
    /// <summary>
    /// 导弹爆炸伤害处理
    /// </summary>
    /// <param name="objs">Objects.</param>
	void MissileExplodeHandle(object[] objs)
	{
        // MissileExplode on the military model is called on every explosion, before the payload is
        // read.
        ModelBattlefield.Instance.modelMilitary.MissileExplode();

        Vector3 pos = (Vector3)(objs[0]);
        ModelMissile theMissile=objs[1] as ModelMissile;
		ModelGrid modelGrid=ModelBattlefield.Instance.modelGrid;
        List<SingleGridInfo> gridList=new List<SingleGridInfo>();

        /////////////////////////圆形导弹/////////////
        if(theMissile.radius>0)
        {
    		gridList=modelGrid.GetNonemptyGridAround(pos,theMissile.radius);
			Collider[] _colliders = Physics.OverlapSphere(pos, theMissile.radius, 1 << 11);
		    foreach (Collider col in _colliders)
	        {
	        	    ModelUnit modelTarget=col.gameObject.GetComponent<View>().MyModel as ModelUnit;
		            if(modelTarget==null)
		                continue;
                  
                    //减血
                    if (theMissile._type == ModelMissile.MissileType.MT_Attack)
                    {
                        ModelBattlefield.Instance.modelMilitary.UnitGetAttack(modelTarget, theMissile.damage);
                       
                        if(ConstantFun.IsDefenseMilitary(int.Parse(modelTarget.UnitID)))
                        {
                            UIGame battle = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
                            battle.UpdateHPBar(modelTarget.CurLife, modelTarget.MaxLife);
                        }
                    }
                    //减速
                    if (theMissile._type == ModelMissile.MissileType.MT_Frozen)
                    {
                        modelTarget.StopMove(theMissile._param);
                    }
            }
        }
        ////////////////////矩形导弹/////////////////////
        else
        {
            gridList=modelGrid.GetNonemptyGrid(pos,theMissile.width,theMissile.height);
            
            Debug.DrawLine(pos+Vector3.left*theMissile.width,pos-Vector3.left*theMissile.width);
            RaycastHit hit;
            // The horizontal ray starts width to the left and runs 2 × width, so width 3 at x = 10
            // spans x 7 to 13. Only the first unit it hits is damaged, and the vertical ray is
            // tried only when the horizontal one hits nothing.
            if (Physics.Raycast(pos+Vector3.left*theMissile.width, Vector3.right, out hit, theMissile.width*2, 1 << 11))
            {
                ModelUnit modelTarget=hit.transform.gameObject.GetComponent<View>().MyModel as ModelUnit;
                ModelBattlefield.Instance.modelMilitary.UnitGetAttack(modelTarget, theMissile.damage);
            }
            else if(Physics.Raycast(pos + Vector3.up * theMissile.height,Vector3.down, out hit,theMissile.height * 2, 1 << 11))
            {
                ModelUnit modelTarget=hit.transform.gameObject.GetComponent<View>().MyModel as ModelUnit;
                ModelBattlefield.Instance.modelMilitary.UnitGetAttack(modelTarget, theMissile.damage);
            }
            Debug.DrawLine(pos+Vector3.up*theMissile.height,pos-Vector3.up*theMissile.height);
        }

        //////////////////对建筑物减血/////////////////
  		if(gridList.Count==0)
            return;
		// The dictionary is keyed by grid item, so a block spanning several collected cells is hit
		// once. For example, a block on four cells gets one entry holding the missile's damage.
		Dictionary<GridItemInfo,int> blockDemages=new Dictionary<GridItemInfo, int>();
		
		gridList.ApplyAllItem(item=>
		                      {
									item.ItemList.ApplyAllItem(gridInfo=>
									{
										if(!blockDemages.ContainsKey(gridInfo))
										{
											blockDemages.Add(gridInfo,theMissile.damage);
										}                                                   
									});
		                        });
		
		// Frozen blocks receive both the damage value and _param. Missile types other than attack
		// and frozen leave blocks unchanged.
		if(theMissile._type == ModelMissile.MissileType.MT_Attack)
			blockDemages.ApplyAllItem(item=>{
								(item.Key.ItemModel as ModelBlock).GetAttack(item.Value);
							});
		else if(theMissile._type == ModelMissile.MissileType.MT_Frozen)
			blockDemages.ApplyAllItem(item=>{
							(item.Key.ItemModel as ModelBlock).Frozen(item.Value,theMissile._param);
						});
	}

	public override void RegistEventHandle() {
		
		this.AddEventHandler(EventTypes.MissileExplode, MissileExplodeHandle);
	}
}
