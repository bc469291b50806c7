// Stand-in for NGUI's EventDelegate (NGUI itself cannot run here).
using System.Collections.Generic;
using UnityEngine;

// Serializable, so a copied prefab's inspector entries call the copy's own components.
[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// The inspector form: a method called by name on a component.
	public MonoBehaviour target;
	public string methodName;

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
		}
		else if (target != null && !string.IsNullOrEmpty(methodName))
		{
			// Found and called as SendMessage does: private methods too, an exception is logged.
			Engine.Call(target, Engine.FindMethod(target.GetType(), methodName, 0), null);
		}
	}

	// Replaces every earlier entry; a null callback just empties the list.
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		if (callback != null)
			list.Add(new EventDelegate(callback));
	}

	public static void Execute(List<EventDelegate> list)
	{
		// A callback may Set the same list again, so the entries of this moment are called.
		EventDelegate[] entries = list.ToArray();
		for (int i = 0; i < entries.Length; i++)
			entries[i].Execute();
	}
}
