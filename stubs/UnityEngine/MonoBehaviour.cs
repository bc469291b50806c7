// Stand-in for UnityEngine.MonoBehaviour (Unity itself cannot run here).
using System.Collections;

namespace UnityEngine
{
	// Engine calls Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by name, private ones too.
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs the routine to its first yield now, then once a frame after Update (see Engine).
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}

		// Invoke timers run on scaled time and may name private or protected methods.
		public void Invoke(string methodName, float time)
		{
			Engine.AddTimer(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddTimer(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelTimers(this, methodName);
		}
	}
}
