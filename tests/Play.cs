using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// Starts the game as the host does: a fresh save folder, the game's statics as they are when the
// program starts, the boot scene, then frames, clicks and taps through the host's own commands.
public static class Play
{
	static Dictionary<FieldInfo, object> _start = new Dictionary<FieldInfo, object>();

	// Before any test runs: the game's static fields as the program starts with them.
	[ModuleInitializer]
	internal static void TakeStart()
	{
		foreach (Type t in typeof(ManagerMain).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters)
				continue;
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
					_start[f] = f.GetValue(null);
			}
		}
	}

	// A new save folder holding the given prefs ("key", value, ...), the statics reset, and the boot
	// scene run until the main menu is up.
	public static void Boot(params object[] prefs)
	{
		foreach (KeyValuePair<FieldInfo, object> kv in _start)
		{
			object v = kv.Value;
			if (v is IList || v is IDictionary)
				v = Activator.CreateInstance(v.GetType());
			kv.Key.SetValue(null, v);
		}
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
		Engine.Reset();
		for (int i = 0; i + 1 < prefs.Length; i += 2)
		{
			if (prefs[i + 1] is int)
				PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
			else
				PlayerPrefs.SetString((string)prefs[i], prefs[i + 1].ToString());
		}
		Engine.LoadScene("SceneLevel");
		Engine.Run(10);
	}

	public static void Run(int frames)
	{
		Engine.Run(frames);
	}

	public static void Click(string path)
	{
		Program.Click(path);
		Engine.Run(2);
	}

	// From the main menu into level n's battle: Start, the level's button, then three frames.
	public static void EnterLevel(int level)
	{
		Click("Start");
		Click("Level" + level);
		Run(3);
	}

	public static T Window<T>(WindowID id) where T : UIBaseWindow
	{
		return UIManager.GetInstance().GetGameWindow(id) as T;
	}

	public static string Label(Component window, string path)
	{
		return GameUtility.FindDeepChild<UILabel>(window.gameObject, path).text;
	}

	// Child n (0-based) of the window's grid, e.g. one of its same-named clones.
	public static GameObject Child(Component window, string grid, int n)
	{
		return GameUtility.FindDeepChild(window.gameObject, grid).GetChild(n).gameObject;
	}

	public static void Drag(Vector2 from, Vector2 to)
	{
		Program.Drag(from, to);
	}

	public static void Tap(Vector2 screen)
	{
		Program.Tap(screen);
	}

	// The screen point over a battlefield/world point (z = 0).
	public static Vector2 Field(float x, float y)
	{
		return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
	}

	// Sets a row of the table of T, registering the table first if there is none.
	public static void Row<T>(string id, T row) where T : new()
	{
		Dictionary<string, T> table = CsvManager.Instance.GetCsv<T>();
		if (table == null)
		{
			table = new Dictionary<string, T>();
			CsvManager.Instance.Register<T>(table);
		}
		table[id] = row;
	}

	// Runs until the window shows; false if it has not after the given frames.
	public static bool RunUntil(WindowID id, int frames)
	{
		for (int i = 0; i < frames && UIManager.GetInstance().GetGameWindow(id) == null; i++)
			Engine.Run(1);
		return UIManager.GetInstance().GetGameWindow(id) != null;
	}

	// Whether the object at that path (as GameObject.Find takes it) is there and shown: Find only
	// returns objects active in the hierarchy (their parents included).
	public static bool Shown(string path)
	{
		return GameObject.Find(path) != null;
	}
}

// A test of the running game: what the game logs is kept, and no line of it may be an error.
public class GameTest : IDisposable
{
	TextWriter _stdout = Console.Out;
	protected StringWriter _log = new StringWriter();

	public GameTest()
	{
		Console.SetOut(_log);
	}

	public virtual void Dispose()
	{
		Console.SetOut(_stdout);
		Xunit.Assert.DoesNotContain("Error:", _log.ToString());
	}
}
