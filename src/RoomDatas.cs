/// <summary>
/// A row of RoomsData, keyed by groupId (a map's buildDataId) and buildId: the life and textures of
/// a building's blocks, and a defense's attack. Materials are '<'-separated texture names.
/// </summary>
public class RoomDatas
{
	public int groupId;
	public int buildId;
	public int level;
	public int leftLife;
	public int rightLift;
	public string wallMaterial;
	public int ceilingLife;
	public string ceilingMaterial;
	public int coreLife;
	public string coreMaterial;
	public int defense;
	public float attackInterval;
	public int bulletId;
	public int dropGold;
}
