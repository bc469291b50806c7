using UnityEngine;

/// <summary>
/// The three star targets of a level, from TemplateCastleMap target1..3, each "type;value":
/// 1 destroy the core, 2 destroy at least value percent of the castle, 3 finish within value
/// seconds of the first troop, 4 lose at most value troops. Each target met is one star.
/// </summary>
public class UIGameTarget : MonoBehaviour
{
	public UILabel[] lblTargets;
	public GameObject[] objFinish;

	int[] _types;
	int[] _values;
	int _lostCount;
	float _playTime;
	bool _timing;

	public void Init(ModelInventory inv)
	{
		TemplateCastleMap cm = inv.CurCastleMap;
		string[] targets = new string[] { cm.target1, cm.target2, cm.target3 };
		_types = new int[targets.Length];
		_values = new int[targets.Length];
		_lostCount = 0;
		_playTime = 0;
		_timing = false;
		for (int i = 0; i < targets.Length; i++)
		{
			objFinish[i].SetActive(false);
			int[] target = targets[i].ToIntArray();
			lblTargets[i].gameObject.SetActive(target.Length == 2);
			if (target.Length != 2)
			{
				continue;
			}
			_types[i] = target[0];
			_values[i] = target[1];
			lblTargets[i].text = Describe(i);
		}
	}

	// The first troop is placed: time-limited targets count from now.
	public void BeginTimer()
	{
		_timing = true;
	}

	public void UpdateUnitLifeCount(string unitId)
	{
		_lostCount++;
		for (int i = 0; i < _types.Length; i++)
		{
			if (_types[i] == 4)
			{
				lblTargets[i].text = Describe(i);
			}
		}
	}

	// Marks the targets met and returns how many there are.
	public int GetTargetFinishCount()
	{
		int count = 0;
		for (int i = 0; i < _types.Length; i++)
		{
			bool finish = IsFinish(i);
			objFinish[i].SetActive(finish);
			if (finish)
			{
				count++;
			}
		}
		return count;
	}

	bool IsFinish(int i)
	{
		ModelCastle castle = ModelBattlefield.Instance.modelCastle;
		switch (_types[i])
		{
			case 1:
				return castle.RoomCoreDestory;
			case 2:
				return castle.DestoryRate * 100 >= _values[i];
			case 3:
				return castle.RoomCoreDestory && _playTime <= _values[i];
			case 4:
				return _lostCount <= _values[i];
		}
		return false;
	}

	string Describe(int i)
	{
		switch (_types[i])
		{
			case 1:
				return "Destroy the core";
			case 2:
				return "Destroy " + _values[i] + "% of the castle";
			case 3:
				return "Win within " + _values[i] + "s";
			case 4:
				return "Lose at most " + _values[i] + " soldiers (" + _lostCount + ")";
		}
		return string.Empty;
	}

	void Update()
	{
		// Counts play time only; a pause or the game's end stops the clock.
		if (_timing && ToolSingleton<ManagerGameState>.Instance.GetState == GameState.GS_Game_Play)
		{
			_playTime += Time.deltaTime;
		}
	}
}
