/*
 * Holds one thrown missile. Init copies damage, area and type from its TemplateMissile row and
 * stores the target point and the same fixed launch point that ModelMilitary.CanThrow uses; the
 * paths point to its prefab and effect.
 */
using UnityEngine;
using Core.MVC;

public class ModelMissile : Model
{
	public enum MissileType
	{
		MT_Begin,
		MT_Attack,
		MT_Frozen,
	}

	public int damage;
	public int radius;
	public int width;
	public int height;
	private string _prefabName;
	private Vector3 _initPos;
	private Vector3 _targetPos;
	public MissileType _type;
	public float _param;

	public void Init (string id, Vector3 pos)
	{
		_initPos = new Vector3(12.08f, 1.45f);
		_targetPos = new Vector3(pos.x, pos.y);
		TemplateMissile model = CsvManager.Instance.GetData<TemplateMissile>(id);
		_prefabName = model.prefab;
		damage = model.demage;
		radius = model.radius;
		width = model.width;
		height = model.height;
		// The template's type number is cast straight to MissileType, whose values count up from 0
		// in declaration order.
		_type = (MissileType)model.type;
		_param = model.param;
	}

	public Vector3 InitPos
	{
		get { return _initPos; }
	}

	public Vector3 TargetPos
	{
		get { return _targetPos; }
	}

	public string PrefabPath
	{
		get { return "Missile/Prefab/" + _prefabName; }
	}

	public string EffectPath
	{
		get { return "Missile/Prefab/" + _prefabName + "Effect"; }
	}
}
