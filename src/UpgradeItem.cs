/*
 * Extends the list item with an attack type icon and an upgrade badge. UpdateIcon reads the unit's
 * stored level and the next level's template row, capped at the last row. That row's unlock value
 * sets the lock. The badge shows only when the unit is below max level and unlocked, and both the
 * count under key 50001 and the material count meet the row's costs.
 */
using UnityEngine;

public class UpgradeItem : AttackSelect
{
	public UISprite _attackType;
	public GameObject _upgradeIcon;
	int _itemId;

	public void Init(int id, int count, string icon, bool isSelect, int unlock, int itemId)
	{
		base.Init(id, count, icon, isSelect, unlock, 0);
		_itemId = itemId;
	}

	public void UpdateIcon()
	{
		_attackType.spriteName = StuffExchange.Instance().get(_itemId - 50001, "attackIcon");
		int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<TemplateMilitary>(GetId()).Count;
		int curLevel = PlayerPrefs.GetInt(GetId() + "level", 1);

		// Level 2 of 3 reads row 3, and level 3 of 3 is capped to read row 3 as well.
		curLevel = curLevel + 1;
		if (curLevel > maxLevel)
			curLevel = maxLevel; 
		TemplateMilitary format = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(GetId(), curLevel);

		int itemId = format.itemId;
		int needCount = format.itemCount;
		int needGoldCount = format.goldCount;
		_upgradeIcon.SetActive(false);
		int unLock = format.unlock;
		objlock.SetActive(ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() + 1 < unLock);
		if (PlayerPrefs.GetInt(GetId() + "level", 1) < maxLevel && ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() + 1 >= unLock)
		{
			int haveGoldCount = PlayerPrefs.GetInt(50001.ToString(), 0);
			int haveCount = PlayerPrefs.GetInt(itemId.ToString(), 0);
			_upgradeIcon.SetActive(haveGoldCount >= needGoldCount && haveCount >= needCount);
		}
	}
}
