/*
 * Ties a MonoBehaviour to one model. BindModel registers a handler for an event enum and records
 * it, and UnbindAll removes every recorded handler on re-init, reclaim or destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.MVC
{
	public class View : MonoBehaviour
	{
		protected Model _myModel;

		private List<KeyValuePair<Enum, Action<object[]>>> _bindings = new List<KeyValuePair<Enum, Action<object[]>>>();

		public Model MyModel
		{
			get { return _myModel; }
		}

		public virtual void Init(Model model)
		{
			// Runs before the model is swapped, so the handlers come off the old model.
			UnbindAll();
			_myModel = model;
		}

		protected void BindModel(Enum evt, Action<object[]> handler)
		{
			_myModel.AddBindHandler(evt, handler);
			_bindings.Add(new KeyValuePair<Enum, Action<object[]>>(evt, handler));
		}

		protected virtual void BeReclaimed()
		{
			UnbindAll();
			_myModel = null;
		}

		protected virtual void OnDestroy()
		{
			UnbindAll();
		}

		private void UnbindAll()
		{
			for (int i = 0; i < _bindings.Count; i++)
			{
				_myModel.RemoveBindHandler(_bindings[i].Key, _bindings[i].Value);
			}
			_bindings.Clear();
		}
	}
}
