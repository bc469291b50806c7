// Stand-in for UnityEngine.PlayerPrefs (Unity itself cannot run here).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Kept in <Application.persistentDataPath>/PlayerPrefs.txt, one "key<TAB>type<TAB>value" a line,
	// written again on every change so that nothing is lost if the program stops.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
						{
							string[] parts = line.Split(new char[] { '\t' }, 3);
							if (parts.Length < 3)
								continue;
							string key = Unescape(parts[0]);
							if (parts[1] == "i")
								_values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
							else
								_values[key] = Unescape(parts[2]);
						}
					}
				}
				return _values;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : "s";
				string value = kv.Value is int ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : Escape((string)kv.Value);
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(value).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, FilePath, true);
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Unity keeps changes in memory until PlayerPrefs.Save or quit. This stub rewrites the
			// whole file on every SetInt and SetString.
			Write();
		}

		static object Get(string key)
		{
			object v;
			Values.TryGetValue(key, out v);
			return v;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v = Get(key); return v is string ? (string)v : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		// Engine.Reset: forget the cache so the next read comes from the file again.
		internal static void Reload()
		{
			_values = null;
		}
	}
}
