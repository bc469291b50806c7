/*
 * Block view that registers its cells as castle wall after the base setup.
 */
using UnityEngine;
using Core.MVC;

public class ViewWall : ViewBlock {

    public Transform supportPoint;

    public override void  Init   (Model model)
	{
		base.Init(model);
        RegistToGrid(GridItemType.CastleWall);
	}
}
