using System;
using System.Collections.Generic;

namespace Core.MVC
{
	/// <summary>
	/// Base of the game's models. Refresh reaches only the views bound to this instance;
	/// RaiseEvent goes to the global bus.
	/// </summary>
	public class Model
	{
		private Dictionary<Enum, List<Action<object[]>>> _bindHandlers = new Dictionary<Enum, List<Action<object[]>>>();

		internal void AddBindHandler(Enum evt, Action<object[]> handler)
		{
			List<Action<object[]>> list;
			if (!_bindHandlers.TryGetValue(evt, out list))
			{
				list = new List<Action<object[]>>();
				_bindHandlers.Add(evt, list);
			}
			list.Add(handler);
		}

		internal void RemoveBindHandler(Enum evt, Action<object[]> handler)
		{
			List<Action<object[]>> list;
			if (_bindHandlers.TryGetValue(evt, out list))
			{
				list.Remove(handler);
			}
		}

		protected void Refresh(Enum evt, params object[] args)
		{
			List<Action<object[]>> list;
			if (_bindHandlers.TryGetValue(evt, out list))
			{
				NotifyManager.Dispatch(list, args);
			}
		}

		protected void RaiseEvent(Enum evt, params object[] args)
		{
			NotifyManager.RaiseEvent(evt, args);
		}
	}
}
