/*
 * Block view that registers its cells as castle ground after the base setup.
 */
using UnityEngine;

public class ViewCeiling : ViewBlock {

	public override void  Init   (Core.MVC.Model model)
	{
		base.Init(model);

        RegistToGrid(GridItemType.CastleGround);
	}
}
