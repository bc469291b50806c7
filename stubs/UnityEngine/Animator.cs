// Stand-in for UnityEngine.Animator (Unity itself cannot run here): nothing is animated, the parameters are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private Dictionary<string, bool> _bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			_bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			return _bools.TryGetValue(name, out value) && value;
		}
	}
}
