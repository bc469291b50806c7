using Core.MVC;

/// <summary>
/// Ends the battle once: when the castle core falls, when time runs out, or when every troop has
/// been deployed and nothing of the player's is left on the field.
/// </summary>
public class CtrGameOver : Controller
{
	bool _inventoryExhausted;
	bool _gameOver;

	public override void Init()
	{
		_inventoryExhausted = false;
		_gameOver = false;
		base.Init();
	}

	void CoreDestoryHandle(object[] objs)
	{
		ModelCastle castle = ModelBattlefield.Instance.modelCastle;
		castle.CoreDestory((string)objs[0], (BuildingTypes)objs[1]);
		if (castle.RoomCoreDestory)
			GameOver();
	}

	void TimeOutHandle(object[] objs)
	{
		GameOver();
	}

	void InventoryExhaustedHandle(object[] objs)
	{
		_inventoryExhausted = true;
		if (ModelBattlefield.Instance.modelMilitary.IsAttackItemClear)
			GameOver();
	}

	/// <summary>
	/// The field also empties between two drops, so this ends the battle only when no troop is left
	/// to drop.
	/// </summary>
	void AttackItemClearHandle(object[] objs)
	{
		if (_inventoryExhausted)
			GameOver();
	}

	void GameOver()
	{
		if (_gameOver)
			return;
		_gameOver = true;
		ToolSingleton<ManagerGameState>.Instance.NextState = GameState.GS_Game_Over;
	}

	public override void RegistEventHandle()
	{
		AddEventHandler(EventTypes.CoreDestory, CoreDestoryHandle);
		AddEventHandler(EventTypes.TimeOut, TimeOutHandle);
		AddEventHandler(EventTypes.InventoryExhausted, InventoryExhaustedHandle);
		AddEventHandler(EventTypes.AttackItemClear, AttackItemClearHandle);
	}
}
