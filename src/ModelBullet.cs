using Core.MVC;

/// <summary>
/// One kind of bullet, from TemplateBullet. param1 is an int (mortar splash radius, hailstone slow
/// percent) and param2 a float (slow or stop time); handlers unbox them as such.
/// </summary>
public class ModelBullet : Model
{
	private string _prefabName;
	public float speed;
	public int damage;
	public int param1;
	public float param2;

	public void Init(string bulletId)
	{
		TemplateBullet model = CsvManager.Instance.GetData<TemplateBullet>(bulletId);
		_prefabName = model.prefab;
		speed = model.speed;
		damage = model.damage;
		param1 = model.param1;
		param2 = model.param2;
	}

	public string PrefabPath
	{
		get { return "Bullet/Prefab/" + _prefabName; }
	}
}
