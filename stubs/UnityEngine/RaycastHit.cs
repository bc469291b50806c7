// Stand-in for UnityEngine.RaycastHit (Unity itself cannot run here).
namespace UnityEngine
{
	public struct RaycastHit
	{
		private Collider _collider;
		private Vector3 _point;
		private float _distance;

		internal RaycastHit(Collider collider, Vector3 point, float distance)
		{
			_collider = collider;
			_point = point;
			_distance = distance;
		}

		public Collider collider { get { return _collider; } }
		/// <summary>
		/// Unity prefers the attached rigidbody's transform; here always the collider's.
		/// </summary>
		public Transform transform { get { return _collider == null ? null : _collider.transform; } }
		public Vector3 point { get { return _point; } }
		public float distance { get { return _distance; } }
	}
}
