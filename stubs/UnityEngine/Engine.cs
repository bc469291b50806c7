// Not part of Unity: the player loop that Unity itself would run, used by the host and the tests.
// A frame: time, Start for behaviours not yet started, Update, coroutines, Invoke timers,
// Physics.StepFrame, LateUpdate, deferred destroys, a pending scene load, input end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
			public float repeat;
			public bool cancelled;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		// In the order of their objects, then of their components: the order a scan of objects finds them in.
		internal static List<Collider> colliders = new List<Collider>();
		// Numbers GameObjects in creation order, which is the order of objects.
		internal static int created;
		static List<Coroutine> _coroutines = new List<Coroutine>();
		static List<Timer> _timers = new List<Timer>();
		static List<Object> _toDestroy = new List<Object>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static string _pendingScene;
		static AsyncOperation _pendingOp;
		// While above zero (objects being built), no Awake/OnEnable/OnDisable is sent.
		internal static int suspend;

		public static bool QuitRequested;

		// Destroys everything and clears the clock, input, caches and the loaded scene.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g && g.transform.parent == null)
					DestroyNow(g);
			}
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			_coroutines.Clear();
			_timers.Clear();
			_toDestroy.Clear();
			_pendingScene = null;
			_pendingOp = null;
			suspend = 0;
			QuitRequested = false;
			Application.loadedLevel = "";
			Resources.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			// The random generator gets the fixed seed 0 on every reset, while Unity starts each
			// run from a varying seed.
			Random.rng = new System.Random(0);
		}

		// The live root objects, in creation order.
		public static List<GameObject> Roots()
		{
			List<GameObject> list = new List<GameObject>();
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject g = objects[i];
				if (g && !g.isAssetHolder && g.transform.parent == null)
					list.Add(g);
			}
			return list;
		}

		// Loads the scene file at once: roots not kept by DontDestroyOnLoad are destroyed first.
		public static void LoadScene(string name)
		{
			foreach (GameObject g in Roots())
			{
				if (!g.keepOnLoad)
					DestroyNow(g);
			}
			Application.loadedLevel = name;
			Loader.LoadScene(name);
		}

		internal static void RequestScene(string name, AsyncOperation op)
		{
			_pendingScene = name;
			_pendingOp = op;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !QuitRequested; i++)
				Step();
		}

		public static void Step()
		{
			Time.Advance();
			RunStarts();
			Broadcast("Update");
			RunCoroutines();
			RunTimers();
			// Physics runs exactly once a frame here, after Update, coroutines and timers, whereas
			// Unity steps physics at a fixed rate before Update.
			Physics.StepFrame();
			Broadcast("LateUpdate");
			while (_toDestroy.Count > 0)
			{
				Object[] list = _toDestroy.ToArray();
				_toDestroy.Clear();
				for (int i = 0; i < list.Length; i++)
					DestroyNow(list[i]);
			}
			objects.RemoveAll(delegate(GameObject g) { return g.destroyed; });
			behaviours.RemoveAll(delegate(Behaviour b) { return b.destroyed; });
			colliders.RemoveAll(delegate(Collider c) { return c.destroyed; });
			if (_pendingScene != null)
			{
				string scene = _pendingScene;
				AsyncOperation op = _pendingOp;
				_pendingScene = null;
				_pendingOp = null;
				try
				{
					LoadScene(scene);
				}
				catch (Exception e)
				{
					Debug.LogError(e.Message);
				}
				// The asynchronous load finishes at the end of the frame it was requested in,
				// unlike Unity's LoadLevelAsync, which loads over later frames.
				if (op != null)
					op.done = true;
			}
			Input.EndFrame();
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				Behaviour[] list = behaviours.ToArray();
				for (int i = 0; i < list.Length; i++)
				{
					MonoBehaviour m = list[i] as MonoBehaviour;
					if (m == null || m.started || !m.onEnabled || m.destroyed)
						continue;
					m.started = true;
					any = true;
					Send(m, "Start");
				}
				if (!any)
					break;
			}
		}

		static void Broadcast(string message)
		{
			Behaviour[] list = behaviours.ToArray();
			for (int i = 0; i < list.Length; i++)
			{
				MonoBehaviour m = list[i] as MonoBehaviour;
				if (m != null && m.started && m.onEnabled && !m.destroyed)
					Send(m, message);
			}
		}

		// ---- messages by name ----

		// The most derived method of that name taking argCount parameters, private ones included.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			Dictionary<string, MethodInfo> byName;
			if (!_methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				_methods[type] = byName;
			}
			string key = argCount == 0 ? name : name + "/" + argCount;
			MethodInfo found;
			if (byName.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			byName[key] = found;
			return found;
		}

		// An exception in a message is logged and the frame goes on, as in Unity.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (Exception e)
			{
				Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
				return null;
			}
		}

		internal static void Send(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message, 0);
			if (m != null)
				Call(c, m, null);
		}

		// ---- activation ----

		// Brings one behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
		internal static void Sync(Behaviour b)
		{
			if (suspend > 0 || b.destroyed)
				return;
			bool active = b.go.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
				active = b.go.activeInHierarchy;
			}
			bool on = active && b.isEnabled && !b.destroyed;
			if (on && !b.onEnabled)
			{
				b.onEnabled = true;
				Send(b, "OnEnable");
			}
			else if (!on && b.onEnabled)
			{
				b.onEnabled = false;
				Send(b, "OnDisable");
			}
			if (!b.go.activeInHierarchy && b is MonoBehaviour)
				StopCoroutines((MonoBehaviour)b);
		}

		internal static void SyncObject(GameObject g)
		{
			if (suspend > 0)
				return;
			Component[] list = g.components.ToArray();
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i] is Behaviour)
					Sync((Behaviour)list[i]);
			}
		}

		internal static void SyncTree(Transform t)
		{
			if (suspend > 0)
				return;
			SyncObject(t.go);
			Transform[] children = t.children.ToArray();
			for (int i = 0; i < children.Length; i++)
				SyncTree(children[i]);
		}

		// ---- destroy ----

		internal static void DestroyLater(Object o)
		{
			if (o && !_toDestroy.Contains(o))
				_toDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o)
				return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				if (g.dying)
					return;
				Kill(g);
				if (g.transform.parentValue != null)
					g.transform.parentValue.children.Remove(g.transform);
				g.transform.parentValue = null;
			}
			else if (c != null)
			{
				// Destroying a Transform is ignored here without a message, while Unity refuses it
				// and logs an error.
				if (c is Transform)
					return;
				KillComponent(c);
				c.go.components.Remove(c);
			}
			else
				o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			g.dying = true;
			Component[] list = g.components.ToArray();
			for (int i = 0; i < list.Length; i++)
			{
				Behaviour b = list[i] as Behaviour;
				if (b != null && b.onEnabled)
				{
					b.onEnabled = false;
					Send(b, "OnDisable");
				}
			}
			for (int i = 0; i < list.Length; i++)
				KillComponent(list[i]);
			Transform[] children = g.transform.children.ToArray();
			for (int i = 0; i < children.Length; i++)
			{
				if (!children[i].go.dying)
					Kill(children[i].go);
			}
			g.destroyed = true;
		}

		static void KillComponent(Component c)
		{
			if (c.destroyed)
				return;
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				if (b.onEnabled)
				{
					b.onEnabled = false;
					Send(b, "OnDisable");
				}
				if (b.awoken)
					Send(b, "OnDestroy");
				if (b is MonoBehaviour)
				{
					StopCoroutines((MonoBehaviour)b);
					CancelTimers((MonoBehaviour)b, null);
				}
			}
			c.destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.startFrame = Time.frameCount;
			co.stack.Push(routine);
			_coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			for (int i = 0; i < _coroutines.Count; i++)
			{
				if (_coroutines[i].owner == (object)owner)
					_coroutines[i].done = true;
			}
		}

		// Runs the routine up to its next wait: null or any other object waits a frame,
		// WaitForSeconds waits on the scaled clock, an AsyncOperation or Coroutine until done,
		// and a nested IEnumerator runs inside this one.
		static void Resume(Coroutine co)
		{
			co.waitFor = null;
			co.wakeAt = 0;
			while (!co.done)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception x)
				{
					Debug.LogError(x);
					co.done = true;
					return;
				}
				if (co.done)
					return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
						co.done = true;
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds)
					co.wakeAt = Time.now + ((WaitForSeconds)y).seconds;
				else if (y is AsyncOperation || y is Coroutine)
					co.waitFor = y;
				return;
			}
		}

		static void RunCoroutines()
		{
			Coroutine[] list = _coroutines.ToArray();
			for (int i = 0; i < list.Length; i++)
			{
				Coroutine co = list[i];
				if (co.done || co.startFrame == Time.frameCount || co.wakeAt > Time.now + 1e-6)
					continue;
				if (co.waitFor is AsyncOperation && !((AsyncOperation)co.waitFor).done)
					continue;
				if (co.waitFor is Coroutine && !((Coroutine)co.waitFor).done)
					continue;
				Resume(co);
			}
			_coroutines.RemoveAll(delegate(Coroutine co) { return co.done; });
		}

		// ---- Invoke timers ----

		internal static void AddTimer(MonoBehaviour owner, string method, float delay, float repeat)
		{
			Timer t = new Timer();
			t.owner = owner;
			t.method = method;
			t.at = Time.now + delay;
			t.repeat = repeat;
			_timers.Add(t);
		}

		internal static void CancelTimers(MonoBehaviour owner, string method)
		{
			for (int i = _timers.Count - 1; i >= 0; i--)
			{
				Timer t = _timers[i];
				if (t.owner == (object)owner && (method == null || t.method == method))
				{
					t.cancelled = true;
					_timers.RemoveAt(i);
				}
			}
		}

		static void RunTimers()
		{
			Timer[] list = _timers.ToArray();
			for (int i = 0; i < list.Length; i++)
			{
				Timer t = list[i];
				if (t.cancelled || t.at > Time.now + 1e-6)
					continue;
				if (t.repeat > 0f)
					t.at += t.repeat;
				else
				{
					t.cancelled = true;
					_timers.Remove(t);
				}
				if (!t.owner)
					continue;
				MethodInfo m = FindMethod(t.owner.GetType(), t.method, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
				else
					Call(t.owner, m, null);
			}
		}

		// ---- Instantiate ----

		// Copies a GameObject tree (or a component's tree) with every component and its serialized
		// fields (public, or marked SerializeField), references inside the tree pointing at the copy;
		// then Awake/OnEnable run on the copy's active objects. Any other object is copied member-wise.
		internal static Object Clone(Object original)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (src == null && original is Component)
				src = ((Component)original).gameObject;
			if (src == null)
				return original.CopyAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> order = new List<GameObject>();
			suspend++;
			GameObject root;
			try
			{
				root = CopyTree(src.transform, null, map, order);
				root.name = src.name + "(Clone)";
				root.transform.localPosition = src.transform.position;
				root.transform.localRotation = src.transform.rotation;
				foreach (KeyValuePair<Object, Object> kv in map)
				{
					if (kv.Key is Component && !(kv.Key is Transform))
						Serializer.CopyFields(kv.Key, kv.Value, map);
				}
			}
			finally
			{
				suspend--;
			}
			for (int i = 0; i < order.Count; i++)
				SyncObject(order[i]);
			return map[original];
		}

		static GameObject CopyTree(Transform s, Transform parent, Dictionary<Object, Object> map, List<GameObject> order)
		{
			GameObject g = new GameObject(s.name);
			order.Add(g);
			g.activeSelfValue = s.go.activeSelfValue;
			g.layer = s.go.layer;
			g.tag = s.go.tag;
			g.transform.localPosition = s.localPosition;
			g.transform.localRotation = s.localRotation;
			g.transform.localScale = s.localScale;
			if (parent != null)
				g.transform.Attach(parent);
			map[s.go] = g;
			map[s] = g.transform;
			for (int i = 0; i < s.go.components.Count; i++)
			{
				Component c = s.go.components[i];
				if (c is Transform || c.destroyed)
					continue;
				Component d = g.AddComponent(c.GetType());
				if (c is Behaviour)
					((Behaviour)d).isEnabled = ((Behaviour)c).isEnabled;
				map[c] = d;
			}
			for (int i = 0; i < s.children.Count; i++)
				CopyTree(s.children[i], g.transform, map, order);
			return g;
		}
	}
}
