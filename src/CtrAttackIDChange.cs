using Core.MVC;

/// <summary>
/// Keeps the battlefield's selected attack item in step with the attack item table.
/// </summary>
public class CtrAttackIDChange : Controller
{
	void ChangeAttackIDHandle(object[] objs)
	{
		ModelBattlefield.Instance.AttackID = (int)objs[0];
	}

	public override void RegistEventHandle()
	{
		AddEventHandler(EventTypes.ChangeAttackID, ChangeAttackIDHandle);
	}
}
