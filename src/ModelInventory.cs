/*
 * Tracks what the attacker can deploy in one battle. The stock comes from the map row's inventory
 * (military units), propCount and missileCount strings, each a list of id/count pairs. Every query
 * routes an id by category: missile first, then prop, and anything else counts as military.
 * Missiles fall back to a stock kept in PlayerPrefs once the battle stock runs out, and props have
 * a cooldown and, after their free count, deduct a buyCount price from the PlayerPrefs count under
 * key 50001. CanUseInventory is the check and UseInventory the spend; ModelMilitary calls them in
 * that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.MVC;

public class ModelInventory : Model
{

	public Dictionary<int, int> _inventoryCount;
	private Dictionary<int, string> _militaryIcon;
	/// <summary>
	/// Counts uses per id this battle; for props only paid uses count, and that count indexes the
	/// buyCount price list.
	/// </summary>
	private Dictionary<int, int> _useCountList;
	private Dictionary<int, string> _militaryDiscription;
	private Dictionary<int, int> _missileCount;
	private Dictionary<int, int> _propCountList;
	/// <summary>
	/// Set through MilitaryTotalCount. Left at 0, InventoryExhausted never fires, since _useCount
	/// is already 1 at its first check.
	/// </summary>
	private int _totalCount;
	private int _useCount;
	/// <summary>
	/// Holds a per-prop cooldown: effect.cdTime after a use, reset to 0 by CdTimeCallback.
	/// </summary>
	private Dictionary<int, float> _propCDTime;
	private TemplateCastleMap mCastleMap;

	public void Init(string mapID)
	{
		_militaryIcon = new Dictionary<int, string>();
		_militaryDiscription = new Dictionary<int, string>();
		mCastleMap = CsvManager.Instance.GetData<TemplateCastleMap>(mapID);

		_inventoryCount = new Dictionary<int, int>();
		if (mCastleMap.inventory.Equals(string.Empty) == false)
		{
			int[] inventorys = mCastleMap.inventory.ToIntArray();
			// Reads pairs of id and starting count, e.g. 101,3 gives three of unit 101; the icon
			// and description come from that unit's level-1 template.
			for (int i = 0; i < inventorys.Length; i += 2)
			{
				_inventoryCount.Add(inventorys[i], inventorys[i + 1]);
				TemplateMilitary milectory = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(inventorys[i], 1);
				_militaryIcon.Add(inventorys[i], milectory.icon);
				_militaryDiscription.Add(inventorys[i], milectory.description);
			}
		}

		_propCountList = new Dictionary<int, int>();
		_propCDTime = new Dictionary<int, float>();
		if (mCastleMap.propCount.Equals(string.Empty) == false)
		{
			int[] propCountList = mCastleMap.propCount.ToIntArray();
			for (int i = 0; i < propCountList.Length; i += 2)
			{
				_propCountList.Add(propCountList[i], propCountList[i + 1]);
				_propCDTime.Add(propCountList[i], 0);
			}
		}

		_missileCount = new Dictionary<int, int>();
		_useCountList = new Dictionary<int, int>();
		// Missiles are parsed last, so this early return skips nothing else, and both dictionaries
		// already exist, so later lookups find them empty rather than null.
		if (mCastleMap.missileCount.Equals(string.Empty))
			return;
		
		int[] missileCount = mCastleMap.missileCount.ToIntArray();
		for (int i = 0; i < missileCount.Length; i += 2)
		{
			_missileCount.Add(missileCount[i], missileCount[i + 1]);
		}
	}
	
	public int GetCount(int id)
	{
		if (ConstantFun.IsMissile(id)) {
			return _missileCount.ContainsKey(id) == true?_missileCount[id]:0;
		} else if (ConstantFun.IsProp(id)) {
			return _propCountList.ContainsKey(id) == true ? _propCountList[id] : 0;
		} else {
			if (!_inventoryCount.ContainsKey(id))
				return 0;
			return _inventoryCount[id];
		}
	}

	public int GetMissileCount(int id)
	{
		if (_missileCount.ContainsKey(id)) {
			return _missileCount[id];
		} else {
			return 0;
		}
	}

	public string GetIcon(int id)
	{
		if (!_militaryIcon.ContainsKey(id))
			return string.Empty;
		return _militaryIcon[id];
	}

	public string GetDiscription(int id)
	{
		if (!_militaryDiscription.ContainsKey(id))
			return string.Empty;
		return _militaryDiscription[id];
	}

	public int GetUseCount(int id)
	{
		if (!_useCountList.ContainsKey(id))
			return 0;
		return _useCountList[id];
	}

	public bool CanUseInventory(int id)
	{
		if (ConstantFun.IsMissile(id)) {
			// A missile is usable when the PlayerPrefs stock plus this battle's stock is above 0.
			int count = PlayerPrefs.GetInt(id.ToString(), 0);
			if (_missileCount.ContainsKey(id)) {
				count += _missileCount[id];
			}
			return count > 0;
		} else if (ConstantFun.IsProp(id)) {
			if (!_propCountList.ContainsKey(id))
				return false;
			// Any value above 0 means the prop is still cooling down.
			if (_propCDTime[id] > 0)
				return false;
			if (_propCountList[id] > 0) {
				return true;
			} else {
				int useCount = GetUseCount(id);
				// The effect row is looked up at the level stored under the prop's own id in
				// PlayerPrefs, default 1.
				EffectProp effect = CsvDoubleKeyManager.Instance.GetData<EffectProp>(id, PlayerPrefs.GetInt(id.ToString(), 1));
				if (effect.buyCount.Equals(string.Empty) || effect.buyCount.Equals("0")) {
					return false;
				}
				// buyCount lists a price per paid use, clamped to the last entry: with "10;20;40"
				// and 5 paid uses the price is 40. An empty or "0" string means the prop can't be
				// bought.
				string[] propCountList = effect.buyCount.Split(';');
				if (useCount >= propCountList.Length)
					useCount = propCountList.Length - 1;
				int totalGold = PlayerPrefs.GetInt(50001.ToString(), 0);             //金币数量
				return totalGold >= int.Parse(propCountList[useCount]);
			}
		} else {
			if (!_inventoryCount.ContainsKey(id))
				return false;
			return _inventoryCount[id] > 0;
		}
	}

	public bool UseInventory(int id)
	{
		if (ConstantFun.IsMissile(id)) {
			// This battle's stock is spent first, and only then the PlayerPrefs stock, which also
			// raises the persisted "use" counter; the last Refresh argument tells which stock was
			// used.
			if (_missileCount.ContainsKey(id) && _missileCount[id] > 0) {
				_missileCount[id]--;
				if (!_useCountList.ContainsKey(id)) {
					_useCountList.Add(id, 1);
				} else {
					_useCountList[id]++;
				}
				Refresh(InventoryEvents.UseMissile, id, _missileCount[id], true);
				return true;
			}
			int count = PlayerPrefs.GetInt(id.ToString(), 0);
			if (count > 0) {
				count--;
				PlayerPrefs.SetInt(id.ToString(), count);
				Refresh(InventoryEvents.UseMissile, id, count, false);
				PlayerPrefs.SetInt(id.ToString() + "use", PlayerPrefs.GetInt(id.ToString() + "use", 0) + 1);
				if (!_useCountList.ContainsKey(id)) {
					_useCountList.Add(id, 1);
				} else {
					_useCountList[id]++;
				}
				return true;
			}
			return false;
		} else if (ConstantFun.IsProp(id)) {
			if (!_propCountList.ContainsKey(id))
				return false;
			if (!_useCountList.ContainsKey(id)) {
				_useCountList.Add(id, 0);
			}
			// Fetched before the branch because both paths set the cooldown from it.
			EffectProp effect = CsvDoubleKeyManager.Instance.GetData<EffectProp>(id, PlayerPrefs.GetInt(id.ToString(), 1));
			if (_propCountList[id] > 0) {
				_propCountList[id]--;
			} else {
				// For a paid use, the price is chosen as in CanUseInventory and subtracted under
				// key 50001; only this path advances the use count.
				int useCount = _useCountList[id];
				string[] propCountList = effect.buyCount.Split(';');
				if (useCount >= propCountList.Length)
					useCount = propCountList.Length - 1;
				int type = 50001;
				int goldCount = PlayerPrefs.GetInt(type.ToString(), 0);
				goldCount -= int.Parse(propCountList[useCount]);
				PlayerPrefs.SetInt(50001.ToString(), goldCount);
				_useCountList[id]++;
			}
			_propCDTime[id] = effect.cdTime;
			// After cdTime the timer calls CdTimeCallback with id, which clears the cooldown.
			ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(effect.cdTime, CdTimeCallback, id);
			Refresh(InventoryEvents.UseInventory, id, _propCountList[id]);
			NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
			return true;
		} else {
			if (!_inventoryCount.ContainsKey(id))
				return false;
			if (_inventoryCount[id] > 0) {
				_inventoryCount[id]--;
				if (!_useCountList.ContainsKey(id)) {
					_useCountList.Add(id, 1);
				} else {
					_useCountList[id]++;
				}
				Refresh(InventoryEvents.UseInventory, id, _inventoryCount[id]);
				_useCount++;	
				if (_useCount == _totalCount)
				{
					base.RaiseEvent(EventTypes.InventoryExhausted);
				}
				return true;
			}
			return false;
		}
	}

	public TemplateCastleMap CurCastleMap {
		get { return mCastleMap; }
	}

	public int MilitaryTotalCount {
		set { _totalCount = value; }
	}

	public IEnumerator CdTimeCallback(params object[] args)
	{
		int id = (int)args[0];
		_propCDTime[id] = 0;
		yield break;
	}

	public float GetCDTime(int id)
	{
		// The id must be a prop from propCount, or the dictionary indexer throws
		// KeyNotFoundException.
		return _propCDTime[id];
	}

	public bool IsShowPropList()
	{
		return mCastleMap.propCount.Equals(string.Empty) == false;
	}
}
