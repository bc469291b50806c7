/// <summary>
/// Scenes to load; ToolScene passes each member's ToString result as the scene name.
/// </summary>
public enum SceneNames
{
	SceneLevel,
	SceneBattlefield,
	SceneActivity,
	SceneCastleEdit,
}
