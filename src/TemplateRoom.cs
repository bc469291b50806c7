/// <summary>
/// A row of TemplateRoom: a normal room's name and its prefab under Building/Prefab/.
/// </summary>
public class TemplateRoom
{
	public string id;
	public string name;
	public string prefabName;
}
