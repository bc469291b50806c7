/// <summary>
/// The core of a defense building: the block that carries the tower's search and attack values.
/// </summary>
public class ModelCoreDefense : ModelBlock
{
	public float searchRadius;
	public float attackInterval;
	public ModelBullet modelBullet;
	public int attackHeight;
	public int indicatorType;

	public void Init(TemplateDefense defense, RoomDatas data)
	{
		searchRadius = defense.searchRadius;
		indicatorType = defense.indicatorType;
		attackHeight = defense.attackHeight;
		attackInterval = data.attackInterval;
		// A bullet id of 0 means the defense does not shoot.
		modelBullet = null;
		if (data.bulletId != 0) {
			modelBullet = new ModelBullet();
			modelBullet.Init(data.bulletId.ToString());
		}
	}
}
