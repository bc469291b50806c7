using Core.MVC;

/// <summary>
/// Listed among the battle controllers, but no event is left for it: every bullet hit already
/// reaches the models through CtrUnitBeAttacked (UnitBeAttacked, UnitBeRepel, UnitSubAttackSpeed,
/// UnitStopMove, UnitByRangeDamage) or CtrUnitAttack (UnitAttack, UnitAttackUnit). Registering any
/// of those here too would apply each hit twice.
/// </summary>
public class CtrBulletHitUnit : Controller
{
	public override void RegistEventHandle()
	{
	}
}
