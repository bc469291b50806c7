using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LumenWorks.Framework.IO.Csv;

/// <summary>
/// A small config table shipped as Resources/Config/&lt;class name&gt;.csv, header row first. It is
/// read once, on the first Instance(); each row maps a column name to its text.
/// </summary>
public class ConfigTable<T> where T : ConfigTable<T>, new()
{
	private static T _instance;

	protected List<Dictionary<string, string>> _rows = new List<Dictionary<string, string>>();

	public static T Instance()
	{
		if (_instance == null)
		{
			_instance = new T();
			_instance.Load(Application.dataPath + "/Resources/Config/" + typeof(T).Name + ".csv");
		}
		return _instance;
	}

	void Load(string file)
	{
		using (StreamReader reader = new StreamReader(file))
		{
			CsvReader cr = new CsvReader(reader, true);
			string[] headers = cr.GetFieldHeaders();
			while (cr.ReadNextRecord())
			{
				Dictionary<string, string> row = new Dictionary<string, string>();
				for (int i = 0; i < headers.Length; i++)
				{
					row.Add(headers[i], cr[i]);
				}
				_rows.Add(row);
			}
		}
	}
}
