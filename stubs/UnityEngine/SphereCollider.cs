// Stand-in for UnityEngine.SphereCollider (Unity itself cannot run here); the radius scales by the
// largest axis of the transform's lossy scale, as in Unity.
namespace UnityEngine
{
	/// <summary>
	/// Ray tests solve the ray-sphere quadratic for the nearer hit, treating the direction as unit
	/// length, and report no hit from inside the sphere.
	/// </summary>
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

		float WorldRadius
		{
			get
			{
				Vector3 s = AbsScale(Vector3.one, transform.lossyScale);
				return radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius)); }
		}

		internal override bool RayHit(Vector3 origin, Vector3 direction, out float distance)
		{
			float r = WorldRadius;
			Vector3 oc = origin - WorldCenter;
			float b = Vector3.Dot(oc, direction);
			float c = oc.sqrMagnitude - r * r;
			float disc = b * b - c;
			distance = -b - Mathf.Sqrt(disc < 0f ? 0f : disc);
			return c >= 0f && disc >= 0f && distance >= 0f;
		}

		internal override bool TouchesSphere(Vector3 center, float radius)
		{
			float r = WorldRadius + radius;
			return (WorldCenter - center).sqrMagnitude <= r * r;
		}

		internal override bool Touches(Collider other)
		{
			return other.TouchesSphere(WorldCenter, WorldRadius);
		}
	}
}
