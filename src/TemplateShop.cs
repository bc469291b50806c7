/// <summary>
/// A row of TemplateShop: one shop tab. type is a MoneyType; count and privilege are ';' lists
/// read per item slot.
/// </summary>
public class TemplateShop
{
	public string itemId;
	public string explain;
	public string icon;
	public int type;
	public string count;
	public string privilege;
}
