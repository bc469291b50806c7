// Stand-in for UnityEngine.Time (Unity itself cannot run here).
namespace UnityEngine
{
	// Engine.Step advances the clock by a fixed 1/45 s a frame, scaled by timeScale.
	public static class Time
	{
		public const float FrameSeconds = 1f / 45f;
		internal static double now;
		internal static double unscaledNow;
		static float _deltaTime;
		static float _timeScale = 1f;
		static int _frameCount;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return _deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
		public static int frameCount { get { return _frameCount; } }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance()
		{
			_deltaTime = FrameSeconds * _timeScale;
			now += (double)FrameSeconds * _timeScale;
			unscaledNow += FrameSeconds;
			_frameCount++;
		}

		internal static void Reset()
		{
			now = 0;
			unscaledNow = 0;
			_deltaTime = 0f;
			_timeScale = 1f;
			_frameCount = 0;
		}
	}
}
