/// <summary>
/// Keys of the unit and building state tables.
/// </summary>
public enum StateEnum
{
	State_Gravity,
	State_Fall,
	State_Move,
	State_Attack,
	State_GameOver,
	State_Die,
	State_Repel,
	State_StopMove,
	State_Search,
}
