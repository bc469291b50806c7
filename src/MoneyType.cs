/// <summary>
/// Currency a shop tab sells for; TemplateShop's type column holds these values.
/// </summary>
public enum MoneyType
{
	MT_Rmb = 1,
	MT_Diamond = 2,
}
