// The host: plays the part of the Unity player. It loads the boot scene, then reads one command a
// line from standard input and runs at least one frame (fixed 1/45 s) after each:
//   run N | click <path>[#n] | tap x y | drag x1 y1 x2 y2 | key <KeyCode> [down|up] | screen | load <SceneName> | quit
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Engine.LoadScene("SceneLevel");
		Engine.Step();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] a = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			switch (a[0])
			{
				case "run": Engine.Run(Math.Max(1, int.Parse(a[1]))); break;
				case "click": Click(line.Trim().Substring(5).Trim()); break;
				case "tap": Tap(new Vector2(float.Parse(a[1]), float.Parse(a[2]))); break;
				case "drag": Drag(new Vector2(float.Parse(a[1]), float.Parse(a[2])), new Vector2(float.Parse(a[3]), float.Parse(a[4]))); break;
				case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1]), a.Length < 3 || a[2] != "up"); Engine.Step(); break;
				case "screen": Screen(); Engine.Step(); break;
				case "load": Application.LoadLevel(a[1]); Engine.Step(); break;
				case "quit": return;
				default: Console.WriteLine("unknown command"); break;
			}
		}
	}

	// A touch (and mouse press) at a screen point, released on the next frame.
	public static void Tap(Vector2 pos)
	{
		Input.Press(pos);
		Engine.Step();
		Input.Release();
		Engine.Step();
	}

	// A touch moved from one point to the other over five frames, then released.
	public static void Drag(Vector2 from, Vector2 to)
	{
		Input.Press(from);
		Engine.Step();
		for (int i = 1; i <= 5; i++)
		{
			Input.MoveTo(from + (to - from) * (i / 5f));
			Engine.Step();
		}
		Input.Release();
		Engine.Step();
	}

	// Every active object, depth first, with its hierarchy path.
	static void Walk(Transform t, string path, List<KeyValuePair<string, GameObject>> list)
	{
		if (!t.gameObject.activeSelf)
			return;
		list.Add(new KeyValuePair<string, GameObject>(path, t.gameObject));
		foreach (Transform c in t)
			Walk(c, path + "/" + c.name, list);
	}

	static List<KeyValuePair<string, GameObject>> Active(Transform top, string path)
	{
		List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
		if (top != null)
			Walk(top, path, list);
		else
		{
			foreach (GameObject g in Engine.Roots())
				Walk(g.transform, g.name, list);
		}
		return list;
	}

	// NGUI's click: the OnClick message to the active object whose path ends with the given one;
	// "<path>#n" takes the n-th such object (from 1), for clones that share a name.
	public static void Click(string path)
	{
		int n = 1;
		int mark = path.LastIndexOf('#');
		if (mark > 0 && int.TryParse(path.Substring(mark + 1), out n))
			path = path.Substring(0, mark);
		foreach (KeyValuePair<string, GameObject> kv in Active(null, null))
		{
			if ((kv.Key == path || kv.Key.EndsWith("/" + path)) && --n <= 0)
			{
				Console.WriteLine("click " + kv.Key);
				kv.Value.SendMessage("OnClick");
				Engine.Step();
				return;
			}
		}
		Console.WriteLine("not found: " + path);
		Engine.Step();
	}

	// Each active window (a component deriving from UIBaseWindow): its labels, sprites and clickables;
	// then, under the scene's name, those of the scene's own UI outside UIManager (roots with a widget).
	public static void Screen()
	{
		int windows = 0;
		foreach (KeyValuePair<string, GameObject> w in Active(null, null))
		{
			if (w.Value.GetComponent<UIBaseWindow>() == null)
				continue;
			windows++;
			Console.WriteLine("window " + w.Value.name + " (" + w.Key + ")");
			Console.Write(string.Concat(Lines(w.Value.transform, w.Value.name)));
		}
		if (windows == 0)
			Console.WriteLine("no window");
		string heading = "scene " + Application.loadedLevelName + "\n";
		foreach (GameObject g in Engine.Roots())
		{
			List<string> lines = g.GetComponent<UIManager>() != null ? new List<string>() : Lines(g.transform, g.name);
			if (lines.Exists(delegate(string l) { return !l.StartsWith("  button"); }))
			{
				Console.Write(heading + string.Concat(lines));
				heading = "";
			}
		}
	}

	static List<string> Lines(Transform top, string path)
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, GameObject> kv in Active(top, path))
		{
			foreach (Component c in kv.Value.GetComponents<Component>())
			{
				if (c is UILabel && ((UILabel)c).enabled)
					lines.Add("  label  " + kv.Key + " \"" + ((UILabel)c).text + "\"\n");
				else if (c is UISprite && ((UISprite)c).enabled)
					lines.Add("  sprite " + kv.Key + " " + ((UISprite)c).spriteName + "\n");
			}
			if (kv.Value.GetComponent<UIButton>() != null || kv.Value.GetComponent<UIEventListener>() != null || kv.Value.GetComponent<Collider>() != null)
				lines.Add("  button " + kv.Key + "\n");
		}
		return lines;
	}
}
