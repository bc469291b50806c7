// Stand-in for UnityEngine.Camera (Unity itself cannot run here); nothing is drawn, only the projection is kept.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		// The first active camera tagged MainCamera, else the first active camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				for (int i = 0; i < Engine.objects.Count; i++)
				{
					GameObject g = Engine.objects[i];
					if (!g)
						continue;
					// The cheap test first: most objects have no camera.
					Camera c = g.GetComponent<Camera>();
					if (c == null || !c.enabled || !g.activeInHierarchy)
						continue;
					if (g.tag == "MainCamera")
						return c;
					if (first == null)
						first = c;
				}
				return first;
			}
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		// Half the view height at distance z in front of the camera.
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		// z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z);
			float vx = (p.x / Screen.width * 2f - 1f) * h * Aspect;
			float vy = (p.y / Screen.height * 2f - 1f) * h;
			return transform.position + transform.rotation * new Vector3(vx, vy, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(v.z);
			if (h == 0f)
				h = 1e-6f;
			return new Vector3((v.x / (h * Aspect) + 1f) * 0.5f * Screen.width, (v.y / h + 1f) * 0.5f * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			if (orthographic)
				return new Ray(near, transform.forward);
			return new Ray(near, near - transform.position);
		}
	}
}
