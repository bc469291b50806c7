/*
 * Holds one cast of a prop's magic. Init stores the target point and reads the prop's EffectProp
 * row at the level stored under its id in PlayerPrefs (default 1). The properties expose the
 * prefab paths, cooldown, range and the row itself.
 */
using UnityEngine;
using Core.MVC;

public class ModelMagic : Model
{
	private Vector3 _initPos;
	private Vector3 _targetPos;
	private string _prefabName;
	private float _cdTime;
	private int _range;
	private EffectProp _propData;

	public string PrefabPath
	{
		get { return "Magic/prefab/" + _prefabName; }
	}

	public string EffectPath
	{
		get { return "Magic/prefab/" + _prefabName + "Effect"; }
	}

	public void Init(int propId, Vector3 pos)
	{
		// This is the same fixed launch point that ModelMilitary.CanThrow and ModelMissile use.
		_initPos = new Vector3(12.08f, 1.45f);
		_targetPos = new Vector3(pos.x, pos.y);

		_propData = CsvDoubleKeyManager.Instance.GetData<EffectProp>(propId, PlayerPrefs.GetInt(propId.ToString(), 1));
		_prefabName = _propData.prefab;
		_cdTime = _propData.cdTime;
		_range = _propData.range;
	}

	public Vector3 InitPos
	{
		get { return _initPos; }
	}

	public Vector3 TargetPos
	{
		get { return _targetPos; }
	}

	public float CdTime
	{
		get { return _cdTime; }
	}

	public int Range
	{
		get { return _range; }
	}

	public EffectProp GetData
	{
		get { return _propData; }
	}
}
