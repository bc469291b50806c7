using UnityEngine;

public static class GameUtility
{
	// A path from root first, then any descendant (inactive ones too) with that name, or below which
	// that path leads.
	public static Transform FindDeepChild(GameObject root, string path)
	{
		Transform found = root.transform.Find(path);
		if (found != null)
		{
			return found;
		}
		return FindByName(root.transform, path);
	}

	public static T FindDeepChild<T>(GameObject root, string path) where T : Component
	{
		Transform found = FindDeepChild(root, path);
		if (found == null)
		{
			return null;
		}
		return found.GetComponent<T>();
	}

	private static Transform FindByName(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (child.name == name)
			{
				return child;
			}
			Transform found = name.IndexOf('/') > 0 ? child.Find(name) : null;
			if (found == null)
			{
				found = FindByName(child, name);
			}
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
