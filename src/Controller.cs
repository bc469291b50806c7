/*
 * Base for event-driven controllers. Init runs the subclass's RegistEventHandle, whose
 * AddEventHandler calls register each handler on NotifyManager and record it, so Release removes
 * exactly those.
 */
using System;
using System.Collections.Generic;

namespace Core.MVC
{
	public abstract class Controller
	{
		/// <summary>
		/// The recorded pairs let Release pass NotifyManager the same delegate instances.
		/// </summary>
		private List<KeyValuePair<Enum, Action<object[]>>> _handlers = new List<KeyValuePair<Enum, Action<object[]>>>();

		public virtual void Init()
		{
			RegistEventHandle();
		}

		// Safe to call twice: the record is cleared, so a later Init registers again.
		public virtual void Release()
		{
			for (int i = 0; i < _handlers.Count; i++)
			{
				NotifyManager.RemoveEventHandler(_handlers[i].Key, _handlers[i].Value);
			}
			_handlers.Clear();
		}

		public abstract void RegistEventHandle();

		protected void AddEventHandler(Enum evt, Action<object[]> handler)
		{
			_handlers.Add(new KeyValuePair<Enum, Action<object[]>>(evt, handler));
			NotifyManager.AddEventHandler(evt, handler);
		}
	}
}
