/// <summary>
/// A row of TemplateMissile. type is ModelMissile.MissileType; a radius above 0 makes a round
/// blast, otherwise width and height are the half sizes of a rectangle.
/// </summary>
public class TemplateMissile
{
	public string id;
	public string prefab;
	public int type;
	public int demage;
	public string name;
	public int radius;
	public int width;
	public int height;
	public string icon;
	public float param;
	public int activate;
}
