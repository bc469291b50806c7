/*
 * Declares a timer callback that runs as a coroutine.
 */
using System.Collections;

/// <summary>
/// Returns an IEnumerator so the callback can yield across frames; arguments come as a params
/// array.
/// </summary>
public delegate IEnumerator TimerCallback(params object[] args);
