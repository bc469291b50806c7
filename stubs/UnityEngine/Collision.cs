// Stand-in for UnityEngine.Collision (Unity itself cannot run here): the other collider of a contact.
namespace UnityEngine
{
	public class Collision
	{
		private Collider _collider;

		internal Collision(Collider collider)
		{
			_collider = collider;
		}

		public Collider collider { get { return _collider; } }
		public GameObject gameObject { get { return _collider.gameObject; } }
		public Transform transform { get { return _collider.transform; } }
	}
}
