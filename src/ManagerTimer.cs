using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a callback's coroutine after a delay on scaled time, so a pause (timeScale 0) holds it.
/// </summary>
public class ManagerTimer : ToolSingleton<ManagerTimer>
{
	public void addTimeCallBack(float delay, TimerCallback callback, params object[] args)
	{
		StartCoroutine(RunAfter(delay, callback, args));
	}

	// args[0] is the repeat count; the callback fires every interval seconds and gets the same array.
	public void addCountTimeCallBack(float interval, TimerCallback callback, object[] args)
	{
		StartCoroutine(RunCount(interval, callback, args));
	}

	private IEnumerator RunAfter(float delay, TimerCallback callback, object[] args)
	{
		yield return new WaitForSeconds(delay);
		StartCoroutine(callback(args));
	}

	private IEnumerator RunCount(float interval, TimerCallback callback, object[] args)
	{
		int count = (int)args[0];
		for (int i = 0; i < count; i++)
		{
			yield return new WaitForSeconds(interval);
			StartCoroutine(callback(args));
		}
	}
}
