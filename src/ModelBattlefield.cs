using Core.MVC;

/// <summary>
/// The battle in progress: the map, the selected attack item and the battle's models. The instance
/// lives for the whole session; DestorySelf drops the battle but keeps the map id, which a restart
/// reads back.
/// </summary>
public class ModelBattlefield : Model
{
	private static ModelBattlefield _instance;

	private string _curMapID;
	private int _attackID;

	public ModelGrid modelGrid;
	public ModelCastle modelCastle;
	public ModelMilitary modelMilitary;
	public ModelInventory modelInventory;
	public ModelRecord modelRecord;

	public static ModelBattlefield Instance
	{
		get
		{
			if (_instance == null)
				_instance = new ModelBattlefield();
			return _instance;
		}
	}

	/// <summary>
	/// Must run before the battle scene loads: the grid has to exist when the castle's blocks
	/// register in it.
	/// </summary>
	public void Init(string mapID)
	{
		_curMapID = mapID;
		_attackID = 0;
		modelGrid = new ModelGrid();
		modelCastle = new ModelCastle();
		modelCastle.Init(mapID);
		modelInventory = new ModelInventory();
		modelInventory.Init(mapID);
		modelMilitary = new ModelMilitary();
		modelMilitary.Init();
		modelRecord = new ModelRecord();
		modelRecord.Init();
	}

	public void DestorySelf()
	{
		_attackID = 0;
		modelGrid = null;
		modelCastle = null;
		modelMilitary = null;
		modelInventory = null;
		modelRecord = null;
	}

	public string CurMapID
	{
		get { return _curMapID; }
	}

	/// <summary>
	/// The troop, missile or prop id a tap on the battlefield uses.
	/// </summary>
	public int AttackID
	{
		get { return _attackID; }
		set { _attackID = value; }
	}
}
