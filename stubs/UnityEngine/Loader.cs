// Not part of Unity: builds objects from the plain-text prefab and scene files.
//
//     # comment
//     <path> : <Component> <Component> ... <field>=<value> ...
//
// One line per object, parents before children; `a/b` is child b of a. In a prefab, `.` is the
// root object, named after the file (made even without a `.` line), and top-level names are its
// children. A scene (Resources/Scenes/<Name>.txt) needs no `.` line: each top-level name is a root
// object of the scene; if it has one, `.` is a root named after the scene holding the top-level names.
// Components are class names (simple or full) of any loaded assembly. `key=value` sets the object's
// active, layer, tag, name, localPosition, localScale or localEulerAngles, else a public field or
// settable property (or SerializeField field) of the first component on the line that has it.
// Values: numbers, true/false, enum names, "text" (\" \\ \n escapes), x,y[,z[,w]] vectors (a quaternion
// as x,y,z euler angles or x,y,z,w), r,g,b[,a] colours, null, #a/b = the object at that path in the
// same file (`#.` the root) as the field's type (GameObject, Transform or a component on it),
// #a/b:Method = for an EventDelegate field or list, the inspector's call of Method on the component
// of a/b that has it,
// @Some/Prefab = that resource (the prefab, a component of the field's type on it, or an asset),
// [v;v;v] = an array or List.
// All fields are set first; then Awake/OnEnable run on the active objects in file order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class Loader
	{
		class Line
		{
			public string where;
			public string path;
			public GameObject go;
			public List<string> components = new List<string>();
			public List<string> sets = new List<string>();
			public List<Component> added = new List<Component>();
		}

		static Dictionary<string, Type> _types;

		internal static GameObject LoadPrefab(string file, string name, Transform holder)
		{
			Engine.suspend++;
			try
			{
				return Build(Parse(file), name, true, holder, new Dictionary<string, GameObject>());
			}
			finally
			{
				Engine.suspend--;
			}
		}

		internal static void LoadScene(string name)
		{
			string file = Resources.Folder + "/Scenes/" + name + ".txt";
			if (!File.Exists(file))
				throw new FileNotFoundException("Scene '" + name + "' couldn't be loaded: no " + file);
			List<Line> lines = Parse(file);
			Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
			Engine.suspend++;
			try
			{
				Build(lines, name, false, null, byPath);
			}
			finally
			{
				Engine.suspend--;
			}
			if (byPath.ContainsKey("."))
				Engine.SyncObject(byPath["."]);
			for (int i = 0; i < lines.Count; i++)
				Engine.SyncObject(lines[i].go);
		}

		static List<Line> Parse(string file)
		{
			List<Line> lines = new List<Line>();
			string[] text = File.ReadAllLines(file, Encoding.UTF8);
			for (int n = 0; n < text.Length; n++)
			{
				string s = text[n].Trim();
				if (s.Length == 0 || s[0] == '#')
					continue;
				Line line = new Line();
				line.where = Path.GetFileName(file) + ":" + (n + 1);
				int colon = s.IndexOf(':');
				line.path = (colon < 0 ? s : s.Substring(0, colon)).Trim();
				if (colon >= 0)
				{
					foreach (string token in Tokens(s.Substring(colon + 1)))
					{
						int eq = token.IndexOf('=');
						if (eq > 0 && token.IndexOf('"') < 0 || eq > 0 && eq < token.IndexOf('"'))
							line.sets.Add(token);
						else
							line.components.Add(token);
					}
				}
				lines.Add(line);
			}
			return lines;
		}

		static GameObject Build(List<Line> lines, string rootName, bool prefab, Transform top, Dictionary<string, GameObject> byPath)
		{
			GameObject root = null;
			if (prefab || lines.Exists(delegate(Line l) { return l.path == "."; }))
			{
				root = new GameObject(rootName);
				if (top != null)
					root.transform.Attach(top);
				byPath["."] = root;
			}
			foreach (Line line in lines)
			{
				if (line.path == ".")
					line.go = root;
				else
				{
					if (byPath.ContainsKey(line.path))
						throw Fail(line, "the path " + line.path + " is given twice");
					int slash = line.path.LastIndexOf('/');
					string parentPath = slash < 0 ? "." : line.path.Substring(0, slash);
					line.go = new GameObject(line.path.Substring(slash + 1));
					GameObject parent;
					if (byPath.TryGetValue(parentPath, out parent))
						line.go.transform.Attach(parent.transform);
					else if (parentPath != ".")
						throw Fail(line, "the parent " + parentPath + " must come on an earlier line");
					byPath[line.path] = line.go;
				}
				foreach (string c in line.components)
				{
					Type t = FindType(c);
					if (t == null)
						throw Fail(line, "no component class named " + c);
					line.added.Add(line.go.AddComponent(t));
				}
			}
			foreach (Line line in lines)
			{
				foreach (string set in line.sets)
				{
					int eq = set.IndexOf('=');
					Apply(line, set.Substring(0, eq), set.Substring(eq + 1), byPath);
				}
			}
			return root;
		}

		static void Apply(Line line, string key, string text, Dictionary<string, GameObject> byPath)
		{
			GameObject g = line.go;
			switch (key)
			{
				case "active": g.activeSelfValue = bool.Parse(text); return;
				case "layer": g.layer = int.Parse(text, CultureInfo.InvariantCulture); return;
				case "tag": g.tag = Unquote(text); return;
				case "name": g.name = Unquote(text); return;
				case "localPosition": g.transform.localPosition = (Vector3)Convert(line, text, typeof(Vector3), byPath); return;
				case "localScale": g.transform.localScale = (Vector3)Convert(line, text, typeof(Vector3), byPath); return;
				case "localEulerAngles": g.transform.localEulerAngles = (Vector3)Convert(line, text, typeof(Vector3), byPath); return;
			}
			foreach (Component c in line.added)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					FieldInfo f = t.GetField(key, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
					{
						f.SetValue(c, Convert(line, text, f.FieldType, byPath));
						return;
					}
					PropertyInfo p = t.GetProperty(key, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
					if (p != null && p.GetSetMethod() != null)
					{
						p.SetValue(c, Convert(line, text, p.PropertyType, byPath), null);
						return;
					}
				}
			}
			throw Fail(line, "no component on the line has a settable " + key);
		}

		static object Convert(Line line, string text, Type type, Dictionary<string, GameObject> byPath)
		{
			if (text == "null" && !type.IsValueType)
				return null;
			if (text.StartsWith("#") && type == typeof(EventDelegate))
				return Delegate(line, text, byPath);
			if (text.StartsWith("#"))
			{
				GameObject g;
				if (!byPath.TryGetValue(text.Substring(1), out g))
					throw Fail(line, "no object at " + text);
				return As(line, g, type, text);
			}
			if (text.StartsWith("@"))
			{
				bool asset = typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type);
				Object o = Resources.Load(text.Substring(1), asset ? type : typeof(GameObject));
				if (o == null)
					throw Fail(line, "no prefab " + text.Substring(1));
				return o is GameObject ? As(line, (GameObject)o, type, text) : o;
			}
			bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
			if (type.IsArray || isList)
			{
				Type e = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<string> items = Items(line, text);
				IList list = type.IsArray ? (IList)Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Count; i++)
				{
					object v = Convert(line, items[i], e, byPath);
					if (type.IsArray)
						list[i] = v;
					else
						list.Add(v);
				}
				return list;
			}
			try
			{
				if (type == typeof(string) || type == typeof(object))
					return Unquote(text);
				if (type.IsEnum)
					return Enum.Parse(type, text);
				if (type == typeof(bool))
					return bool.Parse(text);
				if (type.IsPrimitive)
					return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
				string[] parts = text.Split(',');
				float[] f = new float[parts.Length];
				for (int i = 0; i < parts.Length; i++)
					f[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
				if (type == typeof(Vector2) && f.Length == 2)
					return new Vector2(f[0], f[1]);
				if (type == typeof(Vector3) && (f.Length == 3 || f.Length == 2))
					return new Vector3(f[0], f[1], f.Length == 3 ? f[2] : 0f);
				if (type == typeof(Vector4) && f.Length == 4)
					return new Vector4(f[0], f[1], f[2], f[3]);
				if (type == typeof(Quaternion) && f.Length == 3)
					return Quaternion.Euler(f[0], f[1], f[2]);
				if (type == typeof(Quaternion) && f.Length == 4)
					return new Quaternion(f[0], f[1], f[2], f[3]);
				if (type == typeof(Color) && (f.Length == 3 || f.Length == 4))
					return new Color(f[0], f[1], f[2], f.Length == 4 ? f[3] : 1f);
			}
			catch (FormatException)
			{
			}
			catch (ArgumentException)
			{
			}
			catch (OverflowException)
			{
			}
			throw Fail(line, "cannot read " + text + " as " + type.Name);
		}

		static object As(Line line, GameObject g, Type type, string text)
		{
			if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(object))
				return g;
			if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
			{
				Component c = g.GetComponent(type);
				if (c != null)
					return c;
			}
			throw Fail(line, text + " has no " + type.Name);
		}

		static EventDelegate Delegate(Line line, string text, Dictionary<string, GameObject> byPath)
		{
			int colon = text.LastIndexOf(':');
			GameObject g;
			if (colon < 0 || !byPath.TryGetValue(text.Substring(1, colon - 1), out g))
				throw Fail(line, "no object at " + text);
			string method = text.Substring(colon + 1);
			foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
			{
				if (m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
					return new EventDelegate(m, method);
			}
			throw Fail(line, text + " has no component with " + method);
		}

		static Exception Fail(Line line, string message)
		{
			return new FormatException(line.where + ": " + message);
		}

		// Splits on spaces outside quotes and brackets.
		static List<string> Tokens(string s)
		{
			List<string> list = new List<string>();
			StringBuilder sb = new StringBuilder();
			int depth = 0;
			bool quoted = false;
			for (int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				if (quoted && ch == '\\' && i + 1 < s.Length)
				{
					sb.Append(ch).Append(s[++i]);
					continue;
				}
				if (ch == '"')
					quoted = !quoted;
				else if (!quoted && ch == '[')
					depth++;
				else if (!quoted && ch == ']')
					depth--;
				if (!quoted && depth == 0 && char.IsWhiteSpace(ch))
				{
					if (sb.Length > 0)
						list.Add(sb.ToString());
					sb.Length = 0;
				}
				else
					sb.Append(ch);
			}
			if (sb.Length > 0)
				list.Add(sb.ToString());
			return list;
		}

		// "[a;b;c]" into its items, splitting on ; outside quotes and inner brackets.
		static List<string> Items(Line line, string text)
		{
			if (!text.StartsWith("[") || !text.EndsWith("]"))
				throw Fail(line, "a list is written [a;b;c], not " + text);
			List<string> list = new List<string>();
			string s = text.Substring(1, text.Length - 2);
			int depth = 0;
			bool quoted = false;
			int start = 0;
			for (int i = 0; i <= s.Length; i++)
			{
				if (i == s.Length || !quoted && depth == 0 && s[i] == ';')
				{
					string item = s.Substring(start, i - start).Trim();
					if (item.Length > 0 || i < s.Length || list.Count > 0)
						list.Add(item);
					start = i + 1;
					continue;
				}
				if (quoted && s[i] == '\\')
					i++;
				else if (s[i] == '"')
					quoted = !quoted;
				else if (!quoted && s[i] == '[')
					depth++;
				else if (!quoted && s[i] == ']')
					depth--;
			}
			return list;
		}

		static string Unquote(string text)
		{
			if (text.Length < 2 || text[0] != '"' || text[text.Length - 1] != '"')
				return text;
			StringBuilder sb = new StringBuilder();
			for (int i = 1; i < text.Length - 1; i++)
			{
				if (text[i] == '\\' && i + 1 < text.Length - 1)
				{
					i++;
					sb.Append(text[i] == 'n' ? '\n' : text[i]);
				}
				else
					sb.Append(text[i]);
			}
			return sb.ToString();
		}

		// Component classes by simple and full name over the loaded assemblies and those beside the program;
		// a global-namespace class wins a clash of simple names.
		static Type FindType(string name)
		{
			Type t;
			if (_types != null && _types.TryGetValue(name, out t))
				return t;
			foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
			{
				string simple = Path.GetFileNameWithoutExtension(dll);
				bool loaded = false;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					loaded |= a.GetName().Name == simple;
				if (!loaded && !simple.StartsWith("System") && !simple.StartsWith("Microsoft"))
				{
					try
					{
						Assembly.LoadFrom(dll);
					}
					catch (Exception)
					{
					}
				}
			}
			_types = new Dictionary<string, Type>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type x in types)
				{
					if (x == null || x.IsAbstract || x.IsGenericTypeDefinition || !typeof(Component).IsAssignableFrom(x))
						continue;
					_types[x.FullName] = x;
					Type old;
					if (!_types.TryGetValue(x.Name, out old) || old.Namespace != null && x.Namespace == null)
						_types[x.Name] = x;
				}
			}
			_types.TryGetValue(name, out t);
			return t;
		}
	}
}
