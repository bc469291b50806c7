/*
 * Keeps one table per row type, keyed by string id, in a lazily created registry indexed by the
 * row's Type. Callers Register a dictionary once, then read it whole with GetCsv or one row with
 * GetData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;


public class CsvManager
{
    #region Singleton
    // 唯一私有静态成员，用于存储类的唯一实例  
    private static CsvManager _Instance = null;

    // 构造函数
    public CsvManager() { }

    // 属性 Instance，需要用到类的唯一实例的地方，直接访问Instance即可  
    public static CsvManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new CsvManager();
            }
            return _Instance;
        }
    }
    #endregion
    Hashtable _ConfsMap = new Hashtable();

    public void Register<T>(Dictionary<string, T> data) where T : new()
    {
        // As with the two-key registry, the first table registered for a type is kept and later
        // ones are dropped.
        if (_ConfsMap.ContainsKey(typeof(T)))
        {
            return;
        }

        _ConfsMap.Add(typeof(T), data);
    }

    

    public Dictionary<string, T> GetCsv<T>()
    {
        if (!_ConfsMap.ContainsKey(typeof(T)))
        {
            return null;
        }
        return ((Dictionary<string, T>)_ConfsMap[typeof(T)]);

    }
    /// <summary>
    /// Goes through GetCsv, so an unregistered type and an unknown id both give default(T).
    /// </summary>
    public T GetData<T>(string itemId)
    {
        Dictionary<string, T> data = GetCsv<T>();
        if (data == null || !data.ContainsKey(itemId))
        {
            return default(T);
        }
        return data[itemId];
    }
}
