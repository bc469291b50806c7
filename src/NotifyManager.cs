using System;
using System.Collections.Generic;

namespace Core.MVC
{
	/// <summary>
	/// Global event bus keyed by the boxed enum, so equal values of different enum types stay apart.
	/// </summary>
	public static class NotifyManager
	{
		private static Dictionary<Enum, List<Action<object[]>>> _handlers = new Dictionary<Enum, List<Action<object[]>>>();

		public static void AddEventHandler(Enum evt, Action<object[]> handler)
		{
			List<Action<object[]>> list;
			if (!_handlers.TryGetValue(evt, out list))
			{
				list = new List<Action<object[]>>();
				_handlers.Add(evt, list);
			}
			list.Add(handler);
		}

		public static void RemoveEventHandler(Enum evt, Action<object[]> handler)
		{
			List<Action<object[]>> list;
			if (_handlers.TryGetValue(evt, out list))
			{
				list.Remove(handler);
			}
		}

		public static void RaiseEvent(Enum evt, params object[] args)
		{
			List<Action<object[]>> list;
			if (_handlers.TryGetValue(evt, out list))
			{
				Dispatch(list, args);
			}
		}

		// Runs over a copy so handlers may add or remove handlers; one removed meanwhile is skipped.
		internal static void Dispatch(List<Action<object[]>> list, object[] args)
		{
			Action<object[]>[] copy = list.ToArray();
			for (int i = 0; i < copy.Length; i++)
			{
				if (list.Contains(copy[i]))
				{
					copy[i](args);
				}
			}
		}
	}
}
