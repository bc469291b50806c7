// Stand-in for UnityEngine.Resources (Unity itself cannot run here).
// A prefab is the text file <Root>/<path>.txt (format in Loader.cs), loaded once into a template
// that sits under a hidden inactive holder, is never updated and is copied by Instantiate.
// Any other asset type (Material, Texture2D, ...) gets a blank object of that type named after the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> _cache = new Dictionary<string, Object>();
		static GameObject _holder;

		// The resources folder; null means <Application.dataPath>/Resources.
		public static string Root;

		internal static string Folder { get { return Root != null ? Root : Application.dataPath + "/Resources"; } }

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				GameObject prefab = LoadPrefab(path);
				if (prefab == null || systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject))
					return prefab;
				return prefab.GetComponent(systemTypeInstance);
			}
			string key = systemTypeInstance.FullName + ":" + path;
			Object asset;
			if (!_cache.TryGetValue(key, out asset))
			{
				asset = (Object)Serializer.Create(systemTypeInstance);
				asset.name = Path.GetFileName(path);
				_cache[key] = asset;
			}
			return asset;
		}

		static GameObject LoadPrefab(string path)
		{
			Object cached;
			if (_cache.TryGetValue("prefab:" + path, out cached))
				return (GameObject)cached;
			string file = Folder + "/" + path + ".txt";
			if (!File.Exists(file))
				return null;
			if (!_holder)
			{
				_holder = new GameObject("Resources");
				_holder.isAssetHolder = true;
				_holder.activeSelfValue = false;
			}
			GameObject prefab = Loader.LoadPrefab(file, Path.GetFileName(path), _holder.transform);
			_cache["prefab:" + path] = prefab;
			return prefab;
		}

		internal static void Clear()
		{
			_cache.Clear();
			_holder = null;
		}
	}
}
