/// <summary>
/// Kinds of scene; battlefield is the only value, numbered from 1.
/// </summary>
public enum SceneTypes
{
	battlefield = 1,
}
