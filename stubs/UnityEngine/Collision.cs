// Stand-in for UnityEngine.Collision (Unity itself cannot run here): the argument of OnCollisionEnter;
// the game reads nothing of it, so it keeps nothing.
namespace UnityEngine
{
	public class Collision
	{
	}
}
