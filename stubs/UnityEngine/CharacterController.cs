// Stand-in for UnityEngine.CharacterController (Unity itself cannot run here).
// The upright capsule is kept as its bounding box (2 radius wide and deep, height tall). Move slides
// the box along x, then z, then y, and stops each part at the first static collider in its way
// (enabled, not a trigger, no Rigidbody, not a CharacterController); a collider the box already
// overlaps does not stop it, so a controller can walk out of one.
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		const float Skin = 1e-4f;

		public float height = 2f;
		public float radius = 0.5f;
		public Vector3 center;

		bool _grounded;

		// Whether the last Move was stopped on its way down.
		public bool isGrounded { get { return _grounded; } }

		public override Bounds bounds
		{
			get
			{
				Vector3 s = AbsScale(Vector3.one, transform.lossyScale);
				float r = radius * Mathf.Max(s.x, s.z);
				float h = Mathf.Max(height * s.y, 2f * r);
				return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, h, 2f * r));
			}
		}

		public void Move(Vector3 motion)
		{
			List<Bounds> walls = Physics.StaticBoxes(gameObject);
			Bounds b = bounds;
			Vector3 lo = b.min;
			Vector3 hi = b.max;
			float[] min = { lo.x, lo.y, lo.z };
			float[] max = { hi.x, hi.y, hi.z };
			float[] want = { motion.x, motion.y, motion.z };
			float[] done = new float[3];
			int[] order = { 0, 2, 1 };
			_grounded = false;
			for (int k = 0; k < 3; k++)
			{
				int a = order[k];
				float d = want[a];
				if (d == 0f)
					continue;
				bool blocked = false;
				for (int w = 0; w < walls.Count; w++)
				{
					float[] wlo = { walls[w].min.x, walls[w].min.y, walls[w].min.z };
					float[] whi = { walls[w].max.x, walls[w].max.y, walls[w].max.z };
					bool across = true;
					for (int o = 0; o < 3; o++)
					{
						if (o != a && (min[o] >= whi[o] - Skin || max[o] <= wlo[o] + Skin))
							across = false;
					}
					if (!across)
						continue;
					float gap = d > 0f ? wlo[a] - max[a] : whi[a] - min[a];
					if (d > 0f && gap >= -Skin && gap < d)
					{
						d = Mathf.Max(gap, 0f);
						blocked = true;
					}
					else if (d < 0f && gap <= Skin && gap > d)
					{
						d = Mathf.Min(gap, 0f);
						blocked = true;
					}
				}
				min[a] += d;
				max[a] += d;
				done[a] = d;
				if (a == 1 && want[a] < 0f && blocked)
					_grounded = true;
			}
			transform.position = transform.position + new Vector3(done[0], done[1], done[2]);
		}
	}
}
