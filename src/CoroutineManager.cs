using UnityEngine;
using System.Collections;

namespace Core.Managers
{
	/// <summary>
	/// Lets plain classes such as controllers run coroutines on a kept host MonoBehaviour.
	/// </summary>
	public static class CoroutineManager
	{
		private static MonoBehaviour _host;

		public static void Init(MonoBehaviour host)
		{
			_host = host;
		}

		public static void StartCoroutine(IEnumerator routine)
		{
			_host.StartCoroutine(routine);
		}
	}
}
