/*
 * Builds one castle battle's state from a TemplateCastleMap row. Init splits the map's buildings
 * into rooms, defenses and defending military units, and parses the star and win reward strings
 * into type/param triples. During battle, CoreDestory counts destroyed buildings, which
 * DestoryRate and GetCastleDestoryCount report, and destroying the core damages every defending
 * unit. After battle, GetStarReward and GetWinReward pay the parsed rewards through GetReward,
 * which both adds them to PlayerPrefs and totals them in rewardInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;

public class ModelCastle : Model
{
	public struct RewardInfo
	{
		public int diamond;
		public int gold;
		public Dictionary<int, int> itemList;
		public Dictionary<int, int> stuffList;
	}

	public struct StarReward
	{
		public int type;
		public int param1;
		public int param2;
	}

	/// <summary>
	/// Added to every gridX from the map, so each building's column is shifted by five grid cells.
	/// </summary>
	private int _offset = 5;

	public List<ModelRoom> modelRoomList;
	public List<ModelDefense> modelDefenseList;
	public List<ModelUnit> modelMilitoryList;

	/// <summary>
	/// Counts rooms plus defenses from Init; defending military units are not included.
	/// </summary>
	private int _totalCount;
	private int _destoryCount;

	private TemplateCastleMap mCastleMap;

	private Dictionary<string, int> mDestoryRoomList;
	private bool _roomCoreDestory;

	public RewardInfo rewardInfo;
	/// <summary>
	/// Holds one list per star slot 0 to 2; a slot stays null when the map's matching reward string
	/// is empty.
	/// </summary>
	public List<StarReward>[] rewardList = new List<StarReward>[3];
	public List<StarReward> winRewardList = new List<StarReward>();

	public ModelCastle()
	{

	}

	public void Init(string mapID)
	{
		modelRoomList = new List<ModelRoom>();
		modelDefenseList = new List<ModelDefense>();
		mDestoryRoomList = new Dictionary<string, int>();
		rewardInfo = new RewardInfo();
		rewardInfo.itemList = new Dictionary<int, int>();
		rewardInfo.stuffList = new Dictionary<int, int>();
		modelMilitoryList = new List<ModelUnit>();

		mCastleMap = CsvManager.Instance.GetData<TemplateCastleMap>(mapID);
		// These are parallel lists: entry i gives building i's id and grid position.
		string[] buildingId = mCastleMap.buildingId.ToStringArray();
		int[] pointX = mCastleMap.gridX.ToIntArray();
		int[] pointY = mCastleMap.gridY.ToIntArray();
		for (int i = 0; i < buildingId.Length; i++)
		{
			string id = buildingId[i];
			int posX = pointX[i];
			int posY = pointY[i];
			// Each id goes to at most one list, tested as normal room, then defense room, then
			// defending military; ids that pass none of the tests are dropped.
			if (ConstantFun.IsNormalRoom(int.Parse(id))) {
				ModelRoom _room = new ModelRoom();
				_room.Init(mCastleMap.buildDataId, id, posX + _offset, posY);
				modelRoomList.Add(_room);
			} else if(ConstantFun.IsDefenseRoom(int.Parse(id))) {
				ModelDefense _defense = new ModelDefense();
				_defense.Init(mCastleMap.buildDataId, id, posX + _offset, posY);
				modelDefenseList.Add(_defense);
			} else if (ConstantFun.IsDefenseMilitary(int.Parse(id))) {
				ModelUnit _milotoryDefense = new ModelUnit();
				// Units get a world position converted from the shifted grid point, while rooms
				// and defenses keep the grid point itself.
				_milotoryDefense.Init(id, ModelGrid.PointToPos(posX + _offset, posY));
				modelMilitoryList.Add(_milotoryDefense);
			}
		}

		_totalCount = modelDefenseList.Count + modelRoomList.Count;
		if (mCastleMap.reward1 != string.Empty)
		{
			FillRewardInfo(0, mCastleMap.reward1);
		}

		if (mCastleMap.reward2 != string.Empty)
		{
			FillRewardInfo(1, mCastleMap.reward2);
		}
		if (mCastleMap.reward3 != string.Empty)
		{
			FillRewardInfo(2, mCastleMap.reward3);
		}

		if (mCastleMap.winReward != string.Empty)
		{
			int[] rewards = mCastleMap.winReward.ToIntArray();
			StarReward info = new StarReward();
			// Numbers are read in groups of three (type, param1, param2), so fewer than three
			// numbers gives no reward. StarReward is a struct, so each Add stores a copy and
			// reusing info leaves earlier entries unchanged.
			for (int i = 0; i < rewards.Length && rewards.Length > 2; i += 3)
			{
				info.type = rewards[i];
				info.param1 = rewards[i + 1];
				info.param2 = rewards[i + 2];
				winRewardList.Add(info);
			}
		}
	}

	/// <summary>
	/// Parses one star slot the same way Init parses winReward: the numbers 1,100,0,2,301,5 give a
	/// type-1 reward with param1 100 and a type-2 reward of item 301, count 5.
	/// </summary>
	void FillRewardInfo(int index, string rewardInfo)
	{
		rewardList[index] = new List<StarReward>();
		StarReward info = new StarReward();
		int[] rewards = rewardInfo.ToIntArray();
		for (int i = 0; i < rewards.Length && rewards.Length > 2; i += 3)
		{
			info.type = rewards[i];
			info.param1 = rewards[i + 1];
			info.param2 = rewards[i + 2];
			rewardList[index].Add(info);
		}
	}

	/// <summary>
	/// Records one destroyed building. The counts rise on every call, but the core check and the
	/// PlayerPrefs counter for roomId run only until the first RoomCore falls; after that
	/// _roomCoreDestory stays true.
	/// </summary>
	public void CoreDestory(string roomId, BuildingTypes buildType)
	{
		_destoryCount++;
		if (!mDestoryRoomList.ContainsKey(roomId))
		{
			mDestoryRoomList.Add(roomId, 1);
		}
		else
		{
			mDestoryRoomList[roomId]++;
		}
		if (!_roomCoreDestory)
		{
			if (buildType == BuildingTypes.RoomCore)
			{
				// Each living defending unit takes 10000, reduced by its defense in GetAttack with
				// a floor of 1.
				foreach (var unit in modelMilitoryList)
				{
					if (!unit.IsAlive)
						continue;
					unit.GetAttack(10000);
				}
			}
			_roomCoreDestory = buildType == BuildingTypes.RoomCore;
			PlayerPrefs.SetInt(roomId, PlayerPrefs.GetInt(roomId, 0) + 1);
		}
	}

	public float DestoryRate
	{
		// Gives the share of rooms and defenses destroyed, e.g. 3 of 12 gives 0.25; with neither
		// present it computes 0/0 as a float, which is NaN.
		get { return (float)_destoryCount / _totalCount; }
	}

	public bool RoomCoreDestory
	{
		get { return _roomCoreDestory; }
	}

	public int GetCastleDestoryCount(string roomId)
	{
		if (mDestoryRoomList.ContainsKey(roomId))
		{
			return mDestoryRoomList[roomId];
		}
		return 0;
	}

	/// <summary>
	/// Pays only the star slots between the old and new star count. For example, going from 1 to 3
	/// stars pays slots 1 and 2. A slot whose reward string was empty in Init pays nothing.
	/// </summary>
	public void GetStarReward(int beforStar, int curStar)
	{
		if (curStar <= 0)
			return;
		if (beforStar >= curStar)
			return;

		// There are only slots 0 to 2, so a curStar above 3 still pays no further than slot 2.
		for (int i = beforStar; i < 3 && i < curStar; i++)
		{
			if (rewardList[i] == null)
				continue;
			foreach (var reward in rewardList[i])
			{
				GetReward(reward.type, reward.param1, reward.param2);
			}
		}
	}

	public void GetWinReward()
	{
		foreach (var reward in winRewardList)
		{
			GetReward(reward.type, reward.param1, reward.param2);
		}
	}

	/// <summary>
	/// Types 1, 2, 3 and 5 add to PlayerPrefs counters as well as rewardInfo, type 4 adds only to
	/// rewardInfo.gold, and any other type is ignored.
	/// </summary>
	private void GetReward(int type, int param1, int param2)
	{
		switch (type)
		{
			case 1:             //钻	钻石id=50000		掉落	50000;1000
				int diamondId = 50000;
				rewardInfo.diamond += param1;
				PlayerPrefs.SetInt(diamondId.ToString(), PlayerPrefs.GetInt(diamondId.ToString(), 0) + param1);
				NotifyManager.RaiseEvent(EventTypes.DiamondChange, param1, true, diamondId, param1);
				break;
			case 2:
				// param1 is the item id, used as both the PlayerPrefs key and the itemList key;
				// param2 is the amount added to each.
				PlayerPrefs.SetInt(param1.ToString(), PlayerPrefs.GetInt(param1.ToString(), 0) + param2);
				if (rewardInfo.itemList.ContainsKey(param1))
				{
					rewardInfo.itemList[param1] += param2;
				}
				else
				{
					rewardInfo.itemList.Add(param1, param2);
				}
				break;
			case 3:
				PlayerPrefs.SetInt(param1.ToString(), PlayerPrefs.GetInt(param1.ToString(), 0) + param2);
				if (rewardInfo.stuffList.ContainsKey(param1))
				{
					rewardInfo.stuffList[param1] += param2;
				}
				else
				{
					rewardInfo.stuffList.Add(param1, param2);
				}
				break;
			case 4:
				rewardInfo.gold += param1;
				break;
			case 5:
				int maxStaminaId = 55000;
				rewardInfo.gold += param1;
				PlayerPrefs.SetInt(maxStaminaId.ToString(), PlayerPrefs.GetInt(maxStaminaId.ToString(), 0) + param1);
				break;
		}
	}

	public string UnlockMilitary()
	{
		return mCastleMap.unlock;
	}

	/// <summary>
	/// Init only adds units whose id passes IsDefenseMilitary, so this returns the first unit's id,
	/// or 0 when the map had none.
	/// </summary>
	public int GetBossId()
	{
		foreach (var unit in modelMilitoryList)
		{
			if (ConstantFun.IsDefenseMilitary(int.Parse(unit.UnitID)))
				return int.Parse(unit.UnitID);
		}
		return 0;
	}

	public bool IsStrategy()
	{
		return mCastleMap.strategy > 0;
	}
	
}
