// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity itself cannot run here).
// One pointer: the host's Press/MoveTo/Release feed both the mouse and touch 0.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>
	/// This stub defines only these three keys, unlike Unity's full KeyCode list.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		LeftControl = 306
	}

	public struct Touch
	{
		internal Vector2 pos;
		internal TouchPhase touchPhase;

		public Vector2 position { get { return pos; } }
		public TouchPhase phase { get { return touchPhase; } }
	}

	public static class Input
	{
		static Touch _touch;
		static bool _touching;
		static bool _held;
		static bool _down;
		static bool _up;
		static HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return _touch.pos; } }
		public static int touchCount { get { return _touching ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index != 0 || !_touching)
				throw new System.ArgumentException("Index out of bounds.");
			return _touch;
		}

		/// <summary>
		/// Only button 0 is ever reported here, so buttons 1 and 2 always give false, unlike Unity,
		/// which tracks them.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && _held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
		public static bool GetKey(KeyCode key) { return _keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }

		// Feed methods for the host and tests (not Unity's): they take effect in the next frame.
		public static void Press(Vector2 position)
		{
			_touch.pos = position;
			_touch.touchPhase = TouchPhase.Began;
			_touching = true;
			_held = true;
			_down = true;
		}

		public static void MoveTo(Vector2 position)
		{
			_touch.pos = position;
			if (_touching && _touch.touchPhase != TouchPhase.Began)
				_touch.touchPhase = TouchPhase.Moved;
		}

		public static void Release()
		{
			if (!_held)
				return;
			_held = false;
			_up = true;
			_touch.touchPhase = TouchPhase.Ended;
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && _keys.Add(key))
				_keysDown.Add(key);
			if (!pressed)
				_keys.Remove(key);
		}

		// End of a frame: one-frame states pass.
		internal static void EndFrame()
		{
			_down = false;
			_up = false;
			_keysDown.Clear();
			if (_touch.touchPhase == TouchPhase.Ended)
				_touching = false;
			else if (_touching)
				_touch.touchPhase = TouchPhase.Stationary;
		}

		internal static void Reset()
		{
			_touch = new Touch();
			_touching = false;
			_held = false;
			_down = false;
			_up = false;
			_keys.Clear();
			_keysDown.Clear();
		}
	}
}
