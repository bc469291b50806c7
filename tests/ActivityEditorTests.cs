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
public class ActivityEditorTests
{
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
		UILabel result = GameObject.Find("Result").GetComponent<UILabel>();
		Transform rooms = GameObject.Find("ViewEidtCastle").transform;

		// Twice the same room under the middle of the view (cell 10): they overlap.
		Play.Click("Item(Clone)");
		Play.Click("Item(Clone)");
		Assert.Equal(2, rooms.childCount);
		Assert.Equal(Color.red, Tint(rooms.GetChild(0)));
		Assert.Equal(Color.red, Tint(rooms.GetChild(1)));

		// The upper one is dragged 3.5 cells right: both fit, the layout is saved.
		Play.Drag(Screen(38.5f, 1f), Screen(42f, 1f));
		Assert.Equal(new Vector3(40f, 0f, 0f), rooms.GetChild(1).position);
		Assert.Equal(Color.white, Tint(rooms.GetChild(0)));
		Assert.Equal(Color.white, Tint(rooms.GetChild(1)));
		Assert.Equal("数据已保存", result.text);
		Assert.Equal("10;13", PlayerPrefs.GetString("EditCastle.gridX"));
		Play.Run(140);
		Assert.Equal("", result.text);

		// Lifted off the ground it stays red and nothing is saved.
		Play.Drag(Screen(41.5f, 1f), Screen(41.5f, 4.5f));
		Assert.Equal(Color.red, Tint(rooms.GetChild(1)));
		Assert.Equal("建筑摆放不合理，无法保存数据", result.text);
		Assert.Equal("0;0", PlayerPrefs.GetString("EditCastle.gridY"));

		// Ctrl+click deletes it; the rest is saved.
		Input.SetKey(KeyCode.LeftControl, true);
		Input.Press(Screen(41.5f, 4f));
		Play.Run(1);
		Input.Release();
		Input.SetKey(KeyCode.LeftControl, false);
		Play.Run(1);
		Assert.Equal(1, rooms.childCount);
		Assert.Equal("20001", PlayerPrefs.GetString("EditCastle.buildingId"));

		// Dragging empty space moves the camera the other way, and no further than its limit.
		Transform cam = Camera.main.transform;
		Play.Drag(Screen(30f, 12f), Screen(30f, 12f) + new Vector2(-104f, 0f));
		Assert.Equal(42f, cam.position.x, 1);
		Play.Drag(new Vector2(100f, 600f), new Vector2(1200f, 600f));
		Assert.Equal(new Vector3(37f - 18.7f, 8f, -30f), cam.position);
	}

	static string Name(Transform menu, int i)
	{
		return AttackItem.Get(menu.GetChild(i).gameObject).lblCount.text;
	}

	static Color Tint(Transform room)
	{
		return room.GetComponentInChildren<MeshRenderer>().sharedMaterial.color;
	}

	static Vector2 Screen(float x, float y)
	{
		return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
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
	static void Serve(TcpListener server, int count)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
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
		server.Stop();
	}
}
