/// <summary>
/// A row of TemplateEditRoom: a room the castle editor offers, its size in cells and its
/// BuildingTypes value.
/// </summary>
public class TemplateEditRoom
{
	public string id;
	public string name;
	public string prefabName;
	public int gridsWidth;
	public int gridsHeight;
	public int buildType;
	public string icon;
}
