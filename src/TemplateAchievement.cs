/// <summary>
/// A row of TemplateAchievement, keyed by Type (the tab, 1 to 3) and AchvID. condition is
/// "AchCondition;param1;target", Rewards is triples "kind;itemId;count".
/// </summary>
public class TemplateAchievement
{
	public int AchvID;
	public int Type;
	public string Discribe;
	public string condition;
	public string Rewards;
}
