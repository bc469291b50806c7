/// <summary>
/// A row of TemplateMoney: the gold one trade gives, and the three materials that can pay for it.
/// </summary>
public class TemplateMoney
{
	public string id;
	public int exchangeCount;
	public string itemId1;
	public string itemCount1;
	public string itemId2;
	public string itemCount2;
	public string itemId3;
	public string itemCount3;
}
