using UnityEngine;

/// <summary>
/// A troop in the picker: locked until the normal progress reaches its unlock level, and marked
/// while it is chosen for the attack bar.
/// </summary>
public class AttackSelect : AttackItem
{
	public GameObject objlock;
	// Mark of a troop chosen for the attack bar.
	public GameObject objSelect;

	private int _unlock;
	private bool _isSelect;

	// extra: the sixth value of the callers, passed as 0 and not used by the picker.
	public void Init(int id, int count, string icon, bool isSelect, int unlock, int extra = 0)
	{
		Init(id, count, icon, false);
		_unlock = unlock;
		objlock.SetActive(IsLock());
		if (isSelect)
		{
			SureSelect();
		}
		else
		{
			CancelSelect();
		}
	}

	public bool IsLock()
	{
		return ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() + 1 < _unlock;
	}

	public bool IsSelect()
	{
		return _isSelect;
	}

	public void SureSelect()
	{
		_isSelect = true;
		objSelect.SetActive(true);
	}

	public void CancelSelect()
	{
		_isSelect = false;
		objSelect.SetActive(false);
	}
}
