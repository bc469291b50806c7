// Stand-in for UnityEngine.YieldInstruction, Coroutine, WaitForSeconds and AsyncOperation (Unity itself cannot run here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	// A running routine; Engine resumes it once a frame.
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double wakeAt;
		internal object waitFor;
		internal int startFrame;
		internal bool done;
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
	}
}
