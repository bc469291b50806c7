using Core.MVC;

/// <summary>
/// One destructible castle piece: a building's core, ceiling or wall. Once destroyed or collapsed it
/// takes no more hits and raises nothing more.
/// </summary>
public class ModelBlock : Model
{
	public int crtLife;
	public int maxLife;
	public float collapseTime;
	private int _defense;
	private string _materials;
	private bool _isExist;
	// Set on a building's core only: losing the core is losing the building.
	private ModelBuilding _building;

	public void Init(int life, string materials, int defense, ModelBuilding coreOf)
	{
		crtLife = maxLife = life;
		_materials = materials;
		_defense = defense;
		_building = coreOf;
		_isExist = true;
		// The view frees its cells halfway through and disappears at the end.
		collapseTime = 2f;
	}

	/// <summary>
	/// Texture names, one per material slot, joined with '&lt;'.
	/// </summary>
	public string GetMaterials
	{
		get { return _materials; }
	}

	public bool IsExist
	{
		get { return _isExist; }
	}

	public void GetAttack(int damage)
	{
		if (!_isExist)
			return;
		// As for units, the defense is subtracted but every hit takes at least 1 life.
		damage -= _defense;
		if (damage < 1)
			damage = 1;
		crtLife -= damage;
		if (crtLife <= 0) {
			crtLife = 0;
			_isExist = false;
		}
		// GetAttack comes first: the view shows the wreck effect only while it still counts the
		// block as alive.
		Refresh(BlockEvents.GetAttack, crtLife);
		if (!_isExist) {
			Refresh(BlockEvents.BeDestory);
			BuildingLost();
		}
	}

	public void Frozen(int damage, float time)
	{
		GetAttack(damage);
		if (_isExist)
			Refresh(BlockEvents.BeFrozen, time);
	}

	/// <summary>
	/// Falls with its building; a block already destroyed stays as it is.
	/// </summary>
	public void Collapse()
	{
		if (!_isExist)
			return;
		_isExist = false;
		Refresh(BlockEvents.Collapse);
		BuildingLost();
	}

	void BuildingLost()
	{
		if (_building == null)
			return;
		RaiseEvent(EventTypes.CoreDestory, _building.BuildingId, _building.BuildType);
		RaiseEvent(EventTypes.SpoilsChange, _building.dropGold);
	}
}
