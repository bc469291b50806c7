/*
 * Reuses prefab instances per Resources path. GetAsset and GetInvisibleAsset take the newest
 * pooled instance, or instantiate a new one, and set it active or inactive. ReclaimAsset
 * deactivates an instance and files it under its path, either at once, after a delay, or after
 * reparenting. Clean destroys every pooled instance and empties the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Core.Asset
{
	/// <summary>
	/// A pool of prefab instances keyed by resource path.
	/// </summary>
	public class AssetPrefabFactory : ToolSingleton<AssetPrefabFactory>
	{
		private Dictionary<string, List<GameObject>> _pool = new Dictionary<string, List<GameObject>>();

		public GameObject GetAsset(string path)
		{
			GameObject go = Take(path);
			go.SetActive(true);
			return go;
		}

		public GameObject GetInvisibleAsset(string path)
		{
			GameObject go = Take(path);
			go.SetActive(false);
			return go;
		}

		// Deactivates only; the caller may still use the object this frame.
		public void ReclaimAsset(string path, GameObject go)
		{
			go.SetActive(false);
			List<GameObject> list;
			if (!_pool.TryGetValue(path, out list))
			{
				list = new List<GameObject>();
				_pool.Add(path, list);
			}
			// This check stops the same object being pooled twice, which would hand it out to two
			// callers.
			if (!list.Contains(go))
			{
				list.Add(go);
			}
		}

		public void ReclaimAsset(string path, GameObject go, float delay)
		{
			StartCoroutine(DelayReclaim(path, go, delay));
		}

		public void ReclaimAsset(string path, GameObject go, Transform parent)
		{
			go.transform.parent = parent;
			ReclaimAsset(path, go);
		}

		public void Clean()
		{
			foreach (List<GameObject> list in _pool.Values)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						Destroy(list[i]);
					}
				}
			}
			_pool.Clear();
		}

		private GameObject Take(string path)
		{
			List<GameObject> list;
			if (_pool.TryGetValue(path, out list))
			{
				while (list.Count > 0)
				{
					GameObject go = list[list.Count - 1];
					list.RemoveAt(list.Count - 1);
					// Pooled objects left in an unloaded scene are gone; skip them.
					if (go != null)
					{
						return go;
					}
				}
			}
			// Reached when the pool has no entry for the path or holds only destroyed objects.
			return (GameObject)Instantiate(Resources.Load<GameObject>(path));
		}

		private IEnumerator DelayReclaim(string path, GameObject go, float delay)
		{
			yield return new WaitForSeconds(delay);
			// The object may be destroyed during the wait, and is then not pooled.
			if (go != null)
			{
				ReclaimAsset(path, go);
			}
		}
	}
}
