/*
 * Spawns the attacker's units, missiles and magic, and tracks how many attack items are still
 * active. CreateMilitary checks the battlefield inventory, dispatches by id category, and spends
 * the item only if creation succeeded. Deaths through UnitGetAttack and MissileExplode lower the
 * counts, and AttackItemClear is raised once no units or missiles remain.
 */
using UnityEngine;
using Core.MVC;

public class ModelMilitary : Model
{
	private int _unitCount;
	private int _missileCount;

	public bool IsAttackItemClear
	{
		// True when no unit is alive and no missile is in flight; magic is not counted.
		get { return _unitCount <= 0 && !(_missileCount > 0); }
	}

	public void Init()
	{
		_unitCount = 0;
		_missileCount = 0;
	}

	public bool CreateMilitary(int id, Vector3 pos)
	{
		if (ModelBattlefield.Instance.modelInventory.CanUseInventory(id))
		{
			bool isSuccess = false;
			if (ConstantFun.IsMilitary(id))
			{
				isSuccess = CreateUnit(id, pos);
			}
			else if (ConstantFun.IsMissile(id))
			{
				isSuccess = CreateMissile(id, pos);
			}
			else if (ConstantFun.IsProp(id)) {
				isSuccess = CreateMagic(id, pos);
			} 
			if (isSuccess)
				ModelBattlefield.Instance.modelInventory.UseInventory(id);
			return isSuccess;
		}
		return false;
	}

	public bool CreateUnit(int id, Vector3 pos)
	{
		_unitCount++;
		// Staggers depth: 0.5 × count is taken modulo 4, so counts 1, 2, 8 and 9 give z −1.5, −1,
		// −2 and −1.5, cycling every eight units.
		pos.z = -2 + 0.5f * _unitCount % 4;
		ModelUnit unit = new ModelUnit();
		unit.Init(id.ToString(), pos);
		base.Refresh(MilitaryEvents.CreateUnit, unit);
		return true;
	}

	public bool CreateMissile(int id, Vector3 pos)
	{
		if (!CanThrow(pos))
			return false;
		ModelMissile missile = new ModelMissile();
		missile.Init(id.ToString(), pos);
		_missileCount++;
		base.Refresh(MilitaryEvents.CreateMissile, missile);
		return true;
	}

	bool CreateMagic(int id, Vector3 pos)
	{
		EffectProp effect = CsvDoubleKeyManager.Instance.GetData<EffectProp>(id, PlayerPrefs.GetInt(id.ToString(), 1));
		string[] propParam = effect.effectParam.Split(';');
		int magicType = int.Parse(propParam[0]);
		// Only magic type 3, the first number in effectParam, requires the target to be within
		// throw range.
		if (magicType == 3 && !CanThrow(pos))
			return false;
		ModelMagic magic = new ModelMagic();
		magic.Init(id, pos);
		base.Refresh(MilitaryEvents.CreateMagic, magic);
		return true;
	}

	/// <summary>
	/// Solves for the tangent of the launch angle from the fixed launch point to the target, using
	/// a top speed of 30 and the scene gravity. A negative term under the square root makes the
	/// result NaN, which is treated as out of reach and shows an error message.
	/// </summary>
	bool CanThrow(Vector3 targetPos)
	{
		Vector3 initPos = new Vector3(12.08f, 1.45f);
		Vector3 tPos = targetPos - initPos;
		float gravity = -Physics.gravity.y;
		float vMax = 30;
		float tg_a = (2 * tPos.y + gravity * ((vMax * vMax - tPos.y * gravity - Mathf.Sqrt((tPos.y * gravity - vMax * vMax) * (tPos.y * gravity - vMax * vMax) - gravity * gravity * (tPos.x * tPos.x + tPos.y * tPos.y))) * 2 / (gravity * gravity))) / (2 * tPos.x);
		if (tg_a.ToString() == float.NaN.ToString())
		{
			UIManager.GetInstance().ShowErrorMessage("超出投射范围");
			return false;
		}
		return true;
	}

	public void UnitGetAttack(ModelUnit unit, int demage)
	{
		if (unit == null || !unit.IsAlive)
			return;
		unit.GetAttack(demage);
		if (!unit.IsAlive)
		{
			// Only military ids count toward _unitCount, so other units dying don't lower it.
			if (ConstantFun.IsMilitary(int.Parse(unit.UnitID)))
				_unitCount--;
			base.RaiseEvent(EventTypes.MilitaryDie, unit.UnitID);
			if (IsAttackItemClear)
				base.RaiseEvent(EventTypes.AttackItemClear);
		}
	}

	public void UnitAddAttack(ModelUnit unit, int percent, float time)
	{
		if (unit == null || !unit.IsAlive)
			return;
		unit.AddAttack(percent, time);
	}

	public void UnitBloodReturn(ModelUnit unit, int addLife)
	{
		if (unit == null || !unit.IsAlive)
			return;
		unit.AddBlood(addLife);
	}
	
	public void UnitRepel(ModelUnit unit, float distance, int direction)
	{
		if (unit.IsAlive) {
			unit.Repel(distance, direction);
		}
	}

	public void SubAttackSpeed(ModelUnit unit, int percent, float time)
	{
		if (unit.IsAlive) {
			unit.SubAttackSpeed(percent, time);
		}
	}

	public void StopMove(ModelUnit unit, float time)
	{
		if (unit.IsAlive) {
			unit.StopMove(time);
		}
	}

	public void MissileExplode()
	{
		_missileCount--;
		if (IsAttackItemClear)
			base.RaiseEvent(EventTypes.AttackItemClear);
	}

	public int UnitCount()
	{
		return _unitCount;
	}
}
