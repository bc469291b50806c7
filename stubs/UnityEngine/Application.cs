// Stand-in for UnityEngine.Application and RuntimePlatform (Unity itself cannot run here).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		internal static string loadedLevel = "";

		public static int targetFrameRate = -1;

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

		// The folder named by GAME_SAVE_DIR, else the current directory.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				return string.IsNullOrEmpty(dir) ? Directory.GetCurrentDirectory() : dir;
			}
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string loadedLevelName { get { return loadedLevel; } }

		// The scene is loaded at the end of the current frame.
		public static void LoadLevel(string name)
		{
			Engine.RequestScene(name, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestScene(name, op);
			return op;
		}

		// Ends the host's loop.
		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}
}
