// Stand-in for UnityEngine.Collider (Unity itself cannot run here).
// Shapes are kept axis-aligned: a collider's centre goes through its transform (TransformPoint), its
// size is scaled by the transform's lossy scale, and the transform's rotation does not turn the shape
// (no caller rotates an object whose collider it queries).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The world-space box around the shape.
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		// Distance along a unit direction at which the ray enters the shape; a ray that starts inside
		// the shape does not hit it, as in Unity.
		internal virtual bool RayHit(Vector3 origin, Vector3 direction, out float distance)
		{
			Bounds b = bounds;
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { direction.x, direction.y, direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z };
			float[] hi = { b.max.x, b.max.y, b.max.z };
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i];
				float t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				if (t1 > near)
					near = t1;
				if (t2 < far)
					far = t2;
				if (near > far)
					return false;
			}
			if (near < 0f)
				return false;
			distance = near;
			return true;
		}

		internal virtual bool TouchesSphere(Vector3 center, float radius)
		{
			Bounds b = bounds;
			Vector3 p = new Vector3(Mathf.Clamp(center.x, b.min.x, b.max.x), Mathf.Clamp(center.y, b.min.y, b.max.y), Mathf.Clamp(center.z, b.min.z, b.max.z));
			return (p - center).sqrMagnitude <= radius * radius;
		}

		internal virtual bool Touches(Collider other)
		{
			if (other is SphereCollider)
				return other.Touches(this);
			return bounds.Intersects(other.bounds);
		}

		internal static Vector3 AbsScale(Vector3 v, Vector3 scale)
		{
			return new Vector3(Math.Abs(v.x * scale.x), Math.Abs(v.y * scale.y), Math.Abs(v.z * scale.z));
		}
	}
}
