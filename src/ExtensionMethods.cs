using UnityEngine;
using System;
using System.Collections.Generic;

public static class ExtensionMethods
{
	public static void ApplyAllItem<T>(this IEnumerable<T> items, Action<T> action)
	{
		foreach (T item in items)
		{
			action(item);
		}
	}

	// "1;200;0" -> {1, 200, 0}; empty entries are skipped.
	public static int[] ToIntArray(this string text)
	{
		string[] parts = text.ToStringArray();
		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			values[i] = int.Parse(parts[i]);
		}
		return values;
	}

	public static string[] ToStringArray(this string text)
	{
		return text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
	}

	// A screen point to the battlefield plane z = 0, where units are placed.
	public static Vector3 ToScenePos(this Vector3 screenPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		float distance = -ray.origin.z / ray.direction.z;
		return ray.origin + ray.direction * distance;
	}

	// Gets the component, or adds it with the given enabled state.
	public static T Get<T>(this GameObject go, bool enable = true) where T : MonoBehaviour
	{
		T component = go.GetComponent<T>();
		if (component == null)
		{
			component = go.AddComponent<T>();
			component.enabled = enable;
		}
		return component;
	}
}
