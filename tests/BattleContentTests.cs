using System;
using System.Collections.Generic;
using Core.MVC;
using UnityEngine;
using Xunit;

// The battle's content as a player meets it: a castle map entered as the level map enters it, one
// troop kind picked in the Game window, the battle started, troops, missiles and props placed with
// taps on the field; then what the troops, towers, blocks and items did.
public class BattleContentTests : GameTest
{
	const int BEAR = 10010001;
	const int CAT = 10010002;
	const int PENGUIN = 10010003;
	const int HEDGEHOG = 10010004;
	const int ICE_PENGUIN = 10010005;
	const int SUSLIK = 10010006;
	const int RABBIT = 10010007;
	const int FLY = 10010008;

	// What happened: event names (CoreDestory with the building id), troop states, "slowed", and
	// the names of the objects the battle spawned.
	HashSet<string> _seen = new HashSet<string>();


	// Boots with stamina and every troop unlocked, enters the map, picks the troops and starts.
	void Enter(int map, params int[] troops)
	{
		Play.Boot("55001", 100, "AC_Small_Level", 10, "40000", 1, "50001", 1000);
		NotifyManager.RaiseEvent(EventTypes.EnterLevel, map);
		Play.Run(10);
		foreach (AttackSelect item in Game().GetComponentsInChildren<AttackSelect>())
		{
			if (Array.IndexOf(troops, item.GetId()) >= 0)
				item.gameObject.SendMessage("OnClick");
		}
		Play.Click("StartGame");
		foreach (EventTypes e in new EventTypes[] { EventTypes.UnitBeAttacked, EventTypes.UnitBeRepel, EventTypes.UnitStopMove,
			EventTypes.UnitSubAttackSpeed, EventTypes.UnitByRangeDamage, EventTypes.MilitaryDie, EventTypes.CoreDestory,
			EventTypes.MissileExplode, EventTypes.MagicAttack })
		{
			EventTypes evt = e;
			NotifyManager.AddEventHandler(evt, delegate(object[] objs) { _seen.Add(evt == EventTypes.CoreDestory ? evt + " " + objs[0] : evt.ToString()); });
		}
	}

	static UIGame Game()
	{
		return Play.Window<UIGame>(WindowID.WindowID_Game);
	}

	// Selects an item of the attack bar, as its button does.
	static void Select(int id)
	{
		foreach (AttackItem item in Game().GetComponentsInChildren<AttackItem>())
		{
			if (item.GetId() == id)
				item.gameObject.SendMessage("OnClick");
		}
		Play.Run(2);
	}

	// The host's tap on the screen point over a point of the field.
	static void Tap(float x, float y)
	{
		Play.Tap(Play.Field(x, y));
	}

	// Five troops dropped on the field at world x 20 down to 16 (y 2), 20 frames apart.
	static void DropFiveTroops()
	{
		for (int i = 0; i < 5; i++)
		{
			Tap(20 - i, 2);
			Play.Run(20);
		}
	}

	// The player's troops on the field, the dead ones back in the pool included.
	static List<ViewUnit> Troops()
	{
		List<ViewUnit> troops = new List<ViewUnit>();
		foreach (ViewUnit unit in GameObject.Find("ViewBattlefield").GetComponentsInChildren<ViewUnit>(true))
		{
			if (unit.gameObject.layer == 10)
				troops.Add(unit);
		}
		return troops;
	}

	// The shots of that name now flying or bursting.
	static List<GameObject> Shots(string name)
	{
		List<GameObject> shots = new List<GameObject>();
		foreach (GameObject root in Engine.Roots())
		{
			if (root.name == name && root.activeSelf)
				shots.Add(root);
		}
		return shots;
	}

	static int CastleLife()
	{
		int life = 0;
		ModelCastle castle = ModelBattlefield.Instance.modelCastle;
		List<ModelBuilding> buildings = new List<ModelBuilding>(castle.modelRoomList.ToArray());
		buildings.AddRange(castle.modelDefenseList.ToArray());
		foreach (ModelBuilding b in buildings)
			life += b.theCore.crtLife + b.theCeiling.crtLife + b.leftWall.crtLife + b.rightWall.crtLife;
		foreach (ModelUnit u in castle.modelMilitoryList)
			life += u.CurLife;
		return life;
	}

	// Runs frame by frame until everything expected has been seen, which it asserts, or the frames
	// run out. The troops' states are looked at every frame; new troops and spawned objects every ten.
	void RunUntilSeen(int frames, params string[] expected)
	{
		List<ViewUnit> troops = null;
		for (int i = 0; i < frames && !_seen.IsSupersetOf(expected); i++)
		{
			if (i % 10 == 0)
			{
				troops = Troops();
				foreach (GameObject root in Engine.Roots())
					_seen.Add(root.name);
			}
			Play.Run(1);
			foreach (ViewUnit unit in troops)
			{
				_seen.Add(unit.StateMgr.GetCurState().GetType().Name);
				if (unit.isSubAttackSpeed())
					_seen.Add("slowed");
			}
		}
		Assert.Empty(Array.FindAll(expected, delegate(string m) { return !_seen.Contains(m); }));
	}

	// Troops: each kind falls onto the field (the fly flies), goes its own way to its own target and
	// attacks it with its own attack, and the castle loses life. The suslik, dropped on a tower, finds
	// what it stands on as soon as it lands.
	[Theory]
	[InlineData(1000, BEAR, 20, 2, "FallState MoveState PunchAttackState", "Room(Clone)/wallLeft")]
	[InlineData(1000, CAT, 20, 2, "FallState CatMoveState RangeAttackState", "Room(Clone)/core")]
	[InlineData(1001, PENGUIN, 20, 2, "FallState MoveState MeleeAttack", "Room(Clone)/wallLeft")]
	[InlineData(1010, HEDGEHOG, 20, 2, "FallState HedgehogMove HedgehogAttack", "Obstacle(Clone)/core")]
	[InlineData(1003, ICE_PENGUIN, 20, 2, "FallState IcePenguinMove RangeAttackState", "ArtilleryTower(Clone)/core")]
	[InlineData(1004, SUSLIK, 28.5f, 5, "FallState MeleeAttack", "TimboTower(Clone)/core")]
	[InlineData(1005, RABBIT, 20, 2, "FallState MoveState MeleeAttack", "TornadoTower(Clone)/core")]
	[InlineData(1006, FLY, 20, 4, "FlyMove FlyAttack", "TargetsTower(Clone)/core")]
	public void EachTroopKindGoesForTheCastleItsOwnWay(int map, int troop, float x, float y, string states, string target)
	{
		Enter(map, troop);
		int life = CastleLife();
		Tap(x, y);
		ViewUnit unit = Troops()[0];
		string[] expected = states.Split(' ');
		List<string> passed = new List<string>();
		for (int i = 0; i < 45 * 10 && !(passed.Count == expected.Length && CastleLife() < life); i++)
		{
			Play.Run(1);
			string state = unit.StateMgr.GetCurState().GetType().Name;
			if (passed.Count < expected.Length && (passed.Count == 0 || passed[passed.Count - 1] != state))
				passed.Add(state);
		}
		Assert.Equal(expected, passed.ToArray());
		Transform hit = unit.StateMgr.GetTarget(0).transform;
		Assert.Equal(target, hit.parent.name + "/" + hit.name);
		Assert.True(CastleLife() < life);
	}

	// Defenses: each kind finds the troops in its range and shoots its own bullet at them, with
	// its effect on them: hit, thrown back (boxer glove, tornado, the bomb's repel), slowed
	// (hailstone), stopped (timbo), hit around where a shell lands (mortar); troops die of it.
	[Theory]
	[InlineData(1000, BEAR, "Arrow(Clone) UnitBeAttacked")]
	[InlineData(1001, BEAR, "CannonBall(Clone) Arrow(Clone) UnitBeAttacked")]
	[InlineData(1002, PENGUIN, "BoxerGlove(Clone) UnitBeRepel Hailstone(Clone) slowed")]
	[InlineData(1003, BEAR, "FireBullet(Clone) RepelState UnitBeAttacked DieState MilitaryDie")]
	[InlineData(1004, ICE_PENGUIN, "TimboBullet(Clone) StopMoveState MortarShell(Clone) UnitByRangeDamage")]
	[InlineData(1005, BEAR, "TornadoBullet(Clone) UnitBeRepel ArchibaldBall(Clone)")]
	[InlineData(1006, RABBIT, "FireBullet(Clone) UnitBeAttacked")]
	public void EachDefenseKindShootsTheTroopsInRange(int map, int troop, string expected)
	{
		Enter(map, troop);
		DropFiveTroops();
		RunUntilSeen(45 * 30, expected.Split(' '));
	}

	// Blocks lose life with their life bars, are destroyed and leave the grid; the archer tower
	// on the castle core falls once the core room's top row is gone; the core's destruction is
	// reported and ends the battle.
	[Fact]
	public void BlocksBreakAndBuildingsFallAndTheCoreIsReported()
	{
		Enter(1000, BEAR);
		ViewWall wall = GameObject.Find("Room(Clone)").GetComponent<ViewRoom>().wallLeft;
		GameObject tower = GameObject.Find("ArcherTower(Clone)");
		ModelBlock wallModel = (ModelBlock)wall.MyModel;
		ModelGrid grid = ModelBattlefield.Instance.modelGrid;
		SingleGridInfo cell = grid.GetGridInfoByPos(new Vector3(27.5f, 0.5f, 0));
		Assert.False(cell.IsEmpty());
		DropFiveTroops();
		RunUntilSeen(45 * 10, "PunchAttackState");
		while (wallModel.crtLife == wallModel.maxLife)
			Play.Run(1);
		Transform bar = wall.GetComponent<Axis2DFrom3D>().Lifebar;
		Assert.True(bar.gameObject.activeSelf);
		Assert.Equal((float)wallModel.crtLife / wallModel.maxLife, bar.GetChild(1).localScale.x, 3);
		RunUntilSeen(45 * 60, "CoreDestory 21001", "CollapseSmoke(Clone)", "CoreDestory 20002");
		Assert.False(wall.gameObject.activeSelf);
		Assert.True(cell.IsEmpty());
		Assert.False(tower.activeSelf);
		Assert.True(ModelBattlefield.Instance.modelCastle.RoomCoreDestory);
		Play.Run(2);
		Assert.Equal(GameState.GS_Game_Over, ToolSingleton<ManagerGameState>.Instance.GetState);
	}

	// Missiles and props: the bomb and the ice bomb are thrown at a tapped point and burst there
	// (the bomb wrecks the tower it lands on, the ice bomb freezes the tower's AI); the stock drops,
	// and with none left a tap opens the Shop. The props act on their area: heal gives troops life
	// back, rage raises their attack, the apple is thrown and hits the castle; a prop in its
	// cooldown is refused, and once its free use is spent it costs gold.
	[Fact]
	public void MissilesAndPropsActWhereTapped()
	{
		Enter(1002, PENGUIN);
		Tap(20, 2);
		Tap(19, 2);
		ModelUnit penguin = (ModelUnit)Troops()[0].MyModel;
		for (int i = 0; i < 45 * 20 && penguin.CurLife == penguin.MaxLife; i++)
			Play.Run(1);
		int castle = CastleLife();

		Select(40000);
		Tap(28.5f, 1);
		RunUntilSeen(90, "MissileExplode", "BombEffect(Clone)");
		Assert.True(CastleLife() <= castle - 80);
		Assert.Equal(0, PlayerPrefs.GetInt("40000"));

		ViewBlock hailstone = GameObject.Find("HailstoneTower(Clone)").GetComponent<ViewHailstoneTower>().theCore;
		Select(40001);
		Tap(31.5f, 3);
		RunUntilSeen(90, "IceBombEffect(Clone)", "FrozenEffect(Clone)");
		Assert.True(Array.TrueForAll(hailstone.GetComponents<DefenseAIBase>(), delegate(DefenseAIBase ai) { return !ai.enabled; }));

		int life = penguin.CurLife;
		Select(30001);
		Tap(Troops()[0].transform.position.x, 1);
		Play.Run(45);
		Assert.True(penguin.CurLife > life);
		Tap(Troops()[0].transform.position.x, 1);
		Assert.Equal("The cooling time is not！", Play.Label(Play.Window<UIBaseWindow>(WindowID.WindowID_ErrorMessage), "Label"));

		int attack = penguin.MinAttack;
		Select(30002);
		Tap(Troops()[0].transform.position.x, 1);
		Play.Run(60);
		Assert.True(penguin.MinAttack > attack);

		castle = CastleLife();
		Select(30003);
		Tap(31.5f, 1);
		RunUntilSeen(90, "AppleEffect(Clone)");
		Assert.True(CastleLife() < castle);

		Play.Run(45 * 10);
		Select(30001);
		Tap(Troops()[0].transform.position.x, 1);
		Assert.Equal(900, PlayerPrefs.GetInt("50001"));

		Select(40000);
		Tap(28.5f, 1);
		Assert.NotNull(Play.Window<UIBaseWindow>(WindowID.WindowID_Shop));
	}

	// Flies sting the targets tower, each sting leaving 1 s after its attack starts; once the
	// tower's core has fallen, the stings still winding up at it are not launched.
	[Fact]
	public void FliesLaunchNoStingsAtAFallenCore()
	{
		Enter(1006, FLY);
		DropFiveTroops();
		RunUntilSeen(45 * 20, "CoreDestory 21012");
		List<GameObject> flying = Shots("FlySting(Clone)");
		for (int i = 0; i < 45; i++)
		{
			Play.Run(1);
			List<GameObject> now = Shots("FlySting(Clone)");
			Assert.True(now.TrueForAll(delegate(GameObject s) { return flying.Contains(s); }));
			flying = now;
		}
	}

	// The artillery's fire bullet sweeps three rays along its path each frame; a troop they cross
	// takes its 1 damage once a frame, not once for each ray. (Three troops, so none stands at z 0,
	// where a ray would also meet its walking capsule.)
	[Fact]
	public void AFireBulletHitsATroopOnceAFrame()
	{
		Enter(1003, BEAR);
		Dictionary<object, int> hits = new Dictionary<object, int>();
		int most = 0;
		NotifyManager.AddEventHandler(EventTypes.UnitBeAttacked, delegate(object[] objs)
		{
			if ((int)objs[1] == 1)
				most = Math.Max(most, hits[objs[0]] = hits.ContainsKey(objs[0]) ? hits[objs[0]] + 1 : 1);
		});
		for (int i = 0; i < 3; i++)
		{
			Tap(20 - i, 2);
			Play.Run(20);
		}
		for (int i = 0; i < 45 * 20; i++)
		{
			hits.Clear();
			Play.Run(1);
		}
		Assert.Equal(1, most);
	}

	// A bomb thrown at a point on the ground left of where bombs leave (x 12.08) flies left and bursts
	// there.
	[Fact]
	public void ABombThrownToTheLeftBurstsWhereTapped()
	{
		Enter(1000, BEAR);
		Vector3 burst = Vector3.zero;
		NotifyManager.AddEventHandler(EventTypes.MissileExplode, delegate(object[] objs) { burst = (Vector3)objs[0]; });
		Select(40000);
		Tap(8, 0);
		RunUntilSeen(90, "MissileExplode");
		Assert.InRange(burst.x, 7f, 9f);
	}
}
