using UnityEngine;

/// <summary>
/// A MonoBehaviour singleton, created with its own kept GameObject on first use.
/// </summary>
public class ToolSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			// Unity's null test: true again once the object has been destroyed, so it is made anew.
			if (_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}

	public virtual void Awake()
	{
		_instance = this as T;
	}
}
