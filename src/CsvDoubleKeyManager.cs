/*
 * Holds one table per row type, keyed by two integers, in a lazily created registry indexed by the
 * row's Type. Register stores a table once, and GetData, GetDataByType and GetCsv cast it back to
 * the nested dictionary shape for T, so reads match a Register call made with the same T.
 */
using System.Collections;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;

public class CsvDoubleKeyManager
{
	#region Singleton
    // 唯一私有静态成员，用于存储类的唯一实例  
    private static CsvDoubleKeyManager _instance = null;

    // 构造函数
    public CsvDoubleKeyManager() { }

    // 属性 Instance，需要用到类的唯一实例的地方，直接访问Instance即可  
    public static CsvDoubleKeyManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CsvDoubleKeyManager();
            }
            return _instance;
        }
    }
    #endregion
    
    /// <summary>
    /// Holds each registered dictionary object itself, by reference, so later changes the caller
    /// makes to it show up in reads.
    /// </summary>
    Hashtable _ConfsMap = new Hashtable();

    public void Register<T>(Dictionary<int, Dictionary<int, T>> data) where T : new()
    {
        // The first registration for a type is kept, and later calls with the same T are ignored
        // without notice.
        if (_ConfsMap.ContainsKey(typeof(T)))
        {
            return;
        }
        _ConfsMap.Add(typeof(T), data);
    }

    /// <summary>
    /// Returns default(T) when the type, key1 or key2 is missing, so a missing row looks the same
    /// as a stored default.
    /// </summary>
    public T GetData<T>(int key1, int key2) where T : new()
    {
        if (!_ConfsMap.ContainsKey(typeof(T)))
        {
            return default(T);
        }
        if (!((Dictionary<int, Dictionary<int, T>>)_ConfsMap[typeof(T)]).ContainsKey(key1))
        {
            return default(T);
        }
        Dictionary<int, T> inner = ((Dictionary<int, Dictionary<int, T>>)_ConfsMap[typeof(T)])[key1];
        if (!inner.ContainsKey(key2))
        {
            return default(T);
        }
        return inner[key2];

    }
    public Dictionary<int, T> GetDataByType<T>(int key1)
    {
        if (!((Dictionary<int, Dictionary<int, T>>)_ConfsMap[typeof(T)]).ContainsKey(key1))
        {
            return null;
        }
        return ((Dictionary<int, Dictionary<int, T>>)_ConfsMap[typeof(T)])[key1];
    }
    public Dictionary<int, Dictionary<int, T>> GetCsv<T>()
    {
        if (!_ConfsMap.ContainsKey(typeof(T)))
        {
            return null;
        }
        return ((Dictionary<int, Dictionary<int, T>>)_ConfsMap[typeof(T)]);

    }
}
