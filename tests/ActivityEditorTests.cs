using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Core.Managers;
using UnityEngine;
using Xunit;

// Activity mode, the castle editor and the web loader, driven as the host drives the game.
public class ActivityEditorTests : GameTest
{
	// Activity from the level map: below level 10 only a message; at level 10 the guidance once, the Activity
	// window, a map of the chosen type and difficulty (type 1 hard and type 2 normal have their own), the
	// battle with ActivityConfig's stamina, the result 2 s after the game over, Restart and Return.
	[Fact]
	public void ActivityOpensAtLevel10AndPlaysMapsOfTheChosenTypeAndDifficulty()
	{
		Play.Boot("AC_Small_Level", 9);
		Play.Click("Start");
		Play.Click("BtnActivity");
		Assert.NotNull(Play.Window<UIMessageBox>(WindowID.WindowID_MessageBox));
		Assert.Null(Play.Window<UIActivity>(WindowID.WindowID_Activity));

		Play.Boot("AC_Small_Level", 10, "55001", 20);
		Play.Click("Start");
		Assert.NotNull(Play.Window<UIGuidance10>(WindowID.WindowID_Guidance10));
		Assert.Equal(1, PlayerPrefs.GetInt("ActivityGuidance"));
		Play.Click("Guidance10/Close");
		Play.Click("BtnActivity");
		Assert.Equal("4", Play.Label(Play.Window<UIActivity>(WindowID.WindowID_Activity), "Center/stamina"));

		// Type 1 hard draws 3002; left from the pause window, type 2 normal enters its own 3001.
		Play.Click("Hard");
		Play.Click("Enter");
		Play.Run(5);
		Assert.Equal("3002", ModelBattlefield.Instance.CurMapID);
		Play.Click("PauseGame");
		Play.Click("Center/Return");
		Play.Run(5);
		Assert.NotNull(Play.Window<UIActivity>(WindowID.WindowID_Activity));
		Play.Click("Type2");
		Play.Click("Normal");
		Play.Click("Enter");
		Play.Run(5);
		Assert.Equal("3001", ModelBattlefield.Instance.CurMapID);

		Win(17, 16);
		Play.Click("Restart");
		Play.Run(5);
		Assert.Null(Play.Window<UIActivityResult>(WindowID.WindowID_ActivityResult));
		Assert.Equal("3001", ModelBattlefield.Instance.CurMapID);
		Win(13, 12);
		Play.Click("BtnReturn");
		Play.Run(5);
		Assert.NotNull(Play.Window<UILevelWindow>(WindowID.WindowID_Level));
		Assert.NotNull(Play.Window<UIActivity>(WindowID.WindowID_Activity));
		Assert.Null(Play.Window<UIGuidance10>(WindowID.WindowID_Guidance10));
	}

	// Picks a troop, starts (the entry stamina taken), drops it, then the core room falls as a hit breaks it.
	static void Win(int staminaAtStart, int staminaAfterWin)
	{
		Play.Click("AttackSelect(Clone)");
		Play.Click("StartGame");
		Assert.Equal(staminaAtStart, PlayerPrefs.GetInt("55001"));
		Play.Tap(new Vector2(320f, 300f));
		Play.Run(4);
		Assert.Equal(1, ModelBattlefield.Instance.modelMilitary.UnitCount());
		ModelBattlefield.Instance.modelCastle.modelRoomList.Find(delegate(ModelRoom r) { return r.BuildType == BuildingTypes.RoomCore; }).theCore.GetAttack(100000);
		Play.Run(80);
		Assert.Null(Play.Window<UIActivityResult>(WindowID.WindowID_ActivityResult));
		Play.Run(15);
		UIActivityResult result = Play.Window<UIActivityResult>(WindowID.WindowID_ActivityResult);
		Assert.True(result.transform.Find("Center/Victory").gameObject.activeSelf);
		Assert.False(Play.Shown("Game/Top/Countdown"));
		Assert.Equal(staminaAfterWin, PlayerPrefs.GetInt("55001"));
	}

	// The castle editor, reached as the host's `load SceneCastleEdit`: the menu's rooms, a room made from an
	// icon, moved by a drag (red while misplaced, the save result shown 3 s), deleted by Ctrl+click, and a
	// drag on empty space moving the camera up to its limit.
	[Fact]
	public void EditorMakesMovesSavesAndDeletesRoomsAndDragsTheCamera()
	{
		Play.Boot();
		Application.LoadLevel("SceneCastleEdit");
		Play.Run(2);
		Transform menu = GameObject.Find("BuildingMenu/Grid").transform;
		Assert.Equal(new[] { "Room", "Core room", "Archer tower" }, new[] { Name(menu, 0), Name(menu, 1), Name(menu, 2) });
		Transform rooms = GameObject.Find("ViewEidtCastle").transform;

		// Twice the same room under the middle of the view (cell 10): they overlap.
		Play.Click("Item(Clone)");
		Play.Click("Item(Clone)");
		Assert.Equal(2, rooms.childCount);
		Assert.Equal(Color.red, Tint(rooms.GetChild(0)));
		Assert.Equal(Color.red, Tint(rooms.GetChild(1)));

		// The upper one is dragged 3.5 cells right: both fit, the layout is saved.
		Play.Drag(Play.Field(38.5f, 1f), Play.Field(42f, 1f));
		Assert.Equal(new Vector3(40f, 0f, 0f), rooms.GetChild(1).position);
		Assert.Equal(Color.white, Tint(rooms.GetChild(0)));
		Assert.Equal(Color.white, Tint(rooms.GetChild(1)));
		string screen = Screen();
		Assert.Contains("scene SceneCastleEdit\n", screen);
		Assert.Contains("label  Result \"数据已保存\"", screen);
		Assert.Equal("10;13", PlayerPrefs.GetString("EditCastle.gridX"));
		Play.Run(140);
		Assert.Contains("label  Result \"\"", Screen());

		// Lifted off the ground it stays red and nothing is saved.
		Play.Drag(Play.Field(41.5f, 1f), Play.Field(41.5f, 4.5f));
		Assert.Equal(Color.red, Tint(rooms.GetChild(1)));
		Assert.Contains("label  Result \"建筑摆放不合理，无法保存数据\"", Screen());
		Assert.Equal("0;0", PlayerPrefs.GetString("EditCastle.gridY"));

		// Ctrl+click deletes it; the rest is saved.
		Input.SetKey(KeyCode.LeftControl, true);
		Play.Tap(Play.Field(41.5f, 4f));
		Input.SetKey(KeyCode.LeftControl, false);
		Assert.Equal(1, rooms.childCount);
		Assert.Equal("20001", PlayerPrefs.GetString("EditCastle.buildingId"));

		// Dragging empty space moves the camera the other way, and no further than its limit.
		Transform cam = Camera.main.transform;
		Play.Drag(Play.Field(30f, 12f), Play.Field(30f, 12f) + new Vector2(-104f, 0f));
		Assert.Equal(42f, cam.position.x, 1);
		Play.Drag(new Vector2(100f, 600f), new Vector2(1200f, 600f));
		Assert.Equal(new Vector3(37f - 18.7f, 8f, -30f), cam.position);
	}

	// What the host's `screen` prints.
	string Screen()
	{
		int start = _log.ToString().Length;
		Program.Screen();
		return _log.ToString().Substring(start);
	}

	static string Name(Transform menu, int i)
	{
		return AttackItem.Get(menu.GetChild(i).gameObject).lblCount.text;
	}

	static Color Tint(Transform room)
	{
		return room.GetComponentInChildren<MeshRenderer>().sharedMaterial.color;
	}

	// The web loader's coroutines, run on the game's coroutine host, fetch from a server on this machine.
	[Fact]
	public void WebLoaderHandsTheServersTextAndBytesToItsCallbacks()
	{
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
		Thread thread = new Thread(delegate() { Serve(server, 2); });
		thread.IsBackground = true;
		thread.Start();
		Play.Boot();
		string text = null;
		byte[] bytes = null;
		CoroutineManager.StartCoroutine(ManagerHttp.GetText(url + "/notice.txt", delegate(string s) { text = s; }));
		CoroutineManager.StartCoroutine(ManagerHttp.GetBytes(url + "/pack.bin", delegate(byte[] b) { bytes = b; }));
		Play.Run(1);

		Assert.Equal("活动 /notice.txt", text);
		Assert.Equal(new byte[] { 0, 200, 13, 10 }, bytes);
	}

	// Answers up to `count` GET requests (10 s at most, then stops): a text naming the path, or raw bytes.
	// A failed exchange ends it; the test then sees no answer.
	static void Serve(TcpListener server, int count)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		try
		{
			while (count > 0 && DateTime.Now < end)
			{
				if (!server.Pending())
				{
					Thread.Sleep(5);
					continue;
				}
				count--;
				using (TcpClient client = server.AcceptTcpClient())
				{
					client.ReceiveTimeout = 5000;
					NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string path = reader.ReadLine().Split(' ')[1];
					while (reader.ReadLine().Length > 0)
					{
					}
					byte[] body = path.EndsWith(".txt") ? Encoding.UTF8.GetBytes("活动 " + path) : new byte[] { 0, 200, 13, 10 };
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head, 0, head.Length);
					stream.Write(body, 0, body.Length);
				}
			}
		}
		catch (Exception)
		{
		}
		server.Stop();
	}
}
