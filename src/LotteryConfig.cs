/// <summary>
/// The lottery's settings. ManagerMain creates it with the other configs, but no lottery window is
/// in the game to read any, so it holds nothing.
/// </summary>
public class LotteryConfig
{
	private static LotteryConfig _instance;

	public static LotteryConfig Instance()
	{
		if (_instance == null)
		{
			_instance = new LotteryConfig();
		}
		return _instance;
	}
}
