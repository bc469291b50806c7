/*
 * Holds one unit's combat stats, loaded by Init from its TemplateMilitary row at the level saved
 * in PlayerPrefs under id + "level" (default 1), plus its current life and a temporary attack
 * bonus. Damage, healing and status effects change or relay state through Refresh events, and
 * GetAttack ignores a unit that is already dead.
 */
using UnityEngine;
using System.Collections;
using Core.MVC;

public class ModelUnit : Model
{
	private float _attackInterval;
	private float _moveSpeed;
	private float _attackRange;
	private bool _isAlive;
	private int _maxLife;
	private int _life;
	private int _lowDamage;
	private int _highDamage;
	private int _defens;
	public Vector3 initPosition;
	private string _prefabName;
	public ModelBullet modelBullet;
	private string _unitId;
	private int _appendAttack;		//追加攻击力
	private bool _isAppend = false;		//是否正在追加

	public ModelUnit()
	{

	}

	public void Init(string id, Vector3 pos)
	{
		initPosition = pos;
		_appendAttack = 0;
		_isAppend = false;
		int _level = PlayerPrefs.GetInt(id + "level", 1);
		TemplateMilitary model = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(int.Parse(id), _level);
		_unitId = id;
		_prefabName = model.prefab;
		_lowDamage = model.minDamage;
		_highDamage = model.maxDamage;
		_attackRange = model.attackRange;
		_isAlive = true;
		_life = _maxLife = model.life;
		_attackInterval = model.attackInterval;
		_moveSpeed = model.moveSpeed;
		_defens = model.defense;
		string bulletId = model.bulletID;
		// A bulletID of "0" means no bullet, which leaves modelBullet null.
		if (bulletId != "0") {
			modelBullet = new ModelBullet();
			modelBullet.Init(bulletId);
		}
	}

	public string PrefabPath
	{
		get { return "Military/Prefab/" + _prefabName; }
	}

	public void GetAttack(int damage)
	{
		if (!_isAlive)
			return;
		// Defense is subtracted with a floor of 1, so 5 damage against defense 8 still removes 1
		// life.
		damage -= _defens;
		if (damage < 1)
			damage = 1;
		_life -= damage;
		if (_life <= 0) {
			_life = 0;
			_isAlive = false;
			// On death, Die is sent before the final GetAttack life update.
			Refresh(UnitEvents.Die, damage);
		}
		Refresh(UnitEvents.GetAttack, _life, _maxLife);
	}

	public void Repel(float distance, int direction)
	{
		Refresh(UnitEvents.Repel, distance, direction);
	}

	public void SubAttackSpeed(int percent, float time)
	{
		Refresh(UnitEvents.SubAttackSpeed, percent, time);
	}

	public void StopMove(float time)
	{
		Refresh(UnitEvents.StopMove, time);
	}

	public void AddAttack(int percent, float time)
	{
		// Bonuses don't stack: a second call while one is active is ignored, not extended.
		if (_isAppend == true)
			return;
		_isAppend = true;
		float ratio = (float)percent / 100;
		// The bonus is a truncated share of minimum damage, added to both MinAttack and MaxAttack:
		// 30 percent of 25 gives 7.
		_appendAttack = (int)((float)_lowDamage * ratio);
		ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(time, SubAttack, null);
		Refresh(UnitEvents.AddAttack, _isAppend);
	}

	public void AddBlood(int addLife)
	{
		// Checked before healing, so a unit already at full life sends no update.
		bool isRefresh = _life != _maxLife;
		_life += addLife;
		if (_life > _maxLife) {
			_life = _maxLife;
		}
		if (isRefresh)
			Refresh(UnitEvents.GetAttack, _life, _maxLife);
	}

	public IEnumerator SubAttack(params object[] args)
	{
		_isAppend = false;
		_appendAttack = 0;
		Refresh(UnitEvents.AddAttack, _isAppend);
		yield break;
	}

	public string UnitID {
		get { return _unitId; }
	}

	public float AttackInterval {
		get { return _attackInterval; }
	}

	public float MoveSpeed
	{
		get { return _moveSpeed; }
	}

	public float AttackRange
	{
		get { return _attackRange; }
	}

	public bool IsAlive
	{
		get { return _isAlive; }
	}

	public int MaxLife
	{
		get { return _maxLife; }
	}

	public int CurLife
	{
		get { return _life; }
	}

	public int MinAttack {
		get { return _lowDamage + _appendAttack; }
	}

	public int MaxAttack {
		get { return _highDamage + _appendAttack; }
	}

	public int Defens
	{
		get { return _defens; }
	}
}
