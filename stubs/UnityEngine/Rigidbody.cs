// Stand-in for UnityEngine.Rigidbody (Unity itself cannot run here); Physics.StepFrame moves it.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
	}
}
