/// <summary>
/// A row of TemplateBullet, keyed by id. param1 is a splash radius or slow percent, param2 a slow
/// or stop time.
/// </summary>
public class TemplateBullet
{
	public string id;
	public string prefab;
	public float speed;
	public int damage;
	public int param1;
	public float param2;
}
