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

	// A world point to the UI root's virtual screen, whose origin is the screen centre.
	public static Vector3 ToUIPos(this Vector3 worldPos)
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
		UIManager ui = UIManager.GetInstance();
		return new Vector3((screenPos.x / Screen.width - 0.5f) * ui.SceneWight, (screenPos.y / Screen.height - 0.5f) * ui.SceneHeight, 0);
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
