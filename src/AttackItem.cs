using UnityEngine;

/// <summary>
/// A slot of the attack bar: a troop, missile or prop with its icon and count. A click hands the id
/// to the action set with AddAction.
/// </summary>
public class AttackItem : MonoBehaviour
{
	public UILabel lblCount;
	public UISprite texIcon;
	// Highlight of the current attack.
	public GameObject selectedFrame;

	protected int _id;
	protected float _cddeltaTime;
	protected float _cdAllTime;
	private System.Action<int> _onClick;

	public static AttackItem Get(GameObject go)
	{
		return go.GetComponent<AttackItem>();
	}

	public void Init(int id, int count, string icon, bool isSelect = false)
	{
		_id = id;
		texIcon.spriteName = icon;
		SetCount(count);
		Selected(isSelect);
	}

	public int GetId()
	{
		return _id;
	}

	public string GetIcon()
	{
		return texIcon.spriteName;
	}

	public virtual void SetCount(int count)
	{
		lblCount.text = count.ToString();
	}

	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}

	// Empties the slot.
	public void Clear()
	{
		_id = 0;
		texIcon.spriteName = string.Empty;
		lblCount.text = string.Empty;
		Selected(false);
	}

	public void Selected(bool select)
	{
		selectedFrame.SetActive(select);
	}

	// Replaces the click action; the slot is re-initialised with it each time it is filled.
	public void AddAction(System.Action<int> onClick)
	{
		_onClick = onClick;
	}

	public void SetCDTime(float time)
	{
		_cddeltaTime = time;
		_cdAllTime = time;
	}

	public virtual void CoolingSet()
	{
	}

	void Update()
	{
		CoolingSet();
	}

	// NGUI's click message.
	void OnClick()
	{
		if (_onClick != null)
		{
			_onClick(_id);
		}
	}
}
