// Stand-in for UnityEngine.Animator (Unity itself cannot run here): nothing is animated, and as nothing
// reads the parameters back, none are kept.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void SetBool(string name, bool value)
		{
		}
	}
}
