/*
 * Castle core block that registers its cells as the core on the grid. Each hit plays the optional
 * rob particle effect before the usual flash and lifebar update.
 */
using UnityEngine;

public class ViewCoreRoom : ViewBlock {

    public ParticleSystem robEff;

	public override void  Init   (Core.MVC.Model model)
	{
		base.Init(model);

        RegistToGrid(GridItemType.CastleCore);

        BindModel(BlockEvents.GetAttack, GetAttackHandle);
    }

    public void SetDestoryAction(System.Action action)
    {
        _coreDestory = action;
    }

    public override void GetAttackHandle(object[] objs)
    {
        if (robEff != null)
        {
            robEff.Play();
        }

        base.GetAttackHandle(objs);
    }
}
