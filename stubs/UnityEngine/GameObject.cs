// Stand-in for UnityEngine.GameObject (Unity itself cannot run here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		// True for the hidden holder of loaded prefabs, which is no scene root.
		internal bool isAssetHolder;
		internal bool dying;
		// Place in creation order (Engine.created).
		internal int serial;
		Transform _transform;
		string _tag = "Untagged";

		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			serial = ++Engine.created;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t.parentValue)
				{
					if (!t.go.activeSelfValue)
						return false;
				}
				return true;
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			activeSelfValue = value;
			Engine.SyncTree(_transform);
		}

		// A name, or a path "a/b" matched against the end of each active object's hierarchy path
		// ("/a/b" anchors a at a root).
		public static GameObject Find(string name)
		{
			bool anchored = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			for (int i = 0; i < Engine.objects.Count; i++)
			{
				GameObject g = Engine.objects[i];
				if (!g || !g.activeInHierarchy || g.name != parts[parts.Length - 1])
					continue;
				Transform t = g._transform;
				int k = parts.Length - 2;
				while (k >= 0 && t.parentValue != null && t.parentValue.name == parts[k])
				{
					t = t.parentValue;
					k--;
				}
				if (k < 0 && (!anchored || t.parentValue == null))
					return g;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Awake (and OnEnable) run at once when the object is active.
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
				return _transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			if (c is Collider)
			{
				// After the colliders of older objects, before those of newer ones.
				int at = Engine.colliders.Count;
				while (at > 0 && Engine.colliders[at - 1].go.serial > serial)
					at--;
				Engine.colliders.Insert(at, (Collider)c);
			}
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				Engine.behaviours.Add(b);
				Engine.Sync(b);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < components.Count; i++)
			{
				if (type.IsInstanceOfType(components[i]) && !components[i].destroyed)
					return components[i];
			}
			return null;
		}

		public T GetComponent<T>()
		{
			for (int i = 0; i < components.Count; i++)
			{
				if (components[i] is T && !components[i].destroyed)
					return (T)(object)components[i];
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect<T>(list, false, true);
			return list.ToArray();
		}

		// Searches this object and its children, depth first, active objects only (Unity 4).
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect<T>(list, true, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool deep, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			for (int i = 0; i < components.Count; i++)
			{
				if (components[i] is T && !components[i].destroyed)
					list.Add((T)(object)components[i]);
			}
			if (!deep)
				return;
			for (int i = 0; i < _transform.children.Count; i++)
				_transform.children[i].go.Collect<T>(list, true, includeInactive);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		// Calls the method on every component that has it, private ones too; nothing happens on an inactive object.
		public void SendMessage(string methodName, object value)
		{
			if (!this || !activeInHierarchy)
				return;
			Component[] list = components.ToArray();
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i].destroyed)
					continue;
				MethodInfo m = Engine.FindMethod(list[i].GetType(), methodName, 1);
				if (m != null)
					Engine.Call(list[i], m, new object[] { value });
				else
				{
					m = Engine.FindMethod(list[i].GetType(), methodName, 0);
					if (m != null)
						Engine.Call(list[i], m, null);
				}
			}
		}
	}
}
