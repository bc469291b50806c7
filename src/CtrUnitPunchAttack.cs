/*
 * Applies melee damage to the blocks in the grid cells around a point. Cells are gathered from a 3
 * × 2 area, and each block is damaged once even when it covers several of those cells.
 */
using UnityEngine;
using Core.MVC;
using System.Collections.Generic;
//近身伤害
public class CtrUnitPunchAttack : Controller {

	public override void RegistEventHandle() {
		
		this.AddEventHandler(EventTypes.UnitPunchAttack, UnitPunchAttackHandle);
	}

	void UnitPunchAttackHandle(object[]objs)
	{
		Vector3 pos=(Vector3)(objs[0]);
		int demage=(int)objs[1];
		
		List<SingleGridInfo> gridList=new List<SingleGridInfo>();
        // i runs from -1 to 1 and j from 0 to 1, so pos (5,5) checks x 4, 5 and 6 at y 5 and 6.
        // That is six cells, and positions with no grid info are skipped.
        for (int i = -1; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                Vector3 gridPos = pos;
                gridPos.x += i;
                gridPos.y += j;
                SingleGridInfo info = ModelBattlefield.Instance.modelGrid.GetGridInfoByPos(gridPos);
                if (info != null)
                {
                    gridList.Add(info);
                }
            }
        }
		if(gridList.Count==0)
            return;
		// The first cell seen for each grid item adds its entry, and later cells holding the same
		// item are skipped, so the block takes the damage value once.
		Dictionary<GridItemInfo,int> blockDemages=new Dictionary<GridItemInfo, int>();
		
		gridList.ApplyAllItem(item=>
		                      {
									item.ItemList.ApplyAllItem(
										gridInfo=>
										{
											if(!blockDemages.ContainsKey(gridInfo))
											{
												blockDemages.Add(gridInfo,demage);
											}                                                   
										}
											);
		                        });
		
		blockDemages.ApplyAllItem(
			item=>{
				(item.Key.ItemModel as ModelBlock).GetAttack(item.Value);
			}	
		);
	}
}
