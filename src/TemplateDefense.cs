/// <summary>
/// A row of TemplateDefense: a defense room's prefab under Building/Prefab/ and its tower values.
/// indicatorType: 1 circle, 2 cone, 3 rectangle to the left, 4 to the right, 5 mortar ring.
/// </summary>
public class TemplateDefense
{
	public string id;
	public string name;
	public string prefabName;
	public int searchRadius;
	public int indicatorType;
	public int attackHeight;
}
